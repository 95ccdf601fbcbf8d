/*
 * Holds the game's static weapon, costume and skill definitions. Awake turns the inspector-filled
 * lists into enum-keyed dictionaries once, so later lookups go by key instead of scanning lists.
 * Only the first instance becomes the shared Instance and survives scene loads; any later copy
 * destroys itself before building tables. The Get methods read those dictionaries and return the
 * type's default value when a key was never registered, so callers must handle a missing entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake that runs and null until then. Code that reads it from another Awake
    /// therefore depends on script execution order.
    /// </summary>
    public static DataManager Instance;

    /// <summary>
    /// Source lists assigned in the inspector. Each list is enumerated once in Awake, so an
    /// unassigned list stops table building at that point and later tables stay empty.
    /// </summary>
    public List<WeaponDataBase> weaponDataList;
    public List<CostumeHeadData> costumeHeadDataList;
    public List<CostumeClothesData> costumeClothesDataList;
    public List<CostumePantsData> costumePantsDataList;
    public List<CostumeHatData> costumeHatDataList;
    public List<CostumeShieldData> costumeShieldDataList;
    public List<SkillData> skillDataList;

    /// <summary>
    /// Lookup tables keyed by each entry's own key field. They are filled only in Awake and are not
    /// modified afterwards by this class.
    /// </summary>
    private Dictionary<EWeapon, WeaponDataBase> weaponDataBase = new Dictionary<EWeapon, WeaponDataBase>();
    private Dictionary<ECostumeHead, CostumeHeadData> headDataBase = new Dictionary<ECostumeHead, CostumeHeadData>();
    private Dictionary<ECostumeClothes, CostumeClothesData> clothesDataBase = new Dictionary<ECostumeClothes, CostumeClothesData>();
    private Dictionary<ECostumePants, CostumePantsData> pantsDataBase = new Dictionary<ECostumePants, CostumePantsData>();
    private Dictionary<ECostumeHat, CostumeHatData> hatDataBase = new Dictionary<ECostumeHat, CostumeHatData>();
    private Dictionary<ESkill, SkillData> skillDataBase = new Dictionary<ESkill, SkillData>();
    private Dictionary<ECostumeShield, CostumeShieldData> shieldDataBase = new Dictionary<ECostumeShield, CostumeShieldData>();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            
            // Returning here keeps a duplicate that is being destroyed from building tables nobody
            // will read.
            return;
        }

        foreach (var item in weaponDataList)
        {
            // When two list entries share a key, the first one in list order wins and the later
            // one is skipped without warning. For example, two entries for the same weapon key
            // leave only the earlier one reachable.
            if (!weaponDataBase.ContainsKey(item.weaponKey))
            {
                weaponDataBase.Add(item.weaponKey, item);
            }
        }

        foreach (var item in costumeShieldDataList)
        {
            if (!shieldDataBase.ContainsKey(item.key))
            {
                shieldDataBase.Add(item.key, item);
            }
        }

        foreach (var item in costumeHeadDataList)
        {
            if (!headDataBase.ContainsKey(item.key))
            {
                headDataBase.Add(item.key, item);
            }
        }

        foreach (var item in costumeClothesDataList)
        {
            if (!clothesDataBase.ContainsKey(item.key))
            {
                clothesDataBase.Add(item.key, item);
            }
        }

        foreach (var item in costumePantsDataList)
        {
            if (!pantsDataBase.ContainsKey(item.key))
            {
                pantsDataBase.Add(item.key, item);
            }
        }

        foreach (var item in costumeHatDataList)
        {
            if (!hatDataBase.ContainsKey(item.key))
            {
                hatDataBase.Add(item.key, item);
            }
        }

        foreach (var item in skillDataList)
        {
            if (!skillDataBase.ContainsKey(item.skillType))
            {
                skillDataBase.Add(item.skillType, item);
            }
        }
    }

    public SkillData GetSkillData(ESkill skillType)
    {
        // ContainsKey guards the indexer, which would throw KeyNotFoundException on a missing key.
        // The fallback default(...) is null when the data type is a reference type.
        if(skillDataBase.ContainsKey(skillType))
        {
            return skillDataBase[skillType];
        }

        return default(SkillData);
    }


    public WeaponDataBase GetWeaponData(EWeapon key)
    {
        if(weaponDataBase.ContainsKey(key))
        {
            return weaponDataBase[key];
        }

        return default(WeaponDataBase);
    }

    public CostumeHeadData GetCostumeHead(ECostumeHead key)
    {
        if (headDataBase.ContainsKey(key))
        {
            return headDataBase[key];
        }

        return default(CostumeHeadData);
    }

    public CostumeClothesData GetCostumeClothes(ECostumeClothes key)
    {
        if (clothesDataBase.ContainsKey(key))
        {
            return clothesDataBase[key];
        }

        return default(CostumeClothesData);
    }

    public CostumePantsData GetCostumePants(ECostumePants key)
    {
        if (pantsDataBase.ContainsKey(key))
        {
            return pantsDataBase[key];
        }

        return default(CostumePantsData);
    }

    public CostumeHatData GetCostumeHat(ECostumeHat key)
    {
        if (hatDataBase.ContainsKey(key))
        {
            return hatDataBase[key];
        }

        return default(CostumeHatData);
    }


    public CostumeShieldData GetCostumeShield(ECostumeShield key)
    {
        if (shieldDataBase.ContainsKey(key))
        {
            return shieldDataBase[key];
        }

        return default(CostumeShieldData);
    }
}
