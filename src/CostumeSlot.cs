/*
 * Draws one dressing-room costume slot and acts on clicks. A spawner passes it one costume record
 * through a SetCostumeData overload. That overload stores the record, fills the icon, translated
 * name and price, and records which of five categories the slot holds in mySlotType. Every later
 * step switches on that field to pick the matching record. Check reads ownership and the worn key
 * from PlayerInfo, toggles the equipped marker and the owned or unowned look, then redraws the
 * record. SelectThis equips an owned costume or opens the buy popup, and BuyThis buys and then
 * selects.
 */
using UnityEngine;
using UnityEngine.UI;

public class CostumeSlot : MonoBehaviour
{
    private Button myButton;

    /// <summary>
    /// Icon image; hidden when the record has no sprite.
    /// </summary>
    [SerializeField]
    public Image myImage;

    /// <summary>
    /// Background tinted with the palette's outline color in SetColor.
    /// </summary>
    [SerializeField]
    public Image mySlotBgImage;
    /// <summary>
    /// Inner image tinted with the owned or unowned color by HaveAction and DontHaveAction on each
    /// Check.
    /// </summary>
    [SerializeField]
    public Image myInsideImage;
    /// <summary>
    /// Shown only for owned costumes; SetColor tints it and SetCostumeData fills it with the
    /// translated name.
    /// </summary>
    [SerializeField]
    public Text myNameText;
    [SerializeField]
    private GameObject priceTextObj;
    [SerializeField]
    private Text priceText;
    /// <summary>
    /// coinObj, diamondObj and adsObj mark how the costume is obtained; SetCostumeData turns all
    /// three off and then at most one on.
    /// </summary>
    [SerializeField]
    private GameObject coinObj;
    [SerializeField]
    private GameObject diamondObj;

    [SerializeField]
    private GameObject adsObj;

    /// <summary>
    /// Marker for the costume currently worn; optional, because EquippedMe and UnEquippedMe test it
    /// before use.
    /// </summary>
    [SerializeField]
    private GameObject equippedTextObj;

    /// <summary>
    /// Palette applied by SetColor; its insideHaveColor and insideHaveNotColor are also read on
    /// every Check.
    /// </summary>
    [SerializeField]
    private SlotColor myColor;

    /// <summary>
    /// One record field per category; only the one matching mySlotType is read.
    /// </summary>
    [HideInInspector]
    public CostumeHeadData myHeadData;
    [HideInInspector]
    public CostumeClothesData myClothesData;
    [HideInInspector]
    public CostumePantsData myPantsData;
    [HideInInspector]
    public CostumeHatData myHatData;
    [HideInInspector]
    public CostumeShieldData myShieldData;

    /// <summary>
    /// Category of this slot, written as the last step of each SetCostumeData overload. Check,
    /// RefreshData, SelectThis, BuyThis and IsHave all branch on it, so it must be set before any
    /// of them runs.
    /// </summary>
    [HideInInspector]
    public ECostumeType mySlotType;

