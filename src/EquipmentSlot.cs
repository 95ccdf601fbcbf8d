/*
 * Fills one inventory cell for a weapon: icon, name, tier, tier background, skill icon, level,
 * collected-count progress and new/equipped markers. Clicking the cell selects the weapon in
 * UI_Inventory and opens its info popup. UnSelect clears the highlight and hands the selection
 * back to UI_Inventory.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EquipmentSlot : MonoBehaviour
{
    /// <summary>
    /// Assigned only by SetEquipmentSlot; SelectThis and UnSelect read it, so a slot must be set
    /// before it is clicked.
    /// </summary>
    public MyWeaponData weaponData { get; private set; }
    [HideInInspector] public Button myButton;

    [SerializeField] private Image bgSlotBoxImage;
    [SerializeField] private Image equipmentImage;
    [SerializeField] private Image skillIconImage;
    [SerializeField] private Text equipmentNameText;
    [SerializeField] private Text equipmentLevelText;
    [SerializeField] private Text tierText;
    [SerializeField] private Text levelText;
    [SerializeField] private Text haveCount;
    [SerializeField] private Image expImage;
    [SerializeField] private Transform panelTransform;
    [SerializeField] private GameObject equippedObj;
    [SerializeField] private GameObject lockBlackObj;
    [SerializeField] private GameObject isNewObj;
    [SerializeField] private GameObject expBarObj;
    [SerializeField] private GameObject expFullObj;
    [SerializeField] private Sprite bgCommonSprite;
    [SerializeField] private Sprite bgRareSprite;
    [SerializeField] private Sprite bgUniqueSprite;
    [SerializeField] private Sprite bgLegendarySprite;

    private void Awake()
    {
        myButton = GetComponent<Button>();
        // Awake adds the click listener, and UnSelect later rebuilds it so SelectThis stays the
        // only handler.
        myButton.onClick.AddListener(SelectThis);
    }

    public void SetEquipmentSlot(MyWeaponData weaponData)
    {
        this.weaponData = weaponData;

        equipmentImage.sprite = weaponData.baseData.weaponSprite;
        equipmentNameText.text = weaponData.baseData.weaponName;
        equipmentLevelText.text = "Lv. " + weaponData.Level;
        tierText.text = this.weaponData.baseData.weaponClass.ToString();

        Color tierColor = myColor.GetObjectTierColor(this.weaponData.baseData.weaponClass);

        SkillData skdata = DataManager.Instance.GetSkillData(this.weaponData.baseData.weaponSkill);
        skillIconImage.sprite = skdata.skillIcon;

        // Each of the four tiers maps to one background sprite. Any other class value leaves the
        // sprite the prefab already had.
        switch (weaponData.baseData.weaponClass)
        {
            case EObjectClass.C:
                bgSlotBoxImage.sprite = bgCommonSprite;
                break;
            case EObjectClass.B:
                bgSlotBoxImage.sprite = bgRareSprite;
                break;
            case EObjectClass.A:
                bgSlotBoxImage.sprite = bgUniqueSprite;
                break;
            case EObjectClass.S:
                bgSlotBoxImage.sprite = bgLegendarySprite;
                break;
        }

        // Level 0 marks a weapon not yet owned. Its icon is blackened, the lock overlay is shown
        // and the button is disabled, so SelectThis cannot run. The have-count text is left as it
        // was in this branch.
        if (this.weaponData.Level == 0)
        {
            levelText.text = LanguageManager.instance.translate("lock");
            equipmentImage.color = Color.black;
            levelText.font = LanguageManager.instance.getLanguageFont();
            expBarObj.SetActive(false);
            lockBlackObj.SetActive(true);
            myButton.enabled = false;
        }
        else
        {
            myButton.enabled = true;
            equipmentImage.color = Color.white;
            levelText.text = "Lv." + this.weaponData.Level;
            haveCount.text = string.Format("{0} / {1}", this.weaponData.HaveCount, this.weaponData.NextNeedCount);
            lockBlackObj.SetActive(false);
            expBarObj.SetActive(true);
        }

        if(this.weaponData.isNew)
        {
            isNewObj.SetActive(true);
        }
        else
        {
            isNewObj.SetActive(false);
        }

        // Progress is the collected count over the count needed for the next level. For example, 3
        // of 5 fills 0.6, and 7 of 5 clamps to 1, which shows the full-exp marker below.
        expImage.fillAmount = Mathf.Clamp01((float)weaponData.HaveCount / weaponData.NextNeedCount);

        if (expImage.fillAmount >= 1f)
        {
            expFullObj.SetActive(true);
        }
        else
        {
            expFullObj.SetActive(false);
        }

        // EquippedOn also calls UI_Inventory.EquipWeapon, so setting up the slot of the currently
        // selected weapon notifies the inventory UI as well as showing the marker.
        if (weaponData.baseData.weaponKey == InventoryManager.Instance.myData.selectWeaponKey)
        {
            EquippedOn();
        }
        else
        {
            EquippedOff();
        }
    }

    public void EquippedOn()
    {
        UI_Inventory.Instance.EquipWeapon();
        equippedObj.SetActive(true);
    }

    public void EquippedOff()
    {
        equippedObj.SetActive(false);
    }

    /// <summary>
    /// The isNew flag is cleared and saved only on the first click, so later clicks skip the save.
    /// </summary>
    public void SelectThis()
    {
        UI_Inventory.Instance.SelectWeapon(weaponData);
        UI_Inventory.Instance.weaponInfoPopup.gameObject.SetActive(true);

        if(weaponData.isNew)
        {
            weaponData.isNew = false;
            InventoryManager.Instance.SaveData();
            isNewObj.SetActive(false);
        }
    }

    /// <summary>
    /// Kills any running tween on the panel with DOKill(false), which does not complete it, and
    /// restores the scale to one. The inventory selection is cleared only when it points at this
    /// slot's weapon.
    /// </summary>
    public void UnSelect()
    {
        panelTransform.DOKill(false);
        panelTransform.localScale = Vector3.one;

        if (UI_Inventory.Instance.mySelectedWeapon == weaponData)
        {
            UI_Inventory.Instance.UnSelectEquipment();
        }

        // Removing every listener before re-adding SelectThis also drops any handler attached
        // elsewhere.
        myButton.onClick.RemoveAllListeners();
        myButton.onClick.AddListener(SelectThis);
    }
}
