/*
 * Builds and tracks the sixteen weapon slots of the inventory grid. Refresh destroys the old slots
 * and creates one per weapon index 0 to 15, placing four in each row transform. Other code then
 * reaches the slots through the static Instance, either by index or by clearing every slot except
 * the selected weapon's.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EquipmentSlotManager : MonoBehaviour
{
    [SerializeField] private Transform[] gridTrans;

    [SerializeField] GameObject equipmentSlotSrc;

    private Dictionary<int, EquipmentSlot> weaponSlotDic = new Dictionary<int, EquipmentSlot>();
    private List<GameObject> blankSlotList = new List<GameObject>();

    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened manager.
    /// </summary>
    public static EquipmentSlotManager Instance = null;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
    }

    public void Refresh()
    {
        // Removing first matters because SpawnEquipmentList adds keys 0 to 15 again, and
        // Dictionary.Add throws on a duplicate key.
        AllRemove();

        SpawnEquipmentList();
    }

    private void SpawnEquipmentList()
    {
        if (null == equipmentSlotSrc) return;

        for (int count = 0; count < 16; count++)
        {
            // Integer division puts four slots per row. For example, slot 9 goes to gridTrans[2].
            // This needs at least four row transforms and a data entry for every EWeapon value
            // from 0 to 15.
            GameObject newSlot = Instantiate(equipmentSlotSrc, gridTrans[count / 4]);
            EquipmentSlot newCardSlot = newSlot.GetComponent<EquipmentSlot>();

            newCardSlot.SetEquipmentSlot(InventoryManager.Instance.myWeaponDataDic[(EWeapon)count]);
            weaponSlotDic.Add(count, newCardSlot);
        }
    }

    private void AllRemove()
    {
        // Copying the values means the loop never iterates the dictionary it is clearing.
        List<EquipmentSlot> tempList = new List<EquipmentSlot>(weaponSlotDic.Values);

        for (int i = 0; i < tempList.Count; i++)
        {
            Destroy(tempList[i].gameObject);
        }
        weaponSlotDic.Clear();
    }

    public void AllUnSelectSlot(MyWeaponData selectWeapon)
    {
        foreach (var slot in weaponSlotDic)
        {
            if(slot.Value.weaponData != selectWeapon)
            {
                slot.Value.UnSelect();
            }
        }
    }

    public EquipmentSlot GetWeaponSlot(int id)
    {
        if (weaponSlotDic.ContainsKey(id))
        {
            return weaponSlotDic[id];
        }
        else
        {
            // Returns null when Refresh has not created that index.
            return null;
        }
    }
}
