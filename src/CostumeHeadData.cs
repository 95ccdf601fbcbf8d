using UnityEngine;

/// <summary>
/// A head costume's data (DataManager.costumeHeadDataList).
/// price is coins for GOLD, diamonds for DIAMOND and the number of ads to watch for ADVERTISEMENT.
/// </summary>
[System.Serializable]
public class CostumeHeadData
{
    public ECostumeHead key;
    public string name;                     // translation key
    public int price;
    public Sprite icon;
    public EGetCostumeType type;
}
