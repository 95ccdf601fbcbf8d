using UnityEngine;

/// <summary>
/// A shield costume's data (DataManager.costumeShieldDataList).
/// price is coins for GOLD, diamonds for DIAMOND and the number of ads to watch for ADVERTISEMENT.
/// </summary>
[System.Serializable]
public class CostumeShieldData
{
    public ECostumeShield key;
    public string name;                     // translation key
    public int price;
    public Sprite icon;
    public EGetCostumeType type;
}
