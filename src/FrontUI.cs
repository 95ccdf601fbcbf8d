/*
 * Drives persistent full-screen overlays: a fading loading screen, a touch blocker, an in-app
 * purchase spinner and a startup loading screen. Fades use DOTween with SetUpdate(true), so they
 * run on unscaled time and still play while Time.timeScale is zero. In Start it hands its spinner
 * show and hide methods to IapManager as callbacks, so IapManager.Instance must already exist by
 * then.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class FrontUI : MonoBehaviour
{
    public static FrontUI Instance;

    #region Var
    [SerializeField] CanvasGroup gamestartLoadingGroup;
    [SerializeField] CanvasGroup loadingGroup;
    [SerializeField] GameObject touchBlockObj;
    [SerializeField] GameObject inappLoadingObj;

    public bool isGoAdventure;
    #endregion

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        loadingGroup.gameObject.SetActive(false);
        TouchBlockOff();

        IapManager.Instance.loadingBlockOn = Instance.InappLoadingOn;
        IapManager.Instance.loadingBlockOff = Instance.InappLoadingOff;
    }

    #region Loading
    /// <summary>
    /// Fades the loading overlay in over 0.4 s, then waits delay real-time seconds before running
    /// action. For example, a delay of 1 runs action about 1.4 s after the call. Unlike the
    /// overload without arguments, it does not kill a fade already in progress.
    /// </summary>
    public void LoadingOn(System.Action action, float delay)
    {
        loadingGroup.gameObject.SetActive(true);
        loadingGroup.alpha = 0.0f;
        loadingGroup.DOFade(1.0f, 0.4f).SetUpdate(true).OnComplete(() =>
        {
            StartCoroutine(LoadingOnCoroutine(action, delay));
        });
    }

    IEnumerator LoadingOnCoroutine(System.Action action, float delay)
    {
        yield return new WaitForSecondsRealtime(delay);

        action();
    }

    /// <summary>
    /// Kills any running fade first, so a pending fade-out cannot hide the overlay after this
    /// fade-in begins.
    /// </summary>
    public void LoadingOn()
    {
        loadingGroup.gameObject.SetActive(true);
        loadingGroup.DOKill();
        loadingGroup.alpha = 0.0f;
        loadingGroup.DOFade(1.0f, 0.2f).SetUpdate(true);
    }

    /// <summary>
    /// Does nothing when the overlay is already hidden. Otherwise it cancels the running fade so a
    /// fade-in cannot overrule this fade-out, and it deactivates the object only once it is fully
    /// transparent.
    /// </summary>
    public void LoadingOff()
    {
        if (!loadingGroup.gameObject.activeSelf)
        {
            return;
        }

        loadingGroup.DOKill();
        loadingGroup.DOFade(0.0f, 0.4f).SetUpdate(true).OnComplete(()=> {
            loadingGroup.gameObject.SetActive(false);
        });
    }

    private void OnLevelWasLoaded(int level)
    {
        Debug.Log(string.Format("{0}번 Scene Loaded", level));
        if (level == (int)ESceneNum.Main)
        {
        }
        else if (level == (int)ESceneNum.Game)
        {

        }
    }
    #endregion

    #region TouchControl
    public void TouchBlockOn()
    {
        touchBlockObj.SetActive(true);
    }

    public void TouchBlockOff()
    {
        touchBlockObj.SetActive(false);
    }


    public void InappLoadingOn()
    {
        inappLoadingObj.SetActive(true);
    }

    public void InappLoadingOff()
    {
        inappLoadingObj.SetActive(false);
    }

    /// <summary>
    /// The startup overlay is only faded out here, over 0.5 s of unscaled time, and then
    /// deactivated.
    /// </summary>
    public void GameStartLoadingOff()
    {
        gamestartLoadingGroup.DOFade(0.0f, 0.5f).SetUpdate(true).OnComplete(() => {
            gamestartLoadingGroup.gameObject.SetActive(false);
        });
    }

    #endregion
}
