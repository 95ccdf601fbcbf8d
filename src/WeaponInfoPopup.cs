using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 무기 정보 팝업
/// </summary>
public class WeaponInfoPopup : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem upgradeParticle; // 강화 파티클 재생

    [SerializeField]
    private Image slotBgImage;          // 슬룯 배경 이미지

    [SerializeField]
    private Image weaponImage;          // 무기 이미지

    [SerializeField]
    private Image expImageTop;          // 경험치 이미지(위)

    [SerializeField]
    private Image skillIcon;            // 스킬 이미지
    [SerializeField]
    private Image upgradeFlashImage;    // 강화 섬광( Action 전환용)

    [SerializeField]
    private Text classText;             // 클래스 텍스트

    [SerializeField]
    private Text nameText;              // 무기 이름

    [SerializeField]
    private Text expText;               // 경험치(보유수/필요수)

    [SerializeField]
    private Text priceText;             // 강화 비용(강화 되는 상황)

    [SerializeField]
    private Text priceText2;            // 강화 비용(강화 안되는 상황)

    [SerializeField]
    private Text weaponLevelText;       // 무기 레벨 텍스트

    [SerializeField]
    private Text weaponAtkText;         // 무기 공격력 텍스트

    [SerializeField]
    private Text weaponNextAtkText;     // 무기 강화 후 공격력 텍스트

    [SerializeField]
    private Text weaponRoyalPowerText;  // 무기 로얄파워 텍스트

    [SerializeField]
    private Text weaponNextRoyalPowerText;  // 무기 강화 후 로얄파워 텍스트

    [SerializeField]
    private CanvasGroup canvasGroup;    // 캔버스 그룹

    [SerializeField]
    private RectTransform upgradeSlotTrans; // 무기 슬룯 우상단의 "강화하기 버튼" Transform

    [HideInInspector]
    public RectTransform rectTransform;     // 자기 자신 Transform

    [SerializeField]
    private RectTransform panelRectTransform;   // 감싸져 있는 Panel Transform

    [SerializeField]
    private RectTransform arrowUpImageTrans;    // 화살표 위 이미지

    [SerializeField]
    private GameObject upgradeButtonObj;    // 클릭되는 버튼 with BG

    [SerializeField]
    private GameObject equipButtonObj;      // 클릭되는 버튼 with BG

    [SerializeField]
    private GameObject upgradeDisableButtonObj; // 클릭 안되는 버튼 with BG

    [SerializeField]
    private GameObject equipDisableButtonObj;   // 클릭 안되는 버튼 with BG

    [SerializeField]
    private Sprite uiBoxCommonSprite;   // 일반 무기 배경

    [SerializeField]
    private Sprite uiBoxEpicSprite;     // 희귀 무기 배경

    [SerializeField]
    private Sprite uiBoxUniqueSprite;   // 유니크(레어) 무기 배경

    [SerializeField]
    private Sprite uiBoxLegendarySprite;    // 전설 무기 배경

    /// <summary>
    /// 선택된 무기 정보 저장
    /// </summary>
    private MyWeaponData selectedWeaponData = null;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();

        canvasGroup = GetComponent<CanvasGroup>();
    }

    private void OnEnable()
    {
        upgradeFlashImage.gameObject.SetActive(false);
        
        canvasGroup.alpha = 0f;
        canvasGroup.DOFade(1f, 0.2f);
        panelRectTransform.localScale = Vector3.one * 0.95f;
        panelRectTransform.DOScale(1f, 0.3f).SetEase(Ease.OutElastic).SetDelay(0.1f);
    }

    /// <summary>
    /// 무기 데이터를 설정하여 지정된 스위치 레이아웃을 통해 표시
    /// </summary>
    public void SetWeapon(MyWeaponData weaponData)
    {
        // Set Data
        selectedWeaponData = weaponData;

        // 기존 경험치와 다음 강화에 필요한 경험치수에 의해서 전체 경험치가 몇 퍼센트 찼는지 표시
        var expRatio = Mathf.Clamp01((float)weaponData.HaveCount / weaponData.NextNeedCount);
        expImageTop.fillAmount = expRatio;

        weaponImage.sprite = weaponData.baseData.weaponSprite;
        nameText.text = LanguageManager.instance.translate(weaponData.baseData.weaponName);
        nameText.font = LanguageManager.instance.getLanguageFont();

        expText.text = string.Format("{0}/{1}", weaponData.HaveCount, weaponData.NextNeedCount);

        priceText.text = weaponData.needCoin.ToString("N0");
        priceText2.text = weaponData.needCoin.ToString("N0");

        weaponAtkText.text = string.Format("{0} {1}", LanguageManager.instance.translate("atk"), weaponData.Damage.ToString("N0"));
        weaponAtkText.font = LanguageManager.instance.getLanguageFont();

        weaponLevelText.text = "Lv." + weaponData.Level;

        weaponRoyalPowerText.text = string.Format("{0} +{1}%", LanguageManager.instance.translate("royalpower"),
            weaponData.BonusPercent.ToString("N0"));
        weaponRoyalPowerText.font = LanguageManager.instance.getLanguageFont();

        var skillData = DataManager.Instance.GetSkillData(selectedWeaponData.baseData.weaponSkill);
        skillIcon.sprite = skillData.skillIcon;

        var classKey = string.Empty;

        switch (selectedWeaponData.baseData.weaponClass)
        {
            case EObjectClass.C:
                slotBgImage.sprite = uiBoxCommonSprite;
                classKey = "common";
                break;
            case EObjectClass.B:
                slotBgImage.sprite = uiBoxEpicSprite;
                classKey = "epic";
                break;
            case EObjectClass.A:
                slotBgImage.sprite = uiBoxUniqueSprite;
                classKey = "unique";
                break;
            case EObjectClass.S:
                slotBgImage.sprite = uiBoxLegendarySprite;
                classKey = "legendary";
                break;
            default:
                break;
        }

        classText.text = LanguageManager.instance.translate(classKey);
        classText.font = LanguageManager.instance.getLanguageFont();

        // 무기가 강화직전일 때
        if (expRatio >= 1f)
        {
            arrowUpImageTrans.gameObject.SetActive(true);

            if (weaponNextAtkText.gameObject.activeSelf == false)
            {
                weaponNextAtkText.gameObject.SetActive(true);
            }
            weaponNextAtkText.text = string.Format("{0} {1}", LanguageManager.instance.translate("atk"), weaponData.NextDamage.ToString("N0"));
            weaponNextAtkText.font = LanguageManager.instance.getLanguageFont();

            if (weaponNextRoyalPowerText.gameObject.activeSelf == false)
            {
                weaponNextRoyalPowerText.gameObject.SetActive(true);
            }
            weaponNextRoyalPowerText.text = string.Format("{0} +{1}%", LanguageManager.instance.translate("royalpower"),
                weaponData.NextBonusPercent.ToString("N0"));
            weaponNextRoyalPowerText.font = LanguageManager.instance.getLanguageFont();

            var temp = weaponAtkText.rectTransform.anchoredPosition3D;
            temp.y = 10;
            weaponAtkText.rectTransform.anchoredPosition3D = temp;

            temp = weaponRoyalPowerText.rectTransform.anchoredPosition3D;
            temp.y = 10;
            weaponRoyalPowerText.rectTransform.anchoredPosition3D = temp;

            temp = weaponNextAtkText.rectTransform.anchoredPosition3D;
            temp.y = -35;
            weaponNextAtkText.rectTransform.anchoredPosition3D = temp;

            temp = weaponNextRoyalPowerText.rectTransform.anchoredPosition3D;
            temp.y = -35;
            weaponNextRoyalPowerText.rectTransform.anchoredPosition3D = temp;
        }

        // 무기가 강화직전이 아닐 때
        else
        {
            // 강화직전이 아니니 이전 데이터 초기화
            var temp = weaponAtkText.rectTransform.anchoredPosition3D;
            temp.y = -15;
            weaponAtkText.rectTransform.anchoredPosition3D = temp;

            temp = weaponRoyalPowerText.rectTransform.anchoredPosition3D;
            temp.y = -15;
            weaponRoyalPowerText.rectTransform.anchoredPosition3D = temp;

            arrowUpImageTrans.gameObject.SetActive(false);
            weaponNextAtkText.gameObject.SetActive(false);
            weaponNextRoyalPowerText.gameObject.SetActive(false);
        }

        // 무기 보유상태일 때
        if (selectedWeaponData.IsHave)
        {
            // 이미 경험치가 가득찼다면 강화 가능, 아니면 강화 비활성화
            if (selectedWeaponData.HaveCount >= selectedWeaponData.NextNeedCount)
            {
                // 만약 강화 비용이 보유 코인 보다 적다면 강화 가능, 아니면 강화 비 활성화
                if (PlayerInfo.Instance.myData.coin >= weaponData.needCoin)
                {
                    upgradeButtonObj.SetActive(true);
                    upgradeDisableButtonObj.SetActive(false);
                }
                else
                {
                    upgradeButtonObj.SetActive(false);
                    upgradeDisableButtonObj.SetActive(true);
                }
            }
            else
            {
                upgradeButtonObj.SetActive(false);
                upgradeDisableButtonObj.SetActive(true);
            }

            // 선택한 무기가 이미 장착중인 무기라면 "적용하기 완료"팝업 비활성화, 아니면 "적용하기" 활성화
            if (selectedWeaponData.baseData.weaponKey == InventoryManager.Instance.myData.selectWeaponKey)
            {
                equipButtonObj.SetActive(false);
                equipDisableButtonObj.SetActive(true);
            }
            else
            {
                equipButtonObj.SetActive(true);
                equipDisableButtonObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 강화 완료 효과 파티클 재생
    /// </summary>
    public void UpgradeSuccessEffect()
    {
        if (gameObject.activeSelf == false)
        {
            return;
        }
      
        upgradeFlashImage.gameObject.SetActive(true);
        upgradeFlashImage.color = Color.white;
        upgradeFlashImage.DOColor(new Color(1, 1, 1, 0f), 0.4f).SetDelay(0.3f).OnComplete(() =>
        {
            upgradeFlashImage.gameObject.SetActive(false);
        });
        upgradeParticle.Play();
        upgradeSlotTrans.localScale = Vector3.one * 1.3f;
        upgradeSlotTrans.DOScale(1f, 0.5f);
    }

    /// <summary>
    /// 무기 정보 팝업 비활성화
    /// </summary>
    public void Close()
    {
        AudioManager.Instance.PlaySFX("ui_popup_close");
    }
}
