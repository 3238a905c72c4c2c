/// <summary>
/// Declares three values, Software, Hardware and Janitor, numbered 0 to 2.
/// </summary>
public enum Occupation
{
    Software,
    Hardware,
    Janitor
}
