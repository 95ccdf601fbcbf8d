using DG.Tweening;
using UnityEngine;

public class SettingPopup : MonoBehaviour
{
    [SerializeField]
    private RectTransform panelRectTransform;   // 감싸져 있는 Panel의 Transform

    [SerializeField]
    private CanvasGroup canvasGroup;            // 캔버스 그룹

    [SerializeField]
    private GameObject creditObj;               // 크레딧 Obj

    /// <summary>
    /// 여러 애니메이션을 사용하여 캔버스 그룹의 알파값 초기화
    /// </summary>
    private void OnEnable()
    {
        canvasGroup.alpha = 0f;
        canvasGroup.DOFade(1f, 0.2f);
        panelRectTransform.localScale = Vector3.one * 0.9f;
        panelRectTransform.DOScale(1f, 0.3f).SetEase(Ease.OutElastic).SetDelay(0.1f);

        AudioManager.Instance.PlaySFX("ui_card_select");
        
        UIMainManager.Instance.OnlyScrollBlockOn();
    }

    /// <summary>
    /// 설정 팝업창 종료
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        AudioManager.Instance.PlaySFX("ui_popup_close");

        UIMainManager.Instance.OnlyScrollBlockOff();
    }

    /// <summary>
    /// 순위 보드 버튼 클릭 이벤트
    /// </summary>
    public void LeaderBoard()
    {
        AudioManager.PlayButtonClick();
        SocialPlatformManager.Instance.ShowLeaderBoard();
    }

    /// <summary>
    /// 업적 버튼 클릭 이벤트
    /// </summary>
    public void Achievement()
    {
        AudioManager.PlayButtonClick();
        SocialPlatformManager.Instance.ShowAchievements();
    }

    /// <summary>
    /// 크레딧 활성화 버튼 이벤트
    /// </summary>
    public void Credit()
    {
        AudioManager.PlayButtonClick();

        creditObj.SetActive(true);
    }

    /// <summary>
    /// 크레딧 비활성화 버튼 이벤트
    /// </summary>
    public void CreditOff()
    {
        AudioManager.PlayButtonClick();

        creditObj.SetActive(false);
    }
}
