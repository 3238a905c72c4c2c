/*
 * Serializable record of one coin's price, the timing of its changes and the units bought.
 */
using UnityEngine;

[System.Serializable]
public class CryptoCoin
{
    public string name;
    public int currentPrice;
    public int daysTillChange;
    public int daysSinceChange;
    public int lastChange;
    public int maxChange;
    public int unitsBought;
}
