using UnityEngine;

/// <summary>
/// A hat costume's data (DataManager.costumeHatDataList).
/// price is coins for GOLD, diamonds for DIAMOND and the number of ads to watch for ADVERTISEMENT.
/// </summary>
[System.Serializable]
public class CostumeHatData
{
    public ECostumeHat key;
    public string name;                     // translation key
    public int price;
    public Sprite icon;
    public EGetCostumeType type;
}
