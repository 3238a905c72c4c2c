/*
 * Persists GameManager state to numbered save-slot files and reads it back. SaveGame copies
 * GameManager fields into a SaveData and serializes it with JsonUtility. It then XORs each
 * character with a repeating key and Base64-encodes the UTF-8 bytes before writing Save{slot}.inc
 * under persistentDataPath/Saves. LoadGame and GetCompanyName undo those steps in reverse order.
 * SaveGame and LoadGame use currentSave, so the slot must be set through ChangeCurrentSave first.
 * One instance survives scene loads and is reached through saveInstance.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SaveManager : MonoBehaviour
{
    public static SaveManager saveInstance { get; private set; }
    private MenuButtons menuButtons;
    /// <summary>
    /// Slot number built into the file name.
    /// </summary>
    [SerializeField] private int currentSave;
    /// <summary>
    /// XOREncrypt cycles this key across the text; changing it leaves existing save files
    /// unreadable.
    /// </summary>
    private string keyXOR = "JQf5zEW5MvcIrROoQmbUZAFLpvaPYs";

    private void Start()
    {
        //Basic singleton code
        if (saveInstance != null && saveInstance != this)
        {
            // A second copy destroys its whole GameObject and leaves the first instance in place.
            Destroy(this.gameObject);
        }
        else
        {
            saveInstance = this;
            // Keeps the manager alive when scenes change.
            DontDestroyOnLoad(saveInstance);
        }
    }

    public void ChangeCurrentSave(int save)
    {
        currentSave = save;
    }

    public int GetCurrentSave()
    {
        return currentSave;
    }

    public void SaveGame()
    {
        // This field list must match the one in LoadGame; a SaveData field left out of either is
        // not carried through a save and load.
        string save = JsonUtility.ToJson(new SaveData
        { 
            companyName = GameManager.gameInstance.companyName, 
            money = GameManager.gameInstance.money, 
            workSessionsCompleted = GameManager.gameInstance.workSessionsCompleted,
            day = GameManager.gameInstance.day,
            month = GameManager.gameInstance.month,
            year = GameManager.gameInstance.year,
            daySinceSave = GameManager.gameInstance.daySinceSave,
            daySincePaycheck = GameManager.gameInstance.daySincePaycheck,
            currentSpaceIndex = GameManager.gameInstance.currentSpaceIndex,
            Employees = GameManager.gameInstance.Employees,
            cleanPoints = GameManager.gameInstance.cleanPoints,
            moneyDeposited = GameManager.gameInstance.moneyDeposited,
            daysSinceLastChange = GameManager.gameInstance.daysSinceLastChange,
            latestChangeBank = GameManager.gameInstance.latestChangeBank,
            trackDaysBank = GameManager.gameInstance.trackDaysBank,
            coins = GameManager.gameInstance.coins,
            companies = GameManager.gameInstance.companies
        });

        // The text is XORed before Base64 encoding, so the file holds only Base64 characters
        // whatever characters the XOR produces.
        string encryptSave = XOREncrypt(save);
        encryptSave = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(encryptSave));
        if (!Directory.Exists(Application.persistentDataPath + "/Saves"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/Saves");
        }

        // Overwrites any existing file for the slot; slot 2 writes ".../Saves/Save2.inc".
        File.WriteAllText(Application.persistentDataPath + "/Saves/Save" + currentSave + ".inc", encryptSave);
    }
    public void LoadGame()
    {
        // File.ReadAllText throws if the slot's file does not exist, and nothing here checks for
        // that first.
        byte[] decryptSave = System.Convert.FromBase64String(File.ReadAllText(Application.persistentDataPath + "/Saves/Save" + currentSave + ".inc"));
        string save = System.Text.Encoding.UTF8.GetString(decryptSave);
        // The same method decodes because XORing with the same key twice restores every character.
        save = XOREncrypt(save);
        SaveData saveToLoad = JsonUtility.FromJson<SaveData>(save);
        GameManager.gameInstance.companyName = saveToLoad.companyName;
        GameManager.gameInstance.money = saveToLoad.money;
        GameManager.gameInstance.workSessionsCompleted = saveToLoad.workSessionsCompleted;
        GameManager.gameInstance.day = saveToLoad.day;
        GameManager.gameInstance.month = saveToLoad.month;
        GameManager.gameInstance.year = saveToLoad.year;
        GameManager.gameInstance.daySinceSave = saveToLoad.daySinceSave;
        GameManager.gameInstance.daySincePaycheck = saveToLoad.daySincePaycheck;
        GameManager.gameInstance.currentSpaceIndex = saveToLoad.currentSpaceIndex;
        GameManager.gameInstance.Employees = saveToLoad.Employees;
        GameManager.gameInstance.cleanPoints = saveToLoad.cleanPoints;
        GameManager.gameInstance.moneyDeposited = saveToLoad.moneyDeposited;
        GameManager.gameInstance.daysSinceLastChange = saveToLoad.daysSinceLastChange;
        GameManager.gameInstance.latestChangeBank = saveToLoad.latestChangeBank;
        GameManager.gameInstance.trackDaysBank = saveToLoad.trackDaysBank;
        GameManager.gameInstance.coins = saveToLoad.coins;
        GameManager.gameInstance.companies = saveToLoad.companies;

    }
    public string GetCompanyName(int save)
    {
        // Decodes a file the same way as LoadGame but takes the slot as an argument, ignores
        // currentSave and leaves GameManager untouched.
        byte[] decryptSave = System.Convert.FromBase64String(File.ReadAllText(Application.persistentDataPath + "/Saves/Save" + save + ".inc"));
        string st = System.Text.Encoding.UTF8.GetString(decryptSave);
        st = XOREncrypt(st);
        SaveData saveToLoad = JsonUtility.FromJson<SaveData>(st);
        return saveToLoad.companyName;
    }

    private string XOREncrypt(string toEncrypt)
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // The key index wraps with i % key length, so text longer than the key reuses it from the
        // start; empty input returns an empty string.
        for (int i = 0; i < toEncrypt.Length; i++)
        {
            char ch = (char)(toEncrypt[i] ^ keyXOR[i % keyXOR.Length]);
            sb.Append(ch);

        }

        return sb.ToString();
    }
}

/// <summary>
/// JsonUtility writes only the public fields of a Serializable class. FromJson builds a new object,
/// so these initializers remain for any field missing from the JSON.
/// </summary>
[System.Serializable]
class SaveData
{
    public string companyName;
    public long money = 10000;
    public int workSessionsCompleted;
    public int day = 8;
    public int month = 2;
    public int year = 2008;
    public int daySinceSave;
    public int daySincePaycheck;
    public int currentSpaceIndex;
    public WorkSpaceSO[] WorkSpaces;
    public List<Employee> Employees = new List<Employee>();
    public int cleanPoints;
    public int moneyDeposited;
    public int daysSinceLastChange;
    public float latestChangeBank;
    public bool trackDaysBank;
    public CryptoCoin[] coins;
    public StockCompany[] companies;

}
