using System.Collections.Generic;

/// <summary>
/// InventoryManager's saved data: every weapon slot and the equipped weapon.
/// </summary>
[System.Serializable]
public class MyInventoryData
{
    public List<MyWeaponData> myWeaponDataList = new List<MyWeaponData>();
    public EWeapon selectWeaponKey;
}
