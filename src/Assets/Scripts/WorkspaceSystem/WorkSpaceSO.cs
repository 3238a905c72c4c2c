/*
 * Stores one workspace's name, description, employee capacity, rent, land price and electricity
 * base price as an asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "WorkSpace", menuName = "WorkSpace", order = 0)]
public class WorkSpaceSO : ScriptableObject
{
    public string spaceName;
    public string description;
    public int employeeCapacity;
    public int rent;
    public int landPrice;
    public int electricityBasePrice;
}
