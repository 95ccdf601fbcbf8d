/*
 * Confirmation popup for one costume slot. SetSlot must run before Buy: it copies the slot's
 * display data, price and acquisition type into the popup and shows the matching currency icon.
 * Buy then takes one of three paths. Diamond and gold prices are checked against the player's
 * balance and deducted. The advertisement path plays a rewarded video whose callback,
 * ShowADSuccess, counts the view and unlocks the costume once PlayerInfo reports enough views.
 * While the popup is enabled it switches on the scroll block and character movement in the
 * dressing room, and disabling it switches both off.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class CostumeBuyPopup : MonoBehaviour
{
    private CostumeSlot selectSlot;

    [SerializeField] private Image costumeIconImage;
    [SerializeField] private Image mySlotBgImage;
    [SerializeField] private Image mySlotInsideBgImage;

    [SerializeField] private GameObject diamondObj;
    [SerializeField] private GameObject coinObj;
    [SerializeField] private GameObject adsObj;


    [SerializeField] private Text nameText;

    [SerializeField] private Text priceText;

    [SerializeField] private Animator charAnim;

    [SerializeField] private Transform panelTrans;

    /// <summary>
    /// Acquisition type and numeric price are cached by SetSlot, and Buy reads them without looking
    /// at the slot again.
    /// </summary>
    private EGetCostumeType getType;
    private int price;

    private SlotColor myColor;

    private void OnEnable()
    {
        // The panel starts at 95% scale and eases to full size over 0.2 s with an overshoot,
        // giving a small pop each time the popup opens.
        panelTrans.localScale = new Vector3(0.95f, 0.95f, 0.95f);
        panelTrans.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
        UIMainManager.Instance.OnlyScrollBlockOn();
        UI_DressingRoom.Instance.CharacterMoveOn();
    }

    private void OnDisable()
    {
        UIMainManager.Instance.OnlyScrollBlockOff();
        UI_DressingRoom.Instance.CharacterMoveOff();
    }

    /// <summary>
    /// Tints the outline and inner background from the slot's color set. The name text reuses the
    /// inner color.
    /// </summary>
    public void SetColor(SlotColor slotColor)
    {
        this.myColor = slotColor;
        this.mySlotBgImage.color = this.myColor.outlineColor;
        this.mySlotInsideBgImage.color = this.myColor.insideHaveColor;
        this.nameText.color = this.myColor.insideHaveColor;
    }

    public void SetSlot(CostumeSlot slot)
    {
        selectSlot = slot;

        // Only the data object that matches the slot type is read. If the slot type is not one of
        // the five cases, price, getType and the texts keep their values from the previous SetSlot
        // call.
        switch (selectSlot.mySlotType)
        {
            case ECostumeType.Clothes:
                // "N0" formats with group separators and no decimals, so 12000 shows as 12,000
                // under a culture that uses commas.
                priceText.text = selectSlot.myClothesData.price.ToString("N0");
                costumeIconImage.sprite = selectSlot.myClothesData.icon;
                nameText.text = LanguageManager.instance.translate(selectSlot.myClothesData.name);
                nameText.font = LanguageManager.instance.getLanguageFont();
                this.price = selectSlot.myClothesData.price;
                getType = selectSlot.myClothesData.type;
                break;
            case ECostumeType.Head:
                priceText.text = selectSlot.myHeadData.price.ToString("N0");
                costumeIconImage.sprite = selectSlot.myHeadData.icon;
                nameText.text = LanguageManager.instance.translate(selectSlot.myHeadData.name);
                nameText.font = LanguageManager.instance.getLanguageFont();
                this.price = selectSlot.myHeadData.price;
                getType = selectSlot.myHeadData.type;
                break;
            case ECostumeType.Pants:
                priceText.text = selectSlot.myPantsData.price.ToString("N0");
                costumeIconImage.sprite = selectSlot.myPantsData.icon;
                nameText.text = LanguageManager.instance.translate(selectSlot.myPantsData.name);
                nameText.font = LanguageManager.instance.getLanguageFont();
                this.price = selectSlot.myPantsData.price;
                getType = selectSlot.myPantsData.type;
                break;
            case ECostumeType.HAT:
                priceText.text = selectSlot.myHatData.price.ToString("N0");
                costumeIconImage.sprite = selectSlot.myHatData.icon;
                nameText.text = LanguageManager.instance.translate(selectSlot.myHatData.name);
                nameText.font = LanguageManager.instance.getLanguageFont();
                this.price = selectSlot.myHatData.price;
                getType = selectSlot.myHatData.type;
                break;
            case ECostumeType.SHIELD:
                priceText.text = selectSlot.myShieldData.price.ToString("N0");
                costumeIconImage.sprite = selectSlot.myShieldData.icon;
                nameText.text = LanguageManager.instance.translate(selectSlot.myShieldData.name);
                nameText.font = LanguageManager.instance.getLanguageFont();
                this.price = selectSlot.myShieldData.price;
                getType = selectSlot.myShieldData.type;
                break;
            default:
                break;
        }

        // All three currency icons are hidden first so that a reused popup never keeps an icon
        // from the previously shown slot.
        adsObj.SetActive(false);
        coinObj.SetActive(false);
        diamondObj.SetActive(false);
        switch (getType)
        {
            case EGetCostumeType.DIAMOND:
                diamondObj.SetActive(true);
                break;
            case EGetCostumeType.ADVERTISEMENT:
                adsObj.SetActive(true);
                // For advertisement costumes the price field is the number of ad views needed. The
                // text is replaced by the remaining count, without N0 formatting: a price of 5
                // with 2 views already recorded shows "3 LEFT".
                switch (selectSlot.mySlotType)
                {
                    case ECostumeType.Clothes:
                        priceText.text = (selectSlot.myClothesData.price -
                                          PlayerInfo.Instance.GetShowCostumeADCount(selectSlot.myClothesData.key))
                            .ToString();
                        break;
                    case ECostumeType.Head:
                        priceText.text = (selectSlot.myHeadData.price -
                                          PlayerInfo.Instance.GetShowCostumeADCount(selectSlot.myHeadData.key))
                            .ToString();
                        break;
                    case ECostumeType.Pants:
                        priceText.text = (selectSlot.myPantsData.price -
                                          PlayerInfo.Instance.GetShowCostumeADCount(selectSlot.myPantsData.key))
                            .ToString();
                        break;
                    case ECostumeType.HAT:
                        priceText.text = (selectSlot.myHatData.price -
                                          PlayerInfo.Instance.GetShowCostumeADCount(selectSlot.myHatData.key))
                            .ToString();
                        break;
                    case ECostumeType.SHIELD:
                        priceText.text = (selectSlot.myShieldData.price -
                                          PlayerInfo.Instance.GetShowCostumeADCount(selectSlot.myShieldData.key))
                            .ToString();
                        break;
                    default:
                        break;
                }

                priceText.text += " LEFT";
                break;
            case EGetCostumeType.GOLD:
                coinObj.SetActive(true);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Dispatches on the getType cached by SetSlot. This switch only chooses the analytics category
    /// label that is sent with the purchase event.
    /// </summary>
    public void Buy()
    {
        string type = string.Empty;
        switch (selectSlot.mySlotType)
        {
            case ECostumeType.Clothes:
                type = "상의";
                break;
            case ECostumeType.HAT:
                type = "모자";
                break;
            case ECostumeType.Head:
                type = "머리";
                break;
            case ECostumeType.Pants:
                type = "바지";
                break;
            case ECostumeType.SHIELD:
                type = "방패";
                break;
        }

        if (getType == EGetCostumeType.DIAMOND)
        {
            // The comparison is inclusive, so a balance exactly equal to the price is allowed and
            // drops to zero. For example, price 100 with 100 crystals succeeds.
            if (price <= PlayerInfo.Instance.myData.crystal)
            {
                GoogleAnalyticsV3.instance.LogEvent("코스튬", type, "다이아몬드", 1);
                // The costume is granted through the slot before the currency is deducted. The
                // popup is then closed through the dressing room, not by disabling itself.
                selectSlot.BuyThis();
                PlayerInfo.Instance.AddDiamond(-price, true);
                UI_DressingRoom.Instance.CloseBuyPopup();
                AudioManager.Instance.PlaySFX("ui_payment_cost");
            }
            else
            {
                // On insufficient funds the popup stays open and only a translated center message
                // and the click sound are played.
                UIMainManager.Instance.CenterMessage(LanguageManager.instance.translate("notEnoughDiamond"));
                AudioManager.PlayButtonClick();

                Debug.Log("노 다이아");
            }
        }
        else if (getType == EGetCostumeType.GOLD)
        {
            if (price <= PlayerInfo.Instance.myData.coin)
            {
                GoogleAnalyticsV3.instance.LogEvent("코스튬", type, "골드", 1);
                selectSlot.BuyThis();
                PlayerInfo.Instance.AddCoin(-price, true);
                UI_DressingRoom.Instance.CloseBuyPopup();
                AudioManager.Instance.PlaySFX("ui_payment_cost");
            }
            else
            {
                UIMainManager.Instance.CenterMessage(LanguageManager.instance.translate("notEnoughMoney"));
                AudioManager.PlayButtonClick();

                Debug.Log("노 돈");
            }
        }
        else if (getType == EGetCostumeType.ADVERTISEMENT)
        {
            // Nothing is granted here. The reward is handled only in ShowADSuccess, which is
            // passed as the callback.
            ADManager.Instance.ShowRewardedVideo(ShowADSuccess);
        }
    }

    /// <summary>
    /// Runs after a rewarded video. For the slot's type it records one view through ShowCostumeAD,
    /// and when that call returns true it buys the costume through PlayerInfo directly. It then
    /// refreshes the remaining-views text so the popup shows progress if it stays open. Example:
    /// price 3 after the second view shows "1 LEFT".
    /// </summary>
    public void ShowADSuccess()
    {
        var showADCount = 0;
        var needADCount = 0;
        bool buy = false;
        string type = string.Empty;

        switch (selectSlot.mySlotType)
        {
            case ECostumeType.Clothes:
                var clothesData = selectSlot.myClothesData;
                // The return value of ShowCostumeAD alone decides whether this view completes the
                // unlock.
                if (PlayerInfo.Instance.ShowCostumeAD(clothesData.key))
                {
                    PlayerInfo.Instance.BuyCostume(clothesData.key);
                    buy = true;
                }

                showADCount = PlayerInfo.Instance.GetShowCostumeADCount(clothesData.key);
                needADCount = clothesData.price;

                // The count is read after ShowCostumeAD so that the text includes the view just
                // recorded.
                priceText.text = (clothesData.price - showADCount).ToString("N0");
                priceText.text += " LEFT";
                type = "상의";
                break;
            case ECostumeType.Head:
                var headData = selectSlot.myHeadData;
                if (PlayerInfo.Instance.ShowCostumeAD(headData.key))
                {
                    PlayerInfo.Instance.BuyCostume(headData.key);
                    buy = true;
                }

                showADCount = PlayerInfo.Instance.GetShowCostumeADCount(headData.key);
                needADCount = headData.price;
                priceText.text = (headData.price - showADCount).ToString("N0");
                priceText.text += " LEFT";
                type = "머리";
                break;
            case ECostumeType.Pants:
                var pantsData = selectSlot.myPantsData;
                if (PlayerInfo.Instance.ShowCostumeAD(pantsData.key))
                {
                    PlayerInfo.Instance.BuyCostume(pantsData.key);
                    buy = true;
                }

                showADCount = PlayerInfo.Instance.GetShowCostumeADCount(pantsData.key);
                needADCount = pantsData.price;
                priceText.text = (pantsData.price - showADCount).ToString("N0");
                priceText.text += " LEFT";
                type = "바지";
                break;
            case ECostumeType.HAT:
                var hatData = selectSlot.myHatData;
                if (PlayerInfo.Instance.ShowCostumeAD(hatData.key))
                {
                    PlayerInfo.Instance.BuyCostume(hatData.key);
                    buy = true;
                }

                showADCount = PlayerInfo.Instance.GetShowCostumeADCount(hatData.key);
                needADCount = hatData.price;
                priceText.text = (hatData.price - showADCount).ToString("N0");
                priceText.text += " LEFT";
                type = "모자";
                break;
            case ECostumeType.SHIELD:
                var shieldData = selectSlot.myShieldData;
                if (PlayerInfo.Instance.ShowCostumeAD(shieldData.key))
                {
                    PlayerInfo.Instance.BuyCostume(shieldData.key);
                    buy = true;
                }

                showADCount = PlayerInfo.Instance.GetShowCostumeADCount(shieldData.key);
                needADCount = shieldData.price;
                priceText.text = (shieldData.price - showADCount).ToString("N0");
                priceText.text += " LEFT";
                type = "방패";
                break;
            default:
                break;
        }

        // Only a completed unlock logs the event, closes the popup and selects the slot. Otherwise
        // the popup remains with its updated count.
        if (buy == true)
        {
            GoogleAnalyticsV3.instance.LogEvent("코스튬", type, "광고", 1);
            UI_DressingRoom.Instance.CloseBuyPopup();
            selectSlot.SelectThis();
        }
    }
}