    private void Awake()
    {
        myButton = GetComponent<Button>();
    }
    /// <summary>
    /// Stores the palette and tints the background and name. The inside image is tinted later by
    /// Check, so call Check after this before the inside image shows the new colors.
    /// </summary>
    public void SetColor(SlotColor slotColor)
    {
        myColor = slotColor;

        mySlotBgImage.color = myColor.outlineColor;
        myNameText.color = myColor.insideHaveColor;
    }
    /// <summary>
    /// Redraws ownership and equipped state each time the slot becomes active, for example when
    /// CostumeSlotManager.OpenSlot shows its category.
    /// </summary>
    private void OnEnable()
    {
        Check();
    }
    /// <summary>
    /// Brings the slot in line with the current player data. It must run after SetCostumeData
    /// because it looks up the record for mySlotType. A category outside the five leaves isHave
    /// false, so the slot draws as unowned.
    /// </summary>
    public void Check()
    {
        bool isHave = false;
        switch (mySlotType)
        {
            case ECostumeType.Head:
                isHave = PlayerInfo.Instance.IsHaveCostume(myHeadData.key);
                // Compares this record's key with the key saved as worn for this category.
                if (PlayerInfo.Instance.myData.myCostumeHead == myHeadData.key) EquippedMe();
                else
                {
                    UnEquippedMe();
                }
                break;
            case ECostumeType.Clothes:
                isHave = PlayerInfo.Instance.IsHaveCostume(myClothesData.key);
                if (PlayerInfo.Instance.myData.myCostumeClothes == myClothesData.key) EquippedMe();
                else
                {
                    UnEquippedMe();
                }
                break;
            case ECostumeType.Pants:
                isHave = PlayerInfo.Instance.IsHaveCostume(myPantsData.key);
                if (PlayerInfo.Instance.myData.myCostumePants == myPantsData.key) EquippedMe();
                else
                {
                    UnEquippedMe();
                }
                break;
            case ECostumeType.HAT:
                isHave = PlayerInfo.Instance.IsHaveCostume(myHatData.key);
                if (PlayerInfo.Instance.myData.myCostumeHat == myHatData.key) EquippedMe();
                else
                {
                    UnEquippedMe();
                }
                break;
            case ECostumeType.SHIELD:
                isHave = PlayerInfo.Instance.IsHaveCostume(myShieldData.key);
                if (PlayerInfo.Instance.myData.myCostumeShield == myShieldData.key) EquippedMe();
                else
                {
                    UnEquippedMe();
                }
                break;
        }
        // Ownership decides the look: an owned costume shows its name and hides the price, and an
        // unowned one hides the name and shows the price.
        if (isHave) HaveAction();
        else
        {
            DontHaveAction();
        }
        // Rewrites the icon, name and price from the stored record, so the text and markers follow
        // the current language and ad count.
        RefreshData();
    }
    private void HaveAction()
    {
        myInsideImage.color = myColor.insideHaveColor;
        priceTextObj.SetActive(false);
        myNameText.gameObject.SetActive(true);
    }
    private void DontHaveAction()
    {
        myInsideImage.color = myColor.insideHaveNotColor;
        myNameText.gameObject.SetActive(false);
        priceTextObj.SetActive(true);
    }
    /// <summary>
    /// EquippedMe and UnEquippedMe do nothing when no marker is assigned.
    /// </summary>
    private void EquippedMe()
    {
        if (equippedTextObj)
        {
            equippedTextObj.SetActive(true);
        }
    }
    private void UnEquippedMe()
    {
        if (equippedTextObj)
        {
            equippedTextObj.SetActive(false);
        }
    }
    /// <summary>
    /// Calls the SetCostumeData overload that matches mySlotType with the record already stored,
    /// which writes the same value back to mySlotType.
    /// </summary>
    private void RefreshData()
    {
        switch (mySlotType)
        {
            case ECostumeType.Clothes:
                SetCostumeData(myClothesData);
                break;
            case ECostumeType.Head:
                SetCostumeData(myHeadData);
                break;
            case ECostumeType.Pants:
                SetCostumeData(myPantsData);
                break;
            case ECostumeType.HAT:
                SetCostumeData(myHatData);
                break;
            case ECostumeType.SHIELD:
                SetCostumeData(myShieldData);
                break;
        }
    }
    /// <summary>
    /// Stores a head record and draws it; the other four overloads repeat these steps for their own
    /// record types. The price is shown with group separators from "N0", for example 1500 as
    /// "1,500" under an English culture. Then all three obtain markers are cleared and the one for
    /// the record's type is shown.
    /// </summary>
    public void SetCostumeData(CostumeHeadData data)
    {
        myHeadData = data;
        if (myHeadData.icon != null)
        {
            myImage.gameObject.SetActive(true);
            myImage.sprite = myHeadData.icon;
        }
        else
        {
            myImage.gameObject.SetActive(false);
        }
        // The name is looked up through LanguageManager and given that language's font.
        myNameText.text = LanguageManager.instance.translate(myHeadData.name);
        myNameText.font = LanguageManager.instance.getLanguageFont();

        priceText.text = myHeadData.price.ToString("N0");
        // Cleared first so that a slot redrawn with a different type does not keep an old marker.
        diamondObj.SetActive(false); coinObj.SetActive(false); adsObj.SetActive(false);
        switch (myHeadData.type)
        {
            case EGetCostumeType.DIAMOND:
                diamondObj.SetActive(true);
                break;
            case EGetCostumeType.GOLD:
                coinObj.SetActive(true);
                break;
            case EGetCostumeType.ADVERTISEMENT:
                // For ad costumes the price is the number of ads needed, and the result is the
                // number still to watch. For example, a price of 5 with 2 watched shows "3 LEFT"
                // with the ad marker. At 0 the price text is hidden and no marker is shown.
                int amount = myHeadData.price - PlayerInfo.Instance.GetShowCostumeADCount(myHeadData.key);
                if(amount == 0) {
                    priceText.gameObject.SetActive(false);
                } else {
                    priceText.text = (myHeadData.price - PlayerInfo.Instance.GetShowCostumeADCount(myHeadData.key)).ToString();
                    adsObj.SetActive(true);
                    priceText.text += " LEFT";
                }
                break;
        }
        // Set last, so that Check and the other branches see this category from now on.
        mySlotType = ECostumeType.Head;
    }
    /// <summary>
    /// Clothes version of the head overload; it ends by setting mySlotType to Clothes.
    /// </summary>
    public void SetCostumeData(CostumeClothesData data)
    {
        myClothesData = data;
        if (myClothesData.icon != null)
        {
            myImage.gameObject.SetActive(true);
            myImage.sprite = myClothesData.icon;
        }
        else
        {
            myImage.gameObject.SetActive(false);
        }
        myNameText.text = LanguageManager.instance.translate(myClothesData.name);
        myNameText.font = LanguageManager.instance.getLanguageFont();
        
        priceText.text = myClothesData.price.ToString("N0");
        diamondObj.SetActive(false); coinObj.SetActive(false); adsObj.SetActive(false);
        switch (myClothesData.type)
        {
            case EGetCostumeType.DIAMOND:
                diamondObj.SetActive(true);
                break;
            case EGetCostumeType.GOLD:
                coinObj.SetActive(true);
                break;
            case EGetCostumeType.ADVERTISEMENT:
                int amount = myClothesData.price - PlayerInfo.Instance.GetShowCostumeADCount(myClothesData.key);
                if(amount == 0) {
                    priceText.gameObject.SetActive(false);
                } else {
                    priceText.text = (myClothesData.price - PlayerInfo.Instance.GetShowCostumeADCount(myClothesData.key)).ToString();
                    adsObj.SetActive(true);
                    priceText.text += " LEFT";
                }
                break;
        }
        mySlotType = ECostumeType.Clothes;
    }
    /// <summary>
    /// Pants version of the head overload; it ends by setting mySlotType to Pants.
    /// </summary>
    public void SetCostumeData(CostumePantsData data)
    {
        myPantsData = data;
        if (myPantsData.icon != null)
        {
            myImage.gameObject.SetActive(true);
            myImage.sprite = myPantsData.icon;
        }
        else
        {
            myImage.gameObject.SetActive(false);
        }
        myNameText.text = LanguageManager.instance.translate(myPantsData.name);
        myNameText.font = LanguageManager.instance.getLanguageFont();
        
        priceText.text = myPantsData.price.ToString("N0");
        diamondObj.SetActive(false); coinObj.SetActive(false); adsObj.SetActive(false);
        switch (myPantsData.type)
        {
            case EGetCostumeType.DIAMOND:
                diamondObj.SetActive(true);
                break;
            case EGetCostumeType.GOLD:
                coinObj.SetActive(true);
                break;
            case EGetCostumeType.ADVERTISEMENT:
                int amount = myPantsData.price - PlayerInfo.Instance.GetShowCostumeADCount(myPantsData.key);
                if(amount == 0) {
                    priceText.gameObject.SetActive(false);
                } else {
                    priceText.text = (myPantsData.price - PlayerInfo.Instance.GetShowCostumeADCount(myPantsData.key)).ToString();
                    adsObj.SetActive(true);
                    priceText.text += " LEFT";
                }
                break;
        }
        mySlotType = ECostumeType.Pants;
    }
    /// <summary>
    /// Hat version of the head overload; it ends by setting mySlotType to HAT.
    /// </summary>
    public void SetCostumeData(CostumeHatData data)
    {
        myHatData = data;
        if (myHatData.icon != null)
        {
            myImage.gameObject.SetActive(true);
            myImage.sprite = myHatData.icon;
        }
        else
        {
            myImage.gameObject.SetActive(false);
        }
        myNameText.text = LanguageManager.instance.translate(myHatData.name);
        myNameText.font = LanguageManager.instance.getLanguageFont();
        
        priceText.text = myHatData.price.ToString("N0");
        diamondObj.SetActive(false); coinObj.SetActive(false); adsObj.SetActive(false);
        switch (myHatData.type)
        {
            case EGetCostumeType.DIAMOND:
                diamondObj.SetActive(true);
                break;
            case EGetCostumeType.GOLD:
                coinObj.SetActive(true);
                break;
            case EGetCostumeType.ADVERTISEMENT:
                int amount = myHatData.price - PlayerInfo.Instance.GetShowCostumeADCount(myHatData.key);
                if(amount == 0) {
                    priceText.gameObject.SetActive(false);
                } else {
                    priceText.text = (myHatData.price - PlayerInfo.Instance.GetShowCostumeADCount(myHatData.key)).ToString();
                    adsObj.SetActive(true);
                    priceText.text += " LEFT";
                }
                break;
        }
        mySlotType = ECostumeType.HAT;
    }
    /// <summary>
    /// Shield version of the head overload; it ends by setting mySlotType to SHIELD.
    /// </summary>
    public void SetCostumeData(CostumeShieldData data)
    {
        myShieldData = data;
        if (myShieldData.icon != null)
        {
            myImage.gameObject.SetActive(true);
            myImage.sprite = myShieldData.icon;
        }
        else
        {
            myImage.gameObject.SetActive(false);
        }
        myNameText.text = LanguageManager.instance.translate(myShieldData.name);
        myNameText.font = LanguageManager.instance.getLanguageFont();

        priceText.text = myShieldData.price.ToString("N0");
        diamondObj.SetActive(false); coinObj.SetActive(false); adsObj.SetActive(false);
        switch (myShieldData.type)
        {
            case EGetCostumeType.DIAMOND:
                diamondObj.SetActive(true);
                break;
            case EGetCostumeType.GOLD:
                coinObj.SetActive(true);
                break;
            case EGetCostumeType.ADVERTISEMENT:
                int amount = myShieldData.price - PlayerInfo.Instance.GetShowCostumeADCount(myShieldData.key);
                if(amount == 0) {
                    priceText.gameObject.SetActive(false);
                } else {
                    priceText.text = (myShieldData.price - PlayerInfo.Instance.GetShowCostumeADCount(myShieldData.key)).ToString();
                    adsObj.SetActive(true);
                    priceText.text += " LEFT";
                }
                break;
        }
        mySlotType = ECostumeType.SHIELD;
    }

