/*
 * Runs the main menu screen: a horizontal carousel of pages (indices 0 to 4, with 2 as the home
 * page) moved by touch swipes or bottom-button taps, plus the staged second tutorial, sound and
 * music toggles, and the animated start that loads the game scene. Start defers layout to
 * StartNextFrame, which spreads the pages out, hides all but the selected one, scales the swipe
 * thresholds to the canvas width and restores tutorial steps from saved player data. The touch
 * methods share clickPos, movePos, moveDistance and selectScrollNum. On release, a swipe either
 * jumps to a neighbour through ScrollMoveIndex and ScrollMoveNum or settles through ScrollReset
 * and ScrollMoveCenter. The dontReset flag lets a ScrollMoveIndex call cancel the next
 * ScrollReset, and touchBlockBool gates all touch reading.
 */
using Facebook.Unity;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EzyInventory;
using Percent;
using DigitalRuby.ThunderAndLightning;
using MaskTransitions;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIMainManager : MonoBehaviour
{
    //EventSystem.current 가 참조되지 않는 이슈가 ㅐ경쇠즁
    public EventSystem eventSystem;
    /// <summary>
    /// Singleton reference assigned in Awake, so the most recently awakened instance wins.
    /// </summary>
    public static UIMainManager Instance;
    //Canvas
    public RectTransform myCanvasRect;

    //Scroll
    [SerializeField] private RectTransform scrollTrans;
    /// <summary>
    /// Page roots under scrollTrans, positioned in StartNextFrame; their index order must match the
    /// down-button arrays and the cases in ScrollMoveIndex.
    /// </summary>
    [SerializeField] private RectTransform[] scrollListTrans;

    //DownMenu
    [SerializeField] private Image downMoveBarImage;
    [SerializeField] private RectTransform downMoveBar;
    [SerializeField] private Color[] downButtonColors;

    //Main
    [SerializeField] private GameStartPopup gameStartPopupObj;
    [SerializeField] private Animator mainCharAnim;
    [SerializeField] private RectTransform logoTrans;
    [SerializeField] private RectTransform gameStartBtnTrans;
    [SerializeField] private RectTransform youtubeBtnTrans;
    [SerializeField] private RectTransform facebookBtnTrans;
    /// <summary>
    /// Paired by index with inactiveDownButtons: loops run to activeDownButtons.Length and index
    /// both arrays with the same i, so the inactive array must be at least as long.
    /// </summary>
    [SerializeField] private GameObject[] activeDownButtons;
    [SerializeField] private GameObject[] inactiveDownButtons;


    [SerializeField] private GameObject settingPopupObj;

    //튜토리얼
    [SerializeField] private GameObject tutorialObjs;
    [SerializeField] private GameObject tutorial2GoShop;
    /// <summary>
    /// Hidden during the go-shop tutorial step and shown again from the gacha step on.
    /// </summary>
    [SerializeField] private GameObject[] tutoDisableShopObj;
    [SerializeField] private GameObject tutorial2GaCha;
    [SerializeField] private GameObject tutorial2GoInven;
    [SerializeField] private GameObject tutorial2Upgrade;

    //상단이름
    [SerializeField] private Text topSceneName;

    public UI_Store ui_store;

    //Function
    float moveDistance = 0f;

    [SerializeField] AnimationCurve scrollAnimCurve;

    /// <summary>
    /// Canvas width, read one frame after Start once the layout exists.
    /// </summary>
    private float sizeX;

    Vector3 clickPos = Vector3.zero;
    Vector3 movePos = Vector3.zero;
    /// <summary>
    /// Both swipe thresholds are tuned for a 1242-unit-wide canvas and rescaled once in
    /// StartNextFrame; at width 621 they become 15 and 30.
    /// </summary>
    float scrollMoveMin = 30f;
    float scrollMoveDist = 60f;

    /// <summary>
    /// A release within this many seconds of the touch start may count as a flick.
    /// </summary>
    float scrollAutoTouchTime = 0.3f;

    public bool fastDragBlock;
    /// <summary>
    /// True while only the selected page is active; the first drag past the threshold activates its
    /// neighbours and clears the flag.
    /// </summary>
    bool isAllDisable = true;
    int selectScrollNum = 2;

    float clickTime = 0f;

    /// <summary>
    /// Set by ScrollMoveIndex so that one following ScrollReset returns without re-centring;
    /// ScrollReset clears it when it skips.
    /// </summary>
    private bool dontReset = false;
    /// <summary>
    /// Target page read by ScrollMoveNum when it starts.
    /// </summary>
    private int goIndex = 0;

    //TouchBlock
    [SerializeField] private GameObject touchBlockObj;
    /// <summary>
    /// While true, TouchDown, TouchDrag and TouchUp return at once.
    /// </summary>
    [SerializeField] public bool touchBlockBool;

    //Center Message
    [SerializeField] private GameObject messageSrc;

    //Sound 
    [SerializeField] private GameObject soundOn;
    [SerializeField] private GameObject soundOff;
    [SerializeField] private GameObject musicOn;
    [SerializeField] private GameObject musicOff;
    /// <summary>
    /// Lets the first SoundOn call, made from Awake, skip the click sound.
    /// </summary>
    bool soundFirst = true;

    /// <summary>
    /// Unity calls a method with this name in the editor when the component is added or reset,
    /// which here wipes all obscured prefs.
    /// </summary>
    public void Reset()
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteAll();
    }

    /// <summary>
    /// Applies the saved sound and music states before the first frame; SoundOn here consumes
    /// soundFirst, so no click is heard at launch.
    /// </summary>
    void Awake()
    {
        Instance = this;
        Time.timeScale = 1f;
        topSceneName.font = LanguageManager.instance.getLanguageFont();
        topSceneName.text = LanguageManager.instance.translate("main");

        // Music volume is fixed at 0.2 here and set again in MusicOn.
        BGMManager.Instance.masterVolume = 0.2f;


        //사운드 온오프
        if (PlayerInfo.Instance.myData.isSoundOn)
        {
            SoundOn();
        }
        else
        {
            SoundOff();
        }

        //음악 온오프
        if (PlayerInfo.Instance.myData.isMusicOn)
        {
            BGMManager.Instance.PlayBGM("promotion_001");
            MusicOn();
        }
        else
        {
            MusicOff();
        }

        GoogleAnalyticsV3.instance.LogScreen("Main");

    }
    /// <summary>
    /// The second tutorial advances GoShop, then Gacha, then GoInventory, then Upgrade; each
    /// Complete method clears its own flag, sets the next one and saves, so a restart resumes at
    /// the same step.
    /// </summary>
    public void TutorialGoShopComplete()
    {
        //튜토 샵 버튼 비활성화
        for (int i = 0; i < tutoDisableShopObj.Length; i++)
        {
            tutoDisableShopObj[i].SetActive(false);
        }

        PlayerInfo.Instance.myData.isShowSecondTutorialsGoShop = false;
        PlayerInfo.Instance.myData.isShowSecondTutorialsGacha = true;
        PlayerInfo.Instance.SaveData();

        tutorial2GoShop.SetActive(false);
        tutorial2GaCha.SetActive(true);
    }
    /// <summary>
    /// The inventory prompt is not shown here; TutorialGoInvenStart activates it separately.
    /// </summary>
    public void TutorialGaChaComplete()
    {
        PlayerInfo.Instance.myData.isShowSecondTutorialsGacha = false;
        PlayerInfo.Instance.myData.isShowSecondTutorialsGoInventory = true;
        PlayerInfo.Instance.SaveData();
        for (int i = 0; i < tutoDisableShopObj.Length; i++)
        {
            tutoDisableShopObj[i].SetActive(true);
        }



        tutorial2GaCha.SetActive(false);

    }
    public void TutorialGoInvenStart()
    {
        tutorial2GoInven.SetActive(true);
    }
    public void TutorialGoInventoryComplete()
    {
        PlayerInfo.Instance.myData.isShowSecondTutorialsGoInventory = false;
        PlayerInfo.Instance.myData.isShowSecondTutorialsUpgrade = true;
        PlayerInfo.Instance.SaveData();
        tutorial2GoInven.SetActive(false);
        tutorial2Upgrade.SetActive(true);
    }

    public void TutorialUpgradeComplete()
    {
        PlayerInfo.Instance.myData.isShowSecondTutorialsUpgrade = false;
        PlayerInfo.Instance.SaveData();

        tutorial2Upgrade.SetActive(false);

    }

    /// <summary>
    /// Waits one frame so myCanvasRect.sizeDelta is laid out before the pages are placed.
    /// </summary>
    IEnumerator StartNextFrame()
    {
        yield return null;

        sizeX = myCanvasRect.sizeDelta.x;

        float width = myCanvasRect.sizeDelta.x * 1.3333f;

        for (int i = 0; i < scrollListTrans.Length; i++)
        {
            // Integer division centres the list: with 5 pages, -5/2 is -2, so the offsets run -2
            // to 2 and page 2 sits at 0; a 1242-wide canvas gives a spacing of about 1656, placing
            // pages at about -3312, -1656, 0, 1656 and 3312.
            int index = -scrollListTrans.Length / 2 + i;
            scrollListTrans[i].anchoredPosition3D = new Vector3(width * index, 0);
        }

        // Hides every page except selectScrollNum, which is still 2 here.
        ScrollUIDisable();

        scrollMoveDist = scrollMoveDist * (sizeX / 1242);
        scrollMoveMin = scrollMoveMin * (sizeX / 1242);


        // tutorialObjs is shown only while isShowTutorials is false.
        if (PlayerInfo.Instance.myData.isShowTutorials)
        {
            tutorialObjs.SetActive(false);
        }
        else
        {
            tutorialObjs.SetActive(true);
        }


        //튜토리얼2
        if (PlayerInfo.Instance.myData.isShowSecondTutorialsGoShop)
        {
            tutorial2GoShop.SetActive(true);

            //튜토 샵 버튼 비활성화
            for (int i = 0; i < tutoDisableShopObj.Length; i++)
            {
                tutoDisableShopObj[i].SetActive(false);
            }
        }
        else
        {
            tutorial2GoShop.SetActive(false);
        }
        if (PlayerInfo.Instance.myData.isShowSecondTutorialsGacha)
        {
            for (int i = 0; i < tutoDisableShopObj.Length; i++)
            {
                tutoDisableShopObj[i].SetActive(true);
            }

            // The gacha step resumes on page 4, the one ScrollMoveIndex titles "shop".
            ScrollMoveIndex(4);
            tutorial2GaCha.SetActive(true);
        }
        else
        {
            tutorial2GaCha.SetActive(false);
        }
        if (PlayerInfo.Instance.myData.isShowSecondTutorialsGoInventory)
        {
            tutorial2GoInven.SetActive(true);
        }
        else
        {
            tutorial2GoInven.SetActive(false);
        }
        // Loading overlays close half a second after setup, and the promotion ad shows half a
        // second later unless ads were removed.
        yield return new WaitForSeconds(0.5f);


        FrontUI.Instance.GameStartLoadingOff();
        FrontUI.Instance.LoadingOff();


        //광고 보여지면 터트림
        yield return new WaitForSeconds(0.5f);
        if (!PlayerInfo.Instance.myData.isRemoveADS)
        {
            Percent.CrossPromotion.showAds();
        }
    }

    void Start()
    {
        StartCoroutine(StartNextFrame());
    }

    void Update()
    {

    }

    private void LateUpdate()
    {

    }

    public void AddWeapon()
    {
        InventoryManager.Instance.AddNewWeapon(EWeapon.SPEAR_01, 2);
        InventoryManager.Instance.AddNewWeapon(EWeapon.AXE_01, 2);
        InventoryManager.Instance.AddNewWeapon(EWeapon.SWORD_01, 3);
        UI_Inventory.Instance.weaponSlotManager.Refresh();
    }

    /// <summary>
    /// The first Moved frame only records movePos and returns, so deltas start from there. Drag
    /// deltas add to moveDistance, but the content moves only once the total passes scrollMoveMin.
    /// With scrollMoveMin 30 and three 12-unit moves, the first two shift nothing and only the
    /// third 12 moves scrollTrans.
    /// </summary>
    void TouchDrag()
    {
        if (touchBlockBool) return;
        if (Input.touchCount < 1) return;

        if (Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            Debug.Log("touch Moved");
            if (movePos == Vector3.zero)
            {
                movePos = ScreenPosToCanvasPos(Input.GetTouch(0).position);
                return;
            }

            Vector3 moveVec = (ScreenPosToCanvasPos(Input.GetTouch(0).position) - movePos);
            moveDistance += moveVec.x;

            movePos = ScreenPosToCanvasPos(Input.GetTouch(0).position);

            if (Mathf.Abs(moveDistance) > scrollMoveMin)
            {
                // Blocks dragging past the first page to the right and past page 4 to the left.
                if (selectScrollNum == 0 && moveDistance > 0)
                {
                    return;
                }
                if (selectScrollNum == 4 && moveDistance < 0)
                {
                    return;
                }
                scrollTrans.anchoredPosition3D = scrollTrans.anchoredPosition3D + new Vector3(moveVec.x, 0, 0);
                // On the first move past the threshold, both neighbours are activated so they show
                // while sliding. The event system is disabled so page buttons ignore the drag, and
                // the overlay is shown without setting touchBlockBool, so dragging continues.
                if (isAllDisable)
                {
                    GameObject obj = null;
                    int prevIndex = Mathf.Clamp(selectScrollNum - 1, 0, scrollListTrans.Length - 1);
                    int nextIndex = Mathf.Clamp(selectScrollNum + 1, 0, scrollListTrans.Length - 1);
                    obj = scrollListTrans[prevIndex].gameObject;
                    obj.SetActive(true);
                    obj = scrollListTrans[nextIndex].gameObject;
                    obj.SetActive(true);
                    isAllDisable = false;
                    eventSystem.enabled = false;
                    OnlyTouchBlockOn();
                }
            }

        }
    }
    /// <summary>
    /// Stopping the snap coroutines by string only works because they are started by string name
    /// elsewhere.
    /// </summary>
    void TouchDown()
    {
        if (touchBlockBool) return;
        if (Input.touchCount < 1) return;
        if (Input.GetTouch(0).phase == TouchPhase.Began)
        {
            clickPos = ScreenPosToCanvasPos(Input.GetTouch(0).position);
            clickTime = Time.time;
            movePos = Vector3.zero;
            moveDistance = 0;
            StopCoroutine("ScrollMoveCenter");
            StopCoroutine("ScrollMoveNum");
            Debug.Log("touch start");
        }
    }

    /// <summary>
    /// A flick needs a release within scrollAutoTouchTime and a drag beyond scrollMoveDist. For
    /// example, 0.2 s with moveDistance +80 and scrollMoveDist 60 targets selectScrollNum - 1;
    /// anything slower or shorter re-centres through ScrollReset.
    /// </summary>
    void TouchUp()
    {
        if (touchBlockBool) return;
        if (Input.touchCount < 1) return;
        if (Input.GetTouch(0).phase == TouchPhase.Ended)
        {

            // The overlay and event system turned off by TouchDrag are restored on every release,
            // flick or not.
            OnlyTouchBlockOff();
            eventSystem.enabled = true;

            float clickTimeGap = Time.time - clickTime;

            if (clickTimeGap < scrollAutoTouchTime)
            {

                if (Mathf.Abs(moveDistance) > scrollMoveDist)
                {
                    GameObject obj = null;
                    int targetIndex = 0;
                    if (moveDistance > 0)
                    {
                        targetIndex = Mathf.Clamp(selectScrollNum - 1, 0, scrollListTrans.Length - 1);
                        obj = scrollListTrans[targetIndex].gameObject;
                    }
                    else
                    {
                        targetIndex = Mathf.Clamp(selectScrollNum + 1, 0, scrollListTrans.Length - 1);
                        obj = scrollListTrans[targetIndex].gameObject;
                    }
                    // ScrollMoveIndex sets dontReset, which is then cleared below because this
                    // branch calls no ScrollReset.
                    ScrollMoveIndex(targetIndex);
                    obj.SetActive(true);
                    clickPos = Vector3.zero;
                    movePos = Vector3.zero;
                    moveDistance = 0f;
                    dontReset = false;
                }
                else
                {
                    ScrollReset();
                }
            }
            else
            {
                ScrollReset();
            }

            clickTime = 0f;
        }
    }

    /// <summary>
    /// Skips once when ScrollMoveIndex has just started a jump, so ScrollMoveCenter does not
    /// replace the running ScrollMoveNum.
    /// </summary>
    void ScrollReset()
    {
        if (dontReset)
        {
            dontReset = false;
            return;
        }
        StopCoroutine("ScrollMoveNum");
        StopCoroutine("ScrollMoveCenter");
        StartCoroutine("ScrollMoveCenter");
        clickPos = Vector3.zero;
        movePos = Vector3.zero;
        moveDistance = 0f;
    }

    /// <summary>
    /// Picks the page whose world position lies closest to the world origin, the carousel's rest
    /// point, makes it selected and slides scrollTrans so that page lands on the origin.
    /// </summary>
    IEnumerator ScrollMoveCenter()
    {
        bool isRightMove = false;
        if (moveDistance < 0)
            isRightMove = true;
        else
            isRightMove = false;

        float dist = Mathf.Infinity;
        RectTransform tempTrans = null;
        // The neighbour in the drag direction gets its x nudged by 2 units (+2 when the drag was
        // rightward, -2 otherwise) before the distance test, which can tip a near tie.
        int index = Mathf.Clamp(selectScrollNum + (isRightMove == true ? 1 : -1), 0, scrollListTrans.Length - 1);
        for (int i = 0; i < scrollListTrans.Length; i++)
        {

            Vector3 trgPos = scrollListTrans[i].position;
            if (index == i)
            {
                if (isRightMove == false)
                    trgPos.x += 2;
                else
                    trgPos.x -= 2;

            }
            // The comparison uses the full position magnitude, so y and z offsets count as well as
            // x.
            float temp = trgPos.magnitude;
            if (temp < dist)
            {
                dist = temp;
                tempTrans = scrollListTrans[i];
                selectScrollNum = i;
            }

        }
        for (int i = 0; i < activeDownButtons.Length; i++)
        {
            if (i == selectScrollNum)
            {
                activeDownButtons[i].SetActive(true);
                inactiveDownButtons[i].SetActive(false);
            }
            else
            {
                activeDownButtons[i].SetActive(false);
                inactiveDownButtons[i].SetActive(true);
            }

        }

        AudioManager.PlayButtonClick();

        float totalTime = 0f;
        float duration = 0.4f;
        // The target is computed once from positions at the start, so pages moved during the slide
        // do not change it.
        Vector3 gap = -tempTrans.position;
        Vector3 targetPos = scrollTrans.position + gap;
        Vector3 startPos = scrollTrans.position;

        // The loop ends only when the curve's value reaches 1, so scrollAnimCurve must reach 1 at
        // or after time 1.
        while (true)
        {
            totalTime += Time.deltaTime;
            float ratio = totalTime / duration;
            ratio = scrollAnimCurve.Evaluate(ratio);
            scrollTrans.position = Vector3.Lerp(startPos, targetPos, ratio);

            if (ratio >= 1f)
            {

                break;
            }

            yield return null;
        }
        ScrollUIDisable();
        dontReset = false;
    }
    /// <summary>
    /// Index 0 and 4 always proceed even if already selected; any other repeat returns early, after
    /// the click sound has played.
    /// </summary>
    public void ScrollMoveIndex(int index)
    {
        AudioManager.PlayButtonClick();
        if (selectScrollNum == index && index != 0 && index != 4)
        {
            return;
        }
        string trStr = string.Empty;
        switch (index)
        {
            case 0:
                trStr = LanguageManager.instance.translate("weapon");
                break;
            case 1:
                trStr = LanguageManager.instance.translate("costume");
                break;
            case 2:
                trStr = LanguageManager.instance.translate("main");
                break;
            case 3:
                trStr = LanguageManager.instance.translate("pet");
                break;
            case 4:
                trStr = LanguageManager.instance.translate("shop");
                break;
        }
        topSceneName.font = LanguageManager.instance.getLanguageFont();
        topSceneName.text = trStr;



        // Page 2 crossfades to the home track and every other page to the second track, matching
        // the choice in MusicOn.
        if (PlayerInfo.Instance.myData.isMusicOn)
        {
            if (index == 2)
                BGMManager.Instance.CrossFadeBGM("promotion_001", 0.8f);
            else
                BGMManager.Instance.CrossFadeBGM("rpg_16_loop", 0.8f);
        }

        goIndex = index;
        selectScrollNum = goIndex;
        for (int i = 0; i < activeDownButtons.Length; i++)
        {
            if (i == index)
            {
                activeDownButtons[i].SetActive(true);
                inactiveDownButtons[i].SetActive(false);
            }
            else
            {
                activeDownButtons[i].SetActive(false);
                inactiveDownButtons[i].SetActive(true);
            }

        }

        // Clears the drag state and sets dontReset so the release that follows a tap does not
        // re-centre over this jump.
        clickPos = Vector3.zero;
        movePos = Vector3.zero;
        moveDistance = 0f;
        StopCoroutine("ScrollMoveCenter");
        StopCoroutine("ScrollMoveNum");
        StartCoroutine("ScrollMoveNum");
        dontReset = true;
        // All pages are activated for the slide; ScrollUIDisable hides the others again when
        // ScrollMoveNum ends.
        foreach (RectTransform trans in scrollListTrans)
        {
            trans.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Moves scrollTrans by minus the target page's world position, so page goIndex finishes on the
    /// world origin.
    /// </summary>
    IEnumerator ScrollMoveNum()
    {
        float totalTime = 0f;
        float duration = 0.4f;
        Vector3 gap = scrollListTrans[goIndex].position;
        Vector3 targetPos = scrollTrans.position - gap;
        Vector3 startPos = scrollTrans.position;

        while (true)
        {
            totalTime += Time.deltaTime;
            float ratio = totalTime / duration;
            ratio = scrollAnimCurve.Evaluate(ratio);
            scrollTrans.position = Vector3.Lerp(startPos, targetPos, ratio);

            if (ratio >= 1f)
            {

                break;
            }

            yield return null;
        }
        ScrollUIDisable();
    }

    void ScrollUIDisable()
    {
        // Leaves only the selected page active and marks the neighbours as needing activation on
        // the next drag.
        isAllDisable = true;
        for (int i = 0; i < scrollListTrans.Length; i++)
        {
            if (selectScrollNum != i)
            {
                scrollListTrans[i].gameObject.SetActive(false);
            }
        }
    }

    void MoveCheck()
    {
        if (clickPos == Vector3.zero) return;
        Vector3 moveVec = movePos - clickPos;

    }

    /// <summary>
    /// Maps a screen point to canvas units through viewport coordinates from Camera.main; on a 1242
    /// by 2208 canvas the screen centre becomes (621, 1104, 0). The origin is the bottom-left
    /// corner, which is fine because only differences are used.
    /// </summary>
    Vector3 ScreenPosToCanvasPos(Vector3 screenPos)
    {
        Vector3 res = Vector3.zero;
        Vector3 refPos = Camera.main.ScreenToViewportPoint(screenPos);
        Vector2 size = myCanvasRect.sizeDelta;
        res = new Vector3(refPos.x * size.x, refPos.y * size.y);

        return res;
    }

    // main
    public void GameStart()
    {
        // Opens the start popup; GoGameScene performs the actual transition.
        gameStartPopupObj.gameObject.SetActive(true);
    }

    /// <summary>
    /// Blocks touch for the whole transition, which is never unblocked here because the scene is
    /// replaced.
    /// </summary>
    public void GoGameScene()
    {
        TouchBlockOn();
        StartCoroutine(GameStartCoroutine());
    }

    IEnumerator GameStartCoroutine()
    {
        TouchBlockOn();
        AudioManager.PlayButtonClick();
        AudioManager.Instance.PlaySFX("ui_menu_move");
        // Logo, start button and link buttons tween off screen while the popup closes.
        logoTrans.DOAnchorPosY(500f, 0.6f).SetEase(Ease.InBack);
        gameStartBtnTrans.DOAnchorPosX(1500f, 0.6f).SetDelay(0.15f);
        youtubeBtnTrans.DOAnchorPosX(-1200, 0.4f);
        facebookBtnTrans.DOAnchorPosX(1200, 0.4f);
        gameStartPopupObj.Close();

        yield return new WaitForSeconds(0.15f);

        AudioManager.Instance.PlaySFX("ui_menu_move");

        yield return new WaitForSeconds(0.35f);
        // After about half a second of tweens the character plays its start animation, and after a
        // second more the loading overlay opens and then loads build index 2.
        mainCharAnim.Play("GameStart");
        yield return new WaitForSeconds(1f);

        // Loading Setting
        FrontUI.Instance.LoadingOn(() => LoadGameScene(), 0.5f);

    }

    void LoadGameScene()
    {
        SceneManager.LoadScene(2);
    }


    /// <summary>
    /// Sets both the scroll gate and the overlay; the Only variants below change just one of the
    /// two.
    /// </summary>
    public void TouchBlockOn()
    {
        touchBlockBool = true;
        if (touchBlockObj)
        {
            touchBlockObj.SetActive(true);
        }
    }
    public void TouchBlockOff()
    {
        // Turning the block off also clears the drag state, so an interrupted drag does not carry
        // its old distance.
        touchBlockBool = false;
        if (touchBlockObj)
            touchBlockObj.SetActive(false);

        clickPos = Vector3.zero;
        movePos = Vector3.zero;
        moveDistance = 0f;
    }
    public void OnlyTouchBlockOn()
    {
        if (touchBlockObj)
        {
            touchBlockObj.SetActive(true);
        }
    }
    public void OnlyTouchBlockOff()
    {

        if (touchBlockObj)
            touchBlockObj.SetActive(false);
    }

    public void OnlyScrollBlockOn()
    {
        touchBlockBool = true;
    }
    public void OnlyScrollBlockOff()
    {
        touchBlockBool = false;
    }
    public void OnlyScrollBlockReset()
    {
        clickPos = Vector3.zero;
        movePos = Vector3.zero;
        moveDistance = 0f;
    }

    public void CenterMessage(string message)
    {
        // messageSrc must carry a Message component; each call creates a new instance under the
        // canvas.
        GameObject go = Instantiate(messageSrc, myCanvasRect);
        Message mes = go.GetComponent<Message>();
        mes.SetText(message);
    }

    // Setting

    public void SoundOn()
    {
        // The on-button is hidden and the off-button shown, so each object displays the action it
        // will perform.
        PlayerInfo.Instance.SoundOn();
        if (soundOn)
        {
            soundOn.SetActive(false);
        }
        if (soundOff)
        {
            soundOff.SetActive(true);
        }
        AudioManager.Instance.SFXStart();

        if (!soundFirst)
        {
            AudioManager.PlayButtonClick();
        }
        else
        {
            soundFirst = false;
        }
    }

    public void SoundOff()
    {
        PlayerInfo.Instance.SoundOff();
        if (soundOn)
        {
            soundOn.SetActive(true);
        }
        if (soundOff)
        {
            soundOff.SetActive(false);
        }
        AudioManager.Instance.SFXStop();
    }

    public void MusicOn()
    {
        PlayerInfo.Instance.MusicOn();
        if (musicOn)
        {
            musicOn.SetActive(false);
        }
        if (musicOff)
        {
            musicOff.SetActive(true);
        }

        // If UnPauseBGM returns false, a track is started to match the current page, page 2
        // getting the home track.
        if (BGMManager.Instance.UnPauseBGM() == true)
        {
        }
        else
        {
            if (selectScrollNum == 2)
            {
                BGMManager.Instance.PlayBGM("promotion_001");
            }
            else
            {
                BGMManager.Instance.PlayBGM("rpg_16_loop");
            }
        }
        BGMManager.Instance.masterVolume = 0.2f;

    }

    public void MusicOff()
    {
        PlayerInfo.Instance.MusicOff();
        if (musicOn)
        {
            musicOn.SetActive(true);
        }
        if (musicOff)
        {
            musicOff.SetActive(false);
        }
        // Music is paused rather than stopped, so MusicOn can try to resume it first.
        BGMManager.Instance.PauseBGM();
    }
    public void SettingOn()
    {
        settingPopupObj.SetActive(true);
    }

    // Info

    public void OpenURLFaceBook()
    {
        Application.OpenURL("https://facebook.com/examplestudio");
    }
    public void OpenURLYoutube()
    {
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
    }
    public void OpenURLMoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }
}
