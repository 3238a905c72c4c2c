/*
 * Serializable record of one employee's job, level, pay, tenure, countdowns and cleanliness
 * points.
 */
using UnityEngine;

[System.Serializable]
public class Employee
{
    public string Name;
    public Occupation occupation;
    public int level;
    public int salary;
    public int daysInCompany;
    public int daysTillLeave;
    public int daysTillUpgrade;
    public int cleanlinessPoints;
}