    /// <summary>
    /// Handles a click on the slot. For an unowned costume it opens the dressing room's buy popup
    /// for this slot, plays the select sound and changes no data.
    /// </summary>
    public void SelectThis()
    {
        if(!IsHave()) {
            UI_DressingRoom.Instance.OpenBuyPopup(this);
            AudioManager.Instance.PlaySFX("ui_card_select");
            return;
        }
        AudioManager.Instance.PlaySFX("ui_equip");
        // Writes this record's key as the worn key for its category in the player data.
        switch (mySlotType)
        {
            case ECostumeType.Head:
                PlayerInfo.Instance.myData.myCostumeHead = myHeadData.key;
                break;
            case ECostumeType.Clothes:
                PlayerInfo.Instance.myData.myCostumeClothes = myClothesData.key;
                break;
            case ECostumeType.Pants:
                PlayerInfo.Instance.myData.myCostumePants = myPantsData.key;
                break;
            case ECostumeType.HAT:
                PlayerInfo.Instance.myData.myCostumeHat = myHatData.key;
                break;
            case ECostumeType.SHIELD:
                PlayerInfo.Instance.myData.myCostumeShield = myShieldData.key;
                break;
        }
        // These steps run after the key is written. The character model redraws and the data is
        // saved. Every slot of this category re-runs Check, so the previous equipped marker turns
        // off and this one turns on. Last, the selected-slot display refreshes.
        UI_DressingRoom.Instance.characterCostume.RefreshCostume();
        PlayerInfo.Instance.SaveData();
        UI_DressingRoom.Instance.slotManager.Refresh(mySlotType);
        UI_DressingRoom.Instance.SelectedSlotRefresh();
    }

