/*
 * Drives the costume screen. It slides the character, light bulb and slot panels in and out, and
 * switches the category tab buttons. It previews a costume and colors the buy popup by how the
 * costume is obtained. The five equipped-slot widgets are refilled from the player's saved costume
 * keys whenever the screen is enabled or the popup closes. OpenBuyPopup stores the chosen slot,
 * and CloseBuyPopup reads it, so they must be called in that order.
 */
using UnityEngine;
using DG.Tweening;

public class UI_DressingRoom : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null once this screen is destroyed.
    /// </summary>
    public static UI_DressingRoom Instance;

    public CharacterCostume characterCostume;

    public CostumeSlotManager slotManager;

    public CharacterCostume buyPopCharCostume;

    [SerializeField] GameObject buyPopupObj;
    [SerializeField] CostumeBuyPopup buyPopup;
    [SerializeField] GameObject[] activeButtons;
    [SerializeField] GameObject[] inActiveButtons;

    [SerializeField] SelectedSlot clothesSlot;
    [SerializeField] SelectedSlot pantsSlot;
    [SerializeField] SelectedSlot shieldSlot;
    [SerializeField] SelectedSlot headSlot;
    [SerializeField] SelectedSlot hatSlot;

    [SerializeField] RectTransform characterLightBulbTrans;
    [SerializeField] RectTransform[] slotRectTrans;
    [SerializeField] Transform[] characterTransform;

    CostumeSlot selectedCostumeSlot;

    [SerializeField] GameObject[] hatDisableObjs;

    /// <summary>
    /// Holds the slot panels' start positions copied in Awake; with five entries, slotRectTrans may
    /// have at most five elements.
    /// </summary>
    Vector3[] prevPos = new Vector3[5];

    private void Awake()
    {
        Instance = this;

        for (int count = 0; count < slotRectTrans.Length; count++)
        {
            prevPos[count] = slotRectTrans[count].anchoredPosition3D;
        }
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    private void OnEnable()
    {
        SelectedSlotRefresh();
    }

    /// <summary>
    /// Moves the bulb and characters to x 0 over 0.8 s, and pushes the slot panels to x 300 over
    /// 0.5 s. Each target's running tween is killed first so a new move does not fight an old one.
    /// </summary>
    public void CharacterMoveOn()
    {
        characterLightBulbTrans.DOKill(false);
        characterLightBulbTrans.DOAnchorPosX(0f, 0.8f, false).SetEase(Ease.OutSine);

        float delaySum = 0f;

        foreach (var slotTrans in slotRectTrans)
        {
            slotTrans.DOKill(false);
            slotTrans.DOAnchorPosX(300f, 0.5f, false).SetEase(Ease.InOutCubic);

            delaySum += 0.05f;
        }

        foreach (var character in characterTransform)
        {
            character.DOKill(false);
            character.DOLocalMoveX(0f, 0.8f, false).SetEase(Ease.OutSine);
        }
    }

    /// <summary>
    /// Reverses CharacterMoveOn. The bulb and characters return to x -435, and each slot panel
    /// returns to the position saved in Awake.
    /// </summary>
    public void CharacterMoveOff()
    {
        characterLightBulbTrans.DOKill(false);
        characterLightBulbTrans.DOAnchorPosX(-435f, 0.8f, false).SetEase(Ease.OutSine);

        for (int count = 0; count < slotRectTrans.Length; count++)
        {
            slotRectTrans[count].DOAnchorPos3D(prevPos[count], 0.5f, false).SetEase(Ease.InOutCubic);
        }

        foreach (var character in characterTransform)
        {
            character.DOKill(false);
            character.DOLocalMoveX(-435f, 0.8f, false).SetEase(Ease.OutSine);
        }
    }

    public void OpenBuyPopup(CostumeSlot selectSlot)
    {
        buyPopupObj.SetActive(true);

        selectedCostumeSlot = selectSlot;

        buyPopup.SetSlot(selectSlot);

        // GOLD stays as the default when the slot type matches none of the cases below.
        EGetCostumeType getType = EGetCostumeType.GOLD;

        // The selected costume is applied to characterCostume as a preview, and its acquisition
        // type picks the popup color.
        switch (selectSlot.mySlotType)
        {
            case ECostumeType.Head:
                characterCostume.HeadRefresh(selectSlot.myHeadData.key);
                getType = selectSlot.myHeadData.type;
                break;
            case ECostumeType.Clothes:
                characterCostume.ClothesRefresh(selectSlot.myClothesData.key);
                getType = selectSlot.myClothesData.type;
                break;
            case ECostumeType.Pants:
                characterCostume.PantsRefresh(selectSlot.myPantsData.key);
                getType = selectSlot.myPantsData.type;
                break;
            case ECostumeType.HAT:
                characterCostume.HatRefresh(selectSlot.myHatData.key);
                getType = selectSlot.myHatData.type;
                break;
            case ECostumeType.SHIELD:
                characterCostume.ShieldRefresh(selectSlot.myShieldData.key);
                getType = selectSlot.myShieldData.type;
                break;
            default:
                break;
        }

        switch (getType)
        {
            case EGetCostumeType.DIAMOND:
                buyPopup.SetColor(slotManager.diamondColor);
                break;
            case EGetCostumeType.GOLD:
                buyPopup.SetColor(slotManager.goldColor);
                break;
            case EGetCostumeType.ADVERTISEMENT:
                buyPopup.SetColor(slotManager.adColor);
                break;
        }

    }

    public void CloseBuyPopup()
    {
        AudioManager.Instance.PlaySFX("ui_popup_close");
        buyPopupObj.SetActive(false);

        SelectedSlotRefresh();

        // This uses the slot stored by OpenBuyPopup, so closing without opening first has no slot
        // to refresh.
        slotManager.Refresh(selectedCostumeSlot.mySlotType);
        characterCostume.RefreshCostume();
    }

    /// <summary>
    /// Turns off every active-tab object and turns on every inactive one, resetting all tabs to the
    /// unselected look.
    /// </summary>
    public void AllInActiveButtons()
    {
        foreach (var objs in activeButtons)
        {
            objs.SetActive(false);
        }

        foreach (var objs in inActiveButtons)
        {
            objs.SetActive(true);
        }
    }

    /// <summary>
    /// The index addresses both arrays in parallel. Only that tab is switched on, so other tabs
    /// keep their state unless AllInActiveButtons ran first.
    /// </summary>
    public void ActiveButton(int num)
    {
        activeButtons[num].SetActive(true);
        inActiveButtons[num].SetActive(false);
        AudioManager.Instance.PlaySFX("ui_slot_change");

        // Tab 3 hides the hatDisableObjs; any other tab shows them.
        if(num != 3)
        {
            foreach (var objs in hatDisableObjs)
            {
                objs.SetActive(true);
            }
        }
        else
        {
            foreach (var objs in hatDisableObjs)
            {
                objs.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Each saved costume key is looked up in DataManager and handed to its slot widget.
    /// </summary>
    public void SelectedSlotRefresh()
    {
        clothesSlot.SetCostumeData(DataManager.Instance.GetCostumeClothes(PlayerInfo.Instance.myData.myCostumeClothes));
        pantsSlot.SetCostumeData(DataManager.Instance.GetCostumePants(PlayerInfo.Instance.myData.myCostumePants));
        headSlot.SetCostumeData(DataManager.Instance.GetCostumeHead(PlayerInfo.Instance.myData.myCostumeHead));
        hatSlot.SetCostumeData(DataManager.Instance.GetCostumeHat(PlayerInfo.Instance.myData.myCostumeHat));
        shieldSlot.SetCostumeData(DataManager.Instance.GetCostumeShield(PlayerInfo.Instance.myData.myCostumeShield));
    }
}
