/*
 * Drives the inventory screen. Awake sets a static instance and OnDestroy clears it; the weapon
 * slot manager is refreshed on enable. The info panel describes the equipped weapon, which is
 * InventoryManager's selectWeaponKey. Selecting a slot stores mySelectedWeapon and feeds the
 * WeaponInfoPopup. Equipping moves the equipped marker between slots, refreshes the character
 * weapon and saves. Both upgrade paths call InventoryManager.UpgradeWeapon, one for the selected
 * weapon and one for the equipped weapon. On success they refresh the slots and call
 * RefreshInfoData, which rebuilds the texts, sprites, experience gauge and upgrade button state.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 인벤토리 UI class
/// </summary>
public class UI_Inventory : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and set back to null in OnDestroy, so it is null before the first Awake
    /// and after this object is destroyed.
    /// </summary>
    public static UI_Inventory Instance = null;

    [SerializeField]
    public EquipmentSlotManager weaponSlotManager;          // 무기 슬롯 매니저

    [SerializeField]
    private GameObject weaponScrollObj;

    [SerializeField]
    private CharacterWeapon charWeapon;

    [SerializeField]
    private Image upgradeFlashImage;    // 업그레이드 섬광 (Active 전환용)

    [SerializeField]
    private ParticleSystem upgradeParticle; // 업그레이드 파티클 재생

    [SerializeField]
    private Transform upgradeSlotTrans; // 업그레이드 팝업 Transform

    [Header("Info")]
    [SerializeField]
    private Text infoNameText;              // 정보 무기 이름

    [SerializeField]
    private Text atkValueText;              // 정보 무기 공격력 수치

    [SerializeField]
    private Text royalPowerText;            // 정보 무기 추가공격력 수치

    [SerializeField]
    private Text royalAtkValueText;         // 정보 무기 추가공격력 추가공격력 수치

    [SerializeField]
    private Text levelText;                 // 정보 무기 레벨

    [SerializeField]
    private Text expText;                   // 정보 무기 경험치(보유수/필요수)

    [SerializeField]
    private Text classText;                 // 정보 무기 클래스(계급)

    [SerializeField]
    private Text upgradePrice;              // 정보 무기 강화비용(강화가 되는 상황)

    [SerializeField]
    private Text upgradeInactivePrice;      // 정보 무기 강화비용(강화가 안되는 상황)

    [SerializeField]
    private Image nowExpImage;              // 현재 경험치를 게이지로 나타냄

    [SerializeField]
    private Image weaponImage;              // 무기 이미지

    [SerializeField]
    private Image infoBgImage;              // 무기 슬롯 배경 이미지

    [SerializeField]
    private Image skillIconImage;           // 무기 스킬 이미지

    [SerializeField]
    private Sprite infoSpriteCommon;        // Common 무기 배경
    [SerializeField]
    private Sprite infoSpriteEpic;          // Epic 무기 배경
    [SerializeField]
    private Sprite infoSpriteUnique;        // Unique 무기 배경
    [SerializeField]
    private Sprite infoSpriteLegendary;     // Legendary 무기 배경

    [SerializeField]
    private GameObject expFullObj;          // 꽉 찬 경험치 이미지

    [SerializeField]
    private GameObject upgradeBtn;          // 강화 버튼(버튼 on)

    [SerializeField]
    private GameObject upgradeBtnInactive;  // 강화 버튼(버튼 off)

    [SerializeField]
    public WeaponInfoPopup weaponInfoPopup; // 무기 정보 팝업

    [SerializeField]
    private GameObject royalInfoObj;        // 로얄 파워 팝업

    /// <summary>
    /// 현재 선택된 무기
    /// </summary>
    [HideInInspector]
    public MyWeaponData mySelectedWeapon { get; private set; } = null;

    /// <summary>
    /// 씬 실행시 Instance 초기화
    /// </summary>
    private void Awake()
    {
        Instance = this;
        weaponScrollObj.SetActive(true);
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    private void OnEnable()
    {
        // Refreshing on each enable lets slot changes made while the screen was hidden show up.
        weaponSlotManager.Refresh();
    }

    private void AllInActive()
    {
        // The only step here is UnSelectEquipment, which in turn just redraws the info panel.
        UnSelectEquipment();
    }

    /// <summary>
    /// 무기 스크롤 뷰로 이동
    /// </summary>
    public void WeaponScrollOn()
    {
        AllInActive();
        weaponScrollObj.SetActive(true);
        weaponSlotManager.Refresh();
    }

    public void UnSelectEquipment()
    {
        RefreshInfoData();
    }

    public void SelectWeapon(MyWeaponData weaponInfo)
    {
        // The selection is stored first, so the slot manager and the popup both receive the same
        // weapon.
        mySelectedWeapon = weaponInfo;
        weaponSlotManager.AllUnSelectSlot(mySelectedWeapon);
        weaponInfoPopup.SetWeapon(weaponInfo);
        AudioManager.Instance.PlaySFX("ui_card_select");
    }

    public void EquipWeapon()
    {
        RefreshInfoData();
    }

    /// <summary>
    /// 무기 변경 (적용하기 버튼 클릭 이벤트)
    /// </summary>
    public void EquipSelectedEquipment()
    {
        AudioManager.Instance.PlaySFX("ui_equip");

        // The old slot is looked up before the key changes, because the lookup uses the current
        // key cast to int. A missing slot is skipped.
        var weaponSlot = weaponSlotManager.GetWeaponSlot((int)InventoryManager.Instance.myData.selectWeaponKey);
        if (weaponSlot != null)
        {
            weaponSlot.EquippedOff();
        }

        // Requires SelectWeapon to have run, since it reads mySelectedWeapon.
        InventoryManager.Instance.myData.selectWeaponKey = mySelectedWeapon.baseData.weaponKey;

        weaponSlot = weaponSlotManager.GetWeaponSlot((int)InventoryManager.Instance.myData.selectWeaponKey);
        if (weaponSlot != null)
        {
            weaponSlot.EquippedOn();
        }
        // The character weapon is refreshed before saving, and the popup is closed last.
        charWeapon.ReFresh();
        InventoryManager.Instance.SaveData();

        weaponInfoPopup.gameObject.SetActive(false);
    }

    /// <summary>
    /// 선택한 무기 강화 (정보 팝업에서)
    /// </summary>
    public void UpgradeSelectWeapon()
    {
        // Only a true result from UpgradeWeapon triggers the sound, the redraw and the effect;
        // false just logs.
        if (InventoryManager.Instance.UpgradeWeapon(mySelectedWeapon.baseData.weaponKey))
        {
            AudioManager.Instance.PlaySFX("ui_equipment_upgrade");

            weaponSlotManager.Refresh();
            // SetWeapon is called again with the same data object so the popup shows the new level
            // and costs.
            weaponInfoPopup.SetWeapon(mySelectedWeapon);
            RefreshInfoData();

            // The effect plays only while the popup is visible.
            if (weaponInfoPopup.gameObject.activeSelf)
            {
                weaponInfoPopup.UpgradeSuccessEffect();
            }
        }
        else
        {
            Debug.Log("Upgrade Failed");
        }
    }

    /// <summary>
    /// 강화 성공 시 강화 이펙트
    /// </summary>
    private void UpgradeSuccess()
    {
        upgradeFlashImage.gameObject.SetActive(true);
        upgradeFlashImage.color = Color.white;

        // DOKill stops a running fade, so a repeated upgrade restarts the flash from white. The
        // image hides after a 0.3 second delay plus a 0.4 second fade.
        upgradeFlashImage.DOKill();
        upgradeFlashImage.DOColor(new Color(1, 1, 1, 0f), 0.4f).SetDelay(0.3f).OnComplete(() =>
       {
           upgradeFlashImage.gameObject.SetActive(false);
       });

        upgradeParticle.Play();

        // The slot pops from 1.3 back to 1 over 0.5 seconds; killing earlier tweens keeps two
        // scale tweens from fighting.
        upgradeSlotTrans.DOKill();
        upgradeSlotTrans.localScale = Vector3.one * 1.3f;
        upgradeSlotTrans.DOScale(1f, 0.5f);

    }

    /// <summary>
    /// 선택한 무기 강화 (강화 버튼)
    /// </summary>
    public void UpgradeMyWeapon()
    {
        // This path upgrades the equipped weapon, not mySelectedWeapon.
        if (InventoryManager.Instance.UpgradeWeapon
        (InventoryManager.Instance.myData.selectWeaponKey))
        {
            AudioManager.Instance.PlaySFX("ui_equipment_upgrade");
            Debug.Log("Upgrade Success");
            weaponSlotManager.Refresh();

            RefreshInfoData();
            UpgradeSuccess();
        }
        else
        {
            Debug.Log("Upgrade Failed");
        }
    }

    /// <summary>
    /// 정보 패널의 데이터 정보 초기화(무기 정보)
    /// </summary>
    private void RefreshInfoData()
    {
        // The panel always shows the equipped weapon. If no data exists it returns early and
        // leaves the previous content on screen.
        MyWeaponData weaponData = InventoryManager.Instance.GetWeaponData(InventoryManager.Instance.myData.selectWeaponKey);
        if (weaponData == null)
        {
            return;
        }

        SkillData skillData = DataManager.Instance.GetSkillData(weaponData.baseData.weaponSkill);
        skillIconImage.sprite = skillData.skillIcon;


        // 슬롯 배경 설정
        switch (weaponData.baseData.weaponClass)
        {
            // C, B, A and S map to the Common, Epic, Unique and Legendary backgrounds; any other
            // class keeps the previous sprite.
            case EObjectClass.C:
                infoBgImage.sprite = infoSpriteCommon;
                break;
            case EObjectClass.B:
                infoBgImage.sprite = infoSpriteEpic;
                break;
            case EObjectClass.A:
                infoBgImage.sprite = infoSpriteUnique;
                break;
            case EObjectClass.S:
                infoBgImage.sprite = infoSpriteLegendary;
                break;
            default:
                break;
        }

        infoNameText.text = LanguageManager.instance.translate(weaponData.baseData.weaponName);
        infoNameText.font = LanguageManager.instance.getLanguageFont();

        // Any class outside the four cases leaves classKey unchanged, and it is passed to
        // translate as is.
        var classKey = string.Empty;

        switch (weaponData.baseData.weaponClass)
        {
            case EObjectClass.C:
                classKey = "common";
                break;
            case EObjectClass.B:
                classKey = "epic";
                break;
            case EObjectClass.A:
                classKey = "unique";
                break;
            case EObjectClass.S:
                classKey = "legendary";
                break;
            default:
                break;
        }

        classText.text = LanguageManager.instance.translate(classKey);
        classText.font = LanguageManager.instance.getLanguageFont();

        levelText.text = string.Format("LV.{0}", weaponData.Level.ToString());

        // 기존 경험치와 다음 강화에 필요한 경험치수에 비례해서 전체 경험치가 몇 퍼센트 찼는지 보여줌
        var expRatio = 0f;
        // The float cast avoids integer division. With 3 of 5 the gauge is 0.6. With 6 of 5
        // expRatio is 1.2, which the check below counts as full.
        nowExpImage.fillAmount = expRatio = weaponData.HaveCount / (float)weaponData.NextNeedCount;
        expText.text = string.Format("{0}/{1}", weaponData.HaveCount, weaponData.NextNeedCount);

        // Both price labels show the same cost; only one of the two buttons is visible at a time.
        var nextUpgradeCoin = weaponData.needCoin;
        upgradePrice.text = nextUpgradeCoin.ToString("N0");
        upgradeInactivePrice.text = weaponData.needCoin.ToString("N0");

        // 경험치가 만땅일 때
        if (expRatio >= 1f)
        {
            // With full experience the active button appears only when coins cover needCoin, so a
            // cost of 500 with 499 coins shows the inactive button.
            expFullObj.SetActive(true);
            upgradeBtnInactive.SetActive(false);

            if (PlayerInfo.Instance.myData.coin >= weaponData.needCoin)
            {
                upgradeBtn.SetActive(true);
                upgradeBtnInactive.SetActive(false);
            }
            else
            {
                upgradeBtn.SetActive(false);
                upgradeBtnInactive.SetActive(true);
            }
        }
        // 경험치가 만땅이 아일 때
        else
        {
            // Without full experience the inactive button shows regardless of coins.
            expFullObj.SetActive(false);
            upgradeBtn.SetActive(false);
            upgradeBtnInactive.SetActive(true);
        }

        weaponImage.sprite = weaponData.baseData.weaponSprite;

        long damage = weaponData.Damage;
        atkValueText.text = damage.ToString("N0");

        var royalPercent = InventoryManager.Instance.GetBonusPercent();
        // Multiplies before dividing by 100, so damage 1200 with a 15 percent bonus gives 180.
        var royalPower = damage * royalPercent / 100;

        royalPowerText.text = string.Format("+{0}%", royalPercent);
        // With those numbers the labels read "+15%" and "+180 (15%)".
        royalAtkValueText.text = string.Format("+{0} ({1}%)", royalPower.ToString("N0"), royalPercent);
    }

    /// <summary>
    /// 로얄 파워 설명 팝업 온오프되는 토글 버튼 이벤트
    /// </summary>
    public void RoyalInfoToggle()
    {
        // Flips the royal power popup between shown and hidden.
        if (royalInfoObj.activeSelf)
        {
            royalInfoObj.SetActive(false);
        }
        else
        {
            royalInfoObj.SetActive(true);
        }
    }
}