    /// <summary>
    /// Buys the costume through PlayerInfo, then goes through SelectThis, which checks ownership
    /// again. If the purchase took effect, the costume is equipped and saved; otherwise the buy
    /// popup opens again.
    /// </summary>
    public void BuyThis()
    {
        switch (mySlotType)
        {
            case ECostumeType.Head:
                PlayerInfo.Instance.BuyCostume(myHeadData.key);
                break;
            case ECostumeType.Clothes:
                PlayerInfo.Instance.BuyCostume(myClothesData.key);
                break;
            case ECostumeType.Pants:
                PlayerInfo.Instance.BuyCostume(myPantsData.key);
                break;
            case ECostumeType.HAT:
                PlayerInfo.Instance.BuyCostume(myHatData.key);
                break;
            case ECostumeType.SHIELD:
                PlayerInfo.Instance.BuyCostume(myShieldData.key);
                break;
        }
        SelectThis();
    }
    public void UnSelect()
    {
        
    }
    /// <summary>
    /// Same ownership lookup as Check, without touching the UI; it returns false for a category
    /// outside the five.
    /// </summary>
    private bool IsHave()
    {
        bool result = false;
        switch (mySlotType)
        {
            case ECostumeType.Head:
                result = PlayerInfo.Instance.IsHaveCostume(myHeadData.key);
                break;
            case ECostumeType.Clothes:
                result = PlayerInfo.Instance.IsHaveCostume(myClothesData.key);
                break;
            case ECostumeType.Pants:
                result = PlayerInfo.Instance.IsHaveCostume(myPantsData.key);
                break;
            case ECostumeType.HAT:
                result = PlayerInfo.Instance.IsHaveCostume(myHatData.key);
                break;
            case ECostumeType.SHIELD:
                result = PlayerInfo.Instance.IsHaveCostume(myShieldData.key);
                break;
        }
        return result;
    }
}
