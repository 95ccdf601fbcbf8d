/*
 * Builds and switches the costume slot grids of the dressing room. On Awake it spawns one
 * CostumeSlot for each record in five DataManager category lists. Each slot is placed under a
 * gold, ad or diamond grid by how the costume is obtained, then tinted and kept in a per-category
 * list. Only head slots stay active after spawning. OpenSlot hides the previous category and shows
 * the requested one. Refresh re-runs Check on one category after the player equips.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class CostumeSlotManager : MonoBehaviour
{
    /// <summary>
    /// Slot template. When it is unset nothing is spawned and all lists stay empty, so Refresh and
    /// OpenSlot have no slots to act on.
    /// </summary>
    [SerializeField]
    private GameObject costumeSlotSrc;
    /// <summary>
    /// Parents for slots obtained with gold, by ad and with diamonds; every slot is first created
    /// under the gold grid.
    /// </summary>
    [SerializeField]
    private Transform gridTransGold;
    [SerializeField]
    private Transform gridTransAD;
    [SerializeField]
    private Transform gridTransDia;

    /// <summary>
    /// Switched off and back on one frame later by NextFrame after each category switch.
    /// </summary>
    [SerializeField]
    private GameObject lineTemp;

    /// <summary>
    /// Palettes passed to each slot's SetColor according to how its costume is obtained.
    /// </summary>
    public SlotColor diamondColor;
    public SlotColor goldColor;
    public SlotColor adColor;

    /// <summary>
    /// One list per category, filled once at spawn time in data order and used by Refresh and
    /// OpenSlot.
    /// </summary>
    private List<CostumeSlot> headSlotList = new List<CostumeSlot>();

    private List<CostumeSlot> clothesSlotList = new List<CostumeSlot>();

    private List<CostumeSlot> pantsSlotList = new List<CostumeSlot>();

    private List<CostumeSlot> hatSlotList = new List<CostumeSlot>();

    private List<CostumeSlot> shieldSlotList = new List<CostumeSlot>();

    /// <summary>
    /// Category currently shown. It starts at the enum's default value, and OpenSlot ignores a
    /// request equal to it.
    /// </summary>
    private ECostumeType myLastSelectType;
    private void Awake()
    {
        SpawnCostumeList();
    }
    /// <summary>
    /// Re-runs Check on every slot of one category so that ownership, price and equipped markers
    /// follow the player data; CostumeSlot.SelectThis calls it after equipping.
    /// </summary>
    public void Refresh(ECostumeType refreshType)
    {
        switch (refreshType)
        {
            case ECostumeType.Head:
                for (int i = 0; i < headSlotList.Count; i++)
                {
                    headSlotList[i].Check();
                }
                break;
            case ECostumeType.Clothes:
                for (int i = 0; i < clothesSlotList.Count; i++)
                {
                    clothesSlotList[i].Check();
                }
                break;
            case ECostumeType.Pants:
                for (int i = 0; i < pantsSlotList.Count; i++)
                {
                    pantsSlotList[i].Check();
                }
                break;
            case ECostumeType.HAT:
                for (int i = 0; i < hatSlotList.Count; i++)
                {
                    hatSlotList[i].Check();
                }
                break;
            case ECostumeType.SHIELD:
                for (int i = 0; i < shieldSlotList.Count; i++)
                {
                    shieldSlotList[i].Check();
                }
                break;
        }
    }
    private void SpawnCostumeList()
    {
        if (costumeSlotSrc == null)
        {
            return;
        }
        // Head slots are left active, unlike the other four categories below, so they form the
        // grid shown first.
        List<CostumeHeadData> headDataList = DataManager.Instance.costumeHeadDataList;
        for (int i = 0; i < headDataList.Count; i++)
        {
            // Each slot is created under the gold grid and then moved to the grid that matches its
            // type. A type outside the three branches stays under gold and keeps the template's
            // palette.
            GameObject costumeObj = Instantiate(costumeSlotSrc, gridTransGold);
            CostumeSlot slot = costumeObj.GetComponent<CostumeSlot>();
            slot.SetCostumeData(headDataList[i]);
            headSlotList.Add(slot);
            if (headDataList[i].type == EGetCostumeType.ADVERTISEMENT)
            {
                slot.SetColor(adColor);
                // SetParent with one argument keeps the world position; OpenSlot later resets it.
                slot.transform.SetParent(gridTransAD);
            }
            else if (headDataList[i].type == EGetCostumeType.DIAMOND)
            {
                slot.SetColor(diamondColor);
                slot.transform.SetParent(gridTransDia);
            }
            else if (headDataList[i].type == EGetCostumeType.GOLD)
            {
                slot.SetColor(goldColor);
                slot.transform.SetParent(gridTransGold);
            }
            // Check runs after SetColor so the inside tint uses the category's palette.
            slot.Check();
        }

        List<CostumeClothesData> clothesList = DataManager.Instance.costumeClothesDataList;
        for (int i = 0; i < clothesList.Count; i++)
        {
            GameObject costumeObj = Instantiate(costumeSlotSrc, gridTransGold);
            CostumeSlot slot = costumeObj.GetComponent<CostumeSlot>();
            slot.SetCostumeData(clothesList[i]);
            // Clothes, pants, hat and shield slots are hidden right after creation, so each
            // reaches the screen only through OpenSlot. Activating them there also fires
            // CostumeSlot.OnEnable and another Check.
            costumeObj.SetActive(false);
            clothesSlotList.Add(slot);
            if (clothesList[i].type == EGetCostumeType.ADVERTISEMENT)
            {
                slot.SetColor(adColor);
                slot.transform.SetParent(gridTransAD);
            }
            else if (clothesList[i].type == EGetCostumeType.DIAMOND)
            {
                slot.SetColor(diamondColor);
                slot.transform.SetParent(gridTransDia);
            }
            else if (clothesList[i].type == EGetCostumeType.GOLD)
            {
                slot.SetColor(goldColor);
                slot.transform.SetParent(gridTransGold);
            }
            // Check also works on the inactive slot, so its look is current before it is first
            // shown.
            slot.Check();
        }
        List<CostumePantsData> pantsList = DataManager.Instance.costumePantsDataList;
        for (int i = 0; i < pantsList.Count; i++)
        {
            GameObject costumeObj = Instantiate(costumeSlotSrc, gridTransGold);
            CostumeSlot slot = costumeObj.GetComponent<CostumeSlot>();
            slot.SetCostumeData(pantsList[i]);
            costumeObj.SetActive(false);
            pantsSlotList.Add(slot);
            if (pantsList[i].type == EGetCostumeType.ADVERTISEMENT)
            {
                slot.SetColor(adColor);
                slot.transform.SetParent(gridTransAD);
            }
            else if (pantsList[i].type == EGetCostumeType.DIAMOND)
            {
                slot.SetColor(diamondColor);
                slot.transform.SetParent(gridTransDia);
            }
            else if (pantsList[i].type == EGetCostumeType.GOLD)
            {
                slot.SetColor(goldColor);
                slot.transform.SetParent(gridTransGold);
            }
            slot.Check();
        }
        List<CostumeHatData> hatList = DataManager.Instance.costumeHatDataList;
        for (int i = 0; i < hatList.Count; i++)
        {
            GameObject costumeObj = Instantiate(costumeSlotSrc, gridTransGold);
            CostumeSlot slot = costumeObj.GetComponent<CostumeSlot>();
            slot.SetCostumeData(hatList[i]);
            costumeObj.SetActive(false);
            hatSlotList.Add(slot);
            if (hatList[i].type == EGetCostumeType.ADVERTISEMENT)
            {
                slot.SetColor(adColor);
                slot.transform.SetParent(gridTransAD);
            }
            else if (hatList[i].type == EGetCostumeType.DIAMOND)
            {
                slot.SetColor(diamondColor);
                slot.transform.SetParent(gridTransDia);
            }
            else if (hatList[i].type == EGetCostumeType.GOLD)
            {
                slot.SetColor(goldColor);
                slot.transform.SetParent(gridTransGold);
            }
            slot.Check();
        }
        List<CostumeShieldData> shieldList = DataManager.Instance.costumeShieldDataList;
        for (int i = 0; i < shieldList.Count; i++)
        {
            GameObject costumeObj = Instantiate(costumeSlotSrc, gridTransGold);
            CostumeSlot slot = costumeObj.GetComponent<CostumeSlot>();
            slot.SetCostumeData(shieldList[i]);
            costumeObj.SetActive(false);
            shieldSlotList.Add(slot);
            if (shieldList[i].type == EGetCostumeType.ADVERTISEMENT)
            {
                slot.SetColor(adColor);
                slot.transform.SetParent(gridTransAD);
            }
            else if (shieldList[i].type == EGetCostumeType.DIAMOND)
            {
                slot.SetColor(diamondColor);
                slot.transform.SetParent(gridTransDia);
            }
            else if (shieldList[i].type == EGetCostumeType.GOLD)
            {
                slot.SetColor(goldColor);
                slot.transform.SetParent(gridTransGold);
            }
            slot.Check();
        }
    }
    /// <summary>
    /// Entry points for the category buttons; each passes its category to OpenSlot.
    /// </summary>
    public void OpenHead()
    {
        OpenSlot(ECostumeType.Head);
    }
    public void OpenClothes()
    {
        OpenSlot(ECostumeType.Clothes);
    }
    public void OpenPants()
    {
        OpenSlot(ECostumeType.Pants);
    }
    public void OpenHat()
    {
        OpenSlot(ECostumeType.HAT);
    }
    public void OpenShield()
    {
        OpenSlot(ECostumeType.SHIELD);
    }
    /// <summary>
    /// Switches the visible category. For example, going from Head to Hat deactivates every head
    /// slot, sets myLastSelectType to HAT, activates every hat slot, moves each to the world origin
    /// and then starts NextFrame. Asking for the category already shown returns at once.
    /// </summary>
    public void OpenSlot(ECostumeType selectType)
    {
        if (myLastSelectType == selectType) return;
        switch (myLastSelectType)
        {
            case ECostumeType.Head:
                for (int i = 0; i < headSlotList.Count; i++)
                {
                    headSlotList[i].gameObject.SetActive(false);
                }
                break;
            case ECostumeType.Clothes:
                for (int i = 0; i < clothesSlotList.Count; i++)
                {
                    clothesSlotList[i].gameObject.SetActive(false);
                }
                break;
            case ECostumeType.Pants:
                for (int i = 0; i < pantsSlotList.Count; i++)
                {
                    pantsSlotList[i].gameObject.SetActive(false);
                }
                break;
            case ECostumeType.HAT:
                for (int i = 0; i < hatSlotList.Count; i++)
                {
                    hatSlotList[i].gameObject.SetActive(false);
                }
                break;
            case ECostumeType.SHIELD:
                for (int i = 0; i < shieldSlotList.Count; i++)
                {
                    shieldSlotList[i].gameObject.SetActive(false);
                }
                break;
        }
        myLastSelectType = selectType;
        switch (myLastSelectType)
        {
            case ECostumeType.Head:
                for (int i = 0; i < headSlotList.Count; i++)
                {
                    headSlotList[i].gameObject.SetActive(true);
                    headSlotList[i].transform.position = Vector3.zero;
                }
                break;
            case ECostumeType.Clothes:
                for (int i = 0; i < clothesSlotList.Count; i++)
                {
                    clothesSlotList[i].gameObject.SetActive(true);
                    clothesSlotList[i].transform.position = Vector3.zero;
                }
                break;
            case ECostumeType.Pants:
                for (int i = 0; i < pantsSlotList.Count; i++)
                {
                    pantsSlotList[i].gameObject.SetActive(true);
                    pantsSlotList[i].transform.position = Vector3.zero;
                }
                break;
            case ECostumeType.HAT:
                for (int i = 0; i < hatSlotList.Count; i++)
                {
                    hatSlotList[i].gameObject.SetActive(true);
                    hatSlotList[i].transform.position = Vector3.zero;
                }
                break;
            case ECostumeType.SHIELD:
                for (int i = 0; i < shieldSlotList.Count; i++)
                {
                    shieldSlotList[i].gameObject.SetActive(true);
                    shieldSlotList[i].transform.position = Vector3.zero;
                }
                break;
        }
        // The coroutine runs on this component, so Unity stops it if this object is deactivated
        // before the next frame.
        StartCoroutine(NextFrame());
    }
    /// <summary>
    /// Deactivates lineTemp, waits one frame through yield return null, then activates it again.
    /// </summary>
    IEnumerator NextFrame()
    {
        lineTemp.SetActive(false);
        yield return null;
        lineTemp.SetActive(true);
    }
}
