using DG.Tweening;
using UnityEngine;

/// <summary>
/// 게임 시작시 팝업창
/// </summary>
public class GameStartPopup : MonoBehaviour
{
    [SerializeField]
    private RectTransform gameStartPopupTrans;  // 팝업창 Transform

    [SerializeField]
    private CanvasGroup canvasGroup;        // 캔버스 그룹

    [SerializeField]
    private GameObject[] activeBtnObjs;     // Active 버튼

    [SerializeField]
    private GameObject[] inActiveBtnObjs;   // 비 활성화 버튼

    /// <summary>
    /// 캔버스 그룹 Null체크
    /// </summary>
    private void Awake()
    {
        if (canvasGroup == null)
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }
    }

    /// <summary>
    /// 여러 애니메이션을 사용하여 캔버스 그룹의 알파값 초기화
    /// </summary>
    private void OnEnable()
    {
        Refresh();

        if (canvasGroup)
        {
            canvasGroup.alpha = 0f;
        }
        if (canvasGroup)
        {
            canvasGroup.DOFade(1f, 0.15f);
        }
        if (gameStartPopupTrans)
        {
            gameStartPopupTrans.localScale = Vector3.one * 0.9f;
        }
        if (gameStartPopupTrans)
        {
            gameStartPopupTrans.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
        }
        
        AudioManager.Instance.PlaySFX("ui_card_select");
    }

    /// <summary>
    /// 팝업창 종료 버튼
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        AudioManager.Instance.PlaySFX("ui_popup_close");
    }

    /// <summary>
    /// 게임 시작 버튼 Active/Inactive(스테이지 클리어 유무)
    /// </summary>
    private void Refresh()
    {
        for (int i = 0; i < activeBtnObjs.Length; i++)
        {
            if (PlayerInfo.Instance.IsClearStage(i + 1))
            {
                inActiveBtnObjs[i].SetActive(false);
                activeBtnObjs[i].SetActive(true);
            }
            else
            {
                inActiveBtnObjs[i].SetActive(true);
                activeBtnObjs[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 버튼 이벤트로 스테이지 번호를 임의로 설정
    /// </summary>
    public void SetStage(int num)
    {
        PlayerInfo.Instance.selectStageNum = num;

        UIMainManager.Instance.GoGameScene();       // 게임 씬으로 이동
    }    
}
