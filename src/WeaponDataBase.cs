using UnityEngine;

/// <summary>
/// A weapon's fixed data (DataManager.weaponDataList). MyWeaponData keeps one for each weapon slot.
/// </summary>
[System.Serializable]
public class WeaponDataBase
{
    public EWeapon weaponKey;
    public string weaponName;               // translation key
    public EObjectClass weaponClass;
    public ESkill weaponSkill;
    public long weaponDefaultDamage;        // damage at level 1
    public Sprite weaponSprite;
}
