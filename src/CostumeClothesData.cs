using UnityEngine;

/// <summary>
/// A clothes costume's data (DataManager.costumeClothesDataList).
/// price is coins for GOLD, diamonds for DIAMOND and the number of ads to watch for ADVERTISEMENT.
/// </summary>
[System.Serializable]
public class CostumeClothesData
{
    public ECostumeClothes key;
    public string name;                     // translation key
    public int price;
    public Sprite icon;
    public EGetCostumeType type;
}
