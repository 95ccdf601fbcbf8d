using UnityEngine;

/// <summary>
/// A pants costume's data (DataManager.costumePantsDataList).
/// price is coins for GOLD, diamonds for DIAMOND and the number of ads to watch for ADVERTISEMENT.
/// </summary>
[System.Serializable]
public class CostumePantsData
{
    public ECostumePants key;
    public string name;                     // translation key
    public int price;
    public Sprite icon;
    public EGetCostumeType type;
}
