/*
 * Runs the in-game HUD of a Unity scene as a singleton. Other game scripts push state into it:
 * lives, score, combo, floor HP, wave progress and damage numbers. It relays on-screen button
 * presses to PlayerController. It also plays the scripted sequences: the start drop, game over
 * with its ad-coin bonus, the one-more-chance revive and game clear. Most flows share
 * `characterHp`, `getCoinTotal`, the touch block and the global `Time.timeScale`. Awake resets the
 * UI, then Start runs the intro, which ends in `GameManager.GameStart`; losing the last life leads
 * through `ShowOneMore` or `GameOverUI`, and `GameClear` also ends in `GameOverUI`.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using TMPro;
using UnityEngine.EventSystems;

public class UIGameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the newest instance, so other scripts reach whichever HUD woke last; one per
    /// scene is assumed.
    /// </summary>
    public static UIGameManager Instance;//singleton principies

    /// <summary>
    /// Only TouchBlockOn and TouchBlockOff write this, and they write it even when the overlay
    /// object is unassigned.
    /// </summary>
    public bool isTouchBlock { get; private set; }

    [SerializeField] public Image shieldCooltimeImage;

    [SerializeField] CustomButton shieldCustomButton;

    [SerializeField] GameObject touchblockObj;

    [SerializeField] CustomButton attackSlideCustomButton;
    [SerializeField] public CustomButton jumpSlideCustomButton;
    [SerializeField] public CustomButton shieldSlideCustomButton;

    [SerializeField] Color criticalSkillColor;
    [SerializeField] Sprite criticalSkillSliderSprite;
    [SerializeField] Sprite criticalSkillSprite;

    [SerializeField] Color onePunchSkillColor;
    [SerializeField] Sprite onePunchSkillSliderSprite;
    [SerializeField] Sprite onePunchSkillSprite;

    [SerializeField] Color giganTicSkillColor;
    [SerializeField] Sprite giganTicSkillSliderSprite;
    [SerializeField] Sprite giganTicSkillSprite;

    [SerializeField] Color magicSpellSkillColor;
    [SerializeField] Sprite magicSpellSkillSliderSprite;
    [SerializeField] Sprite magicSpellSkillSprite;

    [SerializeField] Image gameProgressTopImage;
    [SerializeField] Image bloodScreenImage;
    [SerializeField] Image whiteScreenImage;
    [SerializeField] Image blackScreenImage;

    /// <summary>
    /// Found in Awake; its sizeDelta turns fill ratios and viewport points into anchored UI
    /// positions in GameProgressCoroutine and GenerateDamageUI.
    /// </summary>
    Canvas myCanvas;

    [Header("main")]
    [SerializeField] GameObject mainObj;
    [SerializeField] GameObject pausePopupObj;
    [SerializeField] Transform coinUITrans;
    [SerializeField] Transform diamondUITrans;
    [SerializeField] RectTransform leftMoveBtnTrans;
    [SerializeField] RectTransform rightMoveBtnTrans;
    [SerializeField] GameObject getCoinMsgObjSrc;
    [SerializeField] GameObject[] hearts;
    [SerializeField] GameObject[] blanks;
    [SerializeField] Sprite attackOriginalSprite;
    [SerializeField] Sprite skillSprite;
    [SerializeField] GameObject[] bossKillIconObj;
    [SerializeField] Transform floorHpBarTrans;
    [SerializeField] Image floorHpTopImage;
    [SerializeField] Text floorHpText;
    [SerializeField] GameObject floorHpObj;
    [SerializeField] Text scoreText;
    [SerializeField] CanvasGroup stageNameCanvasGroup;
    [SerializeField] RectTransform stageNameTrans;
    [SerializeField] RectTransform gameStartTextTrans;
    [SerializeField] Text waveTextText;
    [SerializeField] Text stageNameText;

    public GetItemDirection getItemDirectionManager;

    [SerializeField] RectTransform bossMessageTrans;
    [SerializeField] RectTransform bossMessageShadowTrans;

    [Header("progressAnimCurve")]
    [SerializeField] AnimationCurve myCurve;
    /// <summary>
    /// Running progress animation, kept so SetGameProgress can stop it before starting another.
    /// </summary>
    Coroutine progress;

    [SerializeField] RectTransform waveArrowRectTransform;
    [SerializeField] Text waveNumText;

    /// <summary>
    /// Coins gathered this run through GetCoin; GameOverUI displays it and bases the ad bonus on
    /// it.
    /// </summary>
    int getCoinTotal = 0;

    /// <summary>
    /// Raised by HitCharacter for 0.15 s after each hit and cleared by SpasticRemove.
    /// </summary>
    public bool hitSpastic;

    [Header("ScoreUI")]
    [SerializeField] GameObject scoreObj;
    [SerializeField] Text endScoreText;
    [SerializeField] Text getCoinTotalText;
    [SerializeField] Text getCoinADSRatioText;
    [SerializeField] Text getCoinADSRatioText2;
    [SerializeField] Text getCoinADSValueText;
    [SerializeField] GameObject getAdsCoinBtnObj;
    [SerializeField] GameObject getAdsCoinBtnObjNoAds;
    [SerializeField] GameObject gotAdsCoinBtnObj;
    [SerializeField] GameObject getCoinDouble;
    [SerializeField] GameObject getCoinNotDouble;

    /// <summary>
    /// Extra coins the ad reward grants, equal to (multiplier − 1) × getCoinTotal, set in
    /// GameOverUI.
    /// </summary>
    int getCoinAdsValue;

    [SerializeField] EventSystem eventSystem;

    [Header("damage Text")]
    [SerializeField] GameObject damageTextSrc;
    [SerializeField] GameObject damageCriticalTextSrc;

    [SerializeField] Transform damagePosTrans;

    /// <summary>
    /// Makes SideMoveOn and SideMoveOff each act only once per toggle.
    /// </summary>
    bool isSideOn = false;
    [SerializeField] CanvasGroup comboCanvas;
    [SerializeField] Text comboText;
    [SerializeField] Transform comboTrans;
    /// <summary>
    /// These three colour arrays are sampled with the same combo ratio in SetCombo.
    /// </summary>
    [SerializeField] Color[] gradientLeftColor;
    [SerializeField] Color[] gradientRightColor;
    [SerializeField] Color[] outlineColor;
    [SerializeField] TextMeshProUGUI comboTextPro;

    /// <summary>
    /// Last combo shown; the pop animation restarts only when the value changes, and a zero clears
    /// it so the next combo animates again.
    /// </summary>
    int prevCombo;

    //option
    [SerializeField] GameObject soundOn;
    [SerializeField] GameObject soundOff;
    [SerializeField] GameObject musicOn;
    [SerializeField] GameObject musicOff;
    [SerializeField] GameObject CreditObj;

    //GameEnd
    [Header("GameClear")]
    [SerializeField] CanvasGroup mainCanvasGroup;
    [SerializeField] CanvasGroup gameclearCanvasGroup;
    [SerializeField] GameObject fireworksParticleObj;
    [SerializeField] RectTransform creditTrans;
    [SerializeField] Sprite clearCharSprite;
    [SerializeField] Image otlImage;
    [SerializeField] Text gameoverText;

    /// <summary>
    /// Lives left, starting at 3; SetHeart indexes blanks with the hearts index, so blanks must be
    /// at least as long as hearts.
    /// </summary>
    private int characterHp = 3;
    /// <summary>
    /// Ad multiplier drawn in GameOverUI: 2, 3 or 4.
    /// </summary>
    private int getCoinRatio = 1;

    //soundoption
    bool soundFirst = true;

    /// <summary>
    /// Last floor HP drawn by FloorHp; −1 means nothing is cached, so the next value always
    /// redraws.
    /// </summary>
    long prevHp = -1;

    /// <summary>
    /// Limits the one-more-chance popup to a single showing per run.
    /// </summary>
    bool isWatchedOnemore = false;
    [SerializeField] GameObject onemorePopup;
    [SerializeField] CanvasGroup onemorePopupCanvasGroup;
    [SerializeField] Image onemoreTimeLimitImage;

    [SerializeField] CanvasGroup noThanksGroup;

    /// <summary>
    /// Time.timeScale is global and survives scene loads, and this class sets it to 0 in SideMoveOn
    /// and the one-more flow, so it is restored to 1 here before anything runs.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        shieldCooltimeImage.gameObject.SetActive(false);
        whiteScreenImage.gameObject.SetActive(false);
        bloodScreenImage.gameObject.SetActive(false);
        myCanvas = GetComponentInChildren<Canvas>();
        Time.timeScale = 1.0f;
        // A zero ratio also calls SlideOff, so the attack slide starts hidden.
        SetSkillFillAmount(0f);

        foreach (var obj in hearts)
        {
            obj.SetActive(true);
        }
        foreach (var obj in blanks)
        {
            obj.SetActive(false);
        }

        blackScreenImage.gameObject.SetActive(false);
        mainObj.SetActive(true);
        scoreObj.SetActive(false);

        //sound
        if (PlayerInfo.Instance.myData.isSoundOn == true)
        {
            SoundOn();
        }
        else
        {
            SoundOff();
        }
        if (PlayerInfo.Instance.myData.isMusicOn == true)
        {
            MusicOn();
            BGMManager.Instance.CrossFadeBGM("horror_01_loop", 1f);
        }
        else
        {
            MusicOff();
        }

        // A stage number of −1 is treated as the tutorial; the block raised here stays up, because
        // GameStartCoroutine lifts it only for other stages.
        if (PlayerInfo.Instance.selectStageNum == -1)
        {
            TouchBlockOn();
            GoogleAnalyticsV3.instance.LogScreen("Tutorial");
        }
        else
        {
            GoogleAnalyticsV3.instance.LogScreen("Game");
        }
    }
    /// <summary>
    /// Floor HP stays hidden until a floor reports, and input is blocked until the intro coroutine
    /// finishes.
    /// </summary>
    void Start()
    {
        FloorSetActive(false);
        SetScore(0);
        StartCoroutine(GameStartCoroutine());
        TouchBlockOn();
    }
    public void KillIconRefresh()
    {
        int level = BuildingManager.Instance.BUILDINGLEVEL;
        int count = level / 10;
    }
    /// <summary>
    /// ReLoadGameScene is handed to FrontUI's loading overlay as its callback instead of loading
    /// the scene directly.
    /// </summary>
    public void GameRestart()
    {
        FrontUI.Instance.LoadingOn(ReLoadGameScene, 0.5f);
    }
    private void ReLoadGameScene()
    {
        SceneManager.LoadScene(2);
    }
    /// <summary>
    /// Yields one frame first, so every other Start in the scene has run before the weapon is read.
    /// Skills without a case keep the inspector sprites on the attack slide.
    /// </summary>
    IEnumerator GameStartCoroutine()
    {
        yield return null;
        var type = PlayerController.Instance.myWeapon.weaponData.baseData.weaponSkill;

        switch (type)
        {
            case ESkill.CRITICAL_BUFF:
                attackSlideCustomButton.SetSlideBarSprite(criticalSkillSliderSprite);
                attackSlideCustomButton.SetSlideSprite(criticalSkillSprite);
                break;
            case ESkill.ONEPUNCHMAN:
                attackSlideCustomButton.SetSlideBarSprite(onePunchSkillSliderSprite);
                attackSlideCustomButton.SetSlideSprite(onePunchSkillSprite);
                break;
            case ESkill.GIGANTIC:
                attackSlideCustomButton.SetSlideBarSprite(giganTicSkillSliderSprite);
                attackSlideCustomButton.SetSlideSprite(giganTicSkillSprite);
                break;
            case ESkill.SPELL_FLAME:
                attackSlideCustomButton.SetSlideBarSprite(magicSpellSkillSliderSprite);
                attackSlideCustomButton.SetSlideSprite(magicSpellSkillSprite);
                break;
        }
        yield return new WaitForFixedUpdate();

        // The camera stays paused through the drop and the stage banner, and is released just
        // before GameManager.GameStart.
        CameraFollow.Instance.isPause = true;

        yield return new WaitForSeconds(0.3f);
        FrontUI.Instance.LoadingOff();
        // Puts the player above the play area, makes its collider solid, caps speed at 30 and
        // throws it downward at 20 with physics active.
        PlayerController.Instance.transform.position = new Vector3(0.0f, 17.0f, 0.0f);
        PlayerController.Instance.character.collider2D.isTrigger = false;
        PlayerController.Instance.character.limitVelocity = 30f;
        PlayerController.Instance.character.InAir();
        PlayerController.Instance.character.rigidbody2D.isKinematic = false;
        PlayerController.Instance.character.rigidbody2D.velocity = Vector3.down * 20f;

        StageMessage();
        yield return new WaitForSeconds(1.3f);

        // In the tutorial the block raised in Awake and Start is left in place.
        if (PlayerInfo.Instance.selectStageNum != -1)
        {
            TouchBlockOff();
        }

        CameraFollow.Instance.isPause = false;

        GameManager.Instance.GameStart();
    }
    /// <summary>
    /// The stage index is BUILDINGLEVEL / 10 with integer division. For example, level 23 gives
    /// index 2, so "BLUE SKY" and the label "WAVE 21" (2 × 10 + 1); levels of 40 and above leave
    /// the name empty.
    /// </summary>
    public void StageMessage()
    {
        stageNameTrans.gameObject.SetActive(true);
        waveTextText.text = string.Format("WAVE {0}", (BuildingManager.Instance.BUILDINGLEVEL / 10 * 10) + 1);
        string stageName = string.Empty;

        switch(BuildingManager.Instance.BUILDINGLEVEL / 10)
        {
            case 0:
                stageName = "GREEN FOREST";
                break;
            case 1:
                stageName = "AQUA MARIN";
                break;
            case 2:
                stageName = "BLUE SKY";
                break;
            case 3:
                stageName = "YELLOW DESERT";
                break;

        }

        stageNameText.text = stageName;

        stageNameTrans.anchoredPosition3D = new Vector3(0f, 300f, 0f);
        gameStartTextTrans.anchoredPosition3D = new Vector3(0f, 300f, 0f);
        // The banner drops from y 300 to −750 over 0.9 s, then its canvas group fades for 0.7 s
        // and the object is deactivated.
        stageNameTrans.DOAnchorPosY(-750f, 0.9f).SetEase(Ease.OutQuad).OnComplete(() =>
        {
            stageNameCanvasGroup.DOFade(0f, 0.7f).OnComplete(() =>
            {
                stageNameCanvasGroup.gameObject.SetActive(false);
            });
        });
    }
    public void GoMainUI()
    {
        FrontUI.Instance.LoadingOn(GoMainAction, 0.5f);
    }
    private void GoMainAction()
    {
        SceneManager.LoadScene("MainUI");
    }
    /// <summary>
    /// The popup follows the state GameManager.GamePause returns: true shows it, false hides it.
    /// </summary>
    public void GamePause()
    {
        if (GameManager.Instance.GamePause())//pause
        {
            pausePopupObj.SetActive(true);

        }
        else//resume
        {
            pausePopupObj.SetActive(false);
        }
    }
    /// <summary>
    /// Resets to fully transparent each call, then fades to opaque in 0.6 s; GameOverUICoroutine
    /// covers the panel swap with this and BlackScreenOff.
    /// </summary>
    public void BlackScreenOn()
    {

        if (!blackScreenImage.gameObject.activeSelf)
        {
            blackScreenImage.gameObject.SetActive(true);
        }
        blackScreenImage.color = new Color(0f, 0f, 0f, 0f);
        blackScreenImage.DOColor(Color.black, 0.6f);

    }
    /// <summary>
    /// Fades from whatever colour the image has to transparent, then deactivates it.
    /// </summary>
    public void BlackScreenOff()
    {
        blackScreenImage.DOColor(new Color(0f, 0f, 0f, 0f), 0.6f).OnComplete(() =>
        {
            blackScreenImage.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// The handlers from here to SkillOn are UI button targets that pass straight through to
    /// PlayerController.
    /// </summary>
    public void Attack()
    {
        PlayerController.Instance.Attack();
    }

    public void Jump()
    {
        PlayerController.Instance.Jump();
    }
    public void JumpReady()
    {
        PlayerController.Instance.JumpReady();
    }

    public void ShieldOn()
    {
        PlayerController.Instance.Shield();
    }
    public void ShieldOff()
    {
        PlayerController.Instance.ShieldOff();
    }
    public void SkillOn()
    {
        PlayerController.Instance.Skill();
    }

    /// <summary>
    /// Blocks the shield button and shows the cooldown image, which ShieldCoolTime drains and then
    /// hides.
    /// </summary>
    public void ShieldCoolTimeOn()
    {
        shieldCustomButton.isButtonBlock = true;
        StopCoroutine(ShieldCoolTime());
        StartCoroutine(ShieldCoolTime());
        shieldCooltimeImage.gameObject.SetActive(true);
    }
    /// <summary>
    /// Polls SHIELDCOOLTIMERATIO at each frame end and shows 1 − ratio, so a ratio of 0.25 fills
    /// 0.75. Once the ratio reaches 1 the image hides and the button unblocks.
    /// </summary>
    IEnumerator ShieldCoolTime()
    {
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        while (true)
        {
            shieldCooltimeImage.fillAmount = 1.0f - PlayerController.Instance.SHIELDCOOLTIMERATIO;
            if (PlayerController.Instance.SHIELDCOOLTIMERATIO >= 1.0f)
                break;
            yield return wait;
        }
        shieldCooltimeImage.gameObject.SetActive(false);
        shieldCustomButton.isButtonBlock = false;
    }

    /// <summary>
    /// The slide gesture is available only at a full ratio of 1 or more; the fill is updated either
    /// way.
    /// </summary>
    public void SetSkillFillAmount(float ratio)
    {
        if (ratio >= 1f)
        {
            attackSlideCustomButton.SlideOn();
        }
        else
        {
            attackSlideCustomButton.SlideOff();
        }
        attackSlideCustomButton.SlideFillAmount(ratio);
    }

    public void SetJumpSkillFillAmount(float ratio)
    {
        jumpSlideCustomButton.SlideFillAmount(ratio);
    }

    public void TouchBlockOn()
    {
        isTouchBlock = true;
        if (touchblockObj != null)
        {
            touchblockObj.SetActive(true);
        }
    }

    public void TouchBlockOff()
    {
        isTouchBlock = false;
        if (touchblockObj != null)
        {
            touchblockObj.SetActive(false);
        }
    }
    /// <summary>
    /// Replaces any running animation, so only one coroutine writes the fill and arrow. The new one
    /// starts from the current fill, so an interrupted move carries on smoothly.
    /// </summary>
    public void SetGameProgress(float ratio)
    {
        ratio = Mathf.Clamp01(ratio);
        if (progress != null)
        {
            StopCoroutine(progress);
        }
        progress = StartCoroutine(GameProgressCoroutine(ratio));
    }
    /// <summary>
    /// Over 0.15 s, elapsed / duration goes through myCurve and lerps the fill from start to
    /// target. For example, start 0.2, target 0.6 and curve output 0.5 give fill 0.4; on a
    /// 1080-wide canvas totalLength is about 986.35, so the arrow sits near x 394.5.
    /// </summary>
    IEnumerator GameProgressCoroutine(float target)
    {
        float totalTime = 0;
        float duration = 0.15f;
        float startFillAmount = gameProgressTopImage.fillAmount;
        float targetFillAmount = target;
        float totalLength = 0.9132851f * ((RectTransform)myCanvas.transform).sizeDelta.x;
        while (true)
        {
            totalTime += Time.deltaTime;
            float ratio = totalTime / duration;

            ratio = myCurve.Evaluate(ratio);
            float fillAmount = Mathf.Lerp(startFillAmount, targetFillAmount, ratio);
            gameProgressTopImage.fillAmount = fillAmount;
            float x = totalLength * fillAmount;
            waveArrowRectTransform.anchoredPosition3D = new Vector3(x, 0, 0);
            // The loop ends only when the curve's output reaches 1, so myCurve must reach 1 for
            // inputs at or beyond 1.
            if (ratio >= 1f)
            {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// The text and its shadow enter from opposite sides, the shadow from −1300 and the text from
    /// +1300, in 0.25 s. Each then squashes in three 0.1 s steps, holds for 0.9 s, exits to the
    /// other side and deactivates, about 1.7 s in all.
    /// </summary>
    public void BossMessage()
    {
        if (bossMessageTrans.gameObject.activeSelf == false)
        {
            bossMessageTrans.gameObject.SetActive(true);
        }
        if (bossMessageShadowTrans.gameObject.activeSelf == false)
        {
            bossMessageShadowTrans.gameObject.SetActive(true);
        }

        bossMessageShadowTrans.anchoredPosition = new Vector3(-1300f, -550f);
        bossMessageShadowTrans.DOAnchorPosX(0f, 0.25f).OnComplete(() =>
        {
            bossMessageShadowTrans.DOScale(new Vector3(0.95f, 1.08f, 1f), 0.1f).OnComplete(() =>
            {
                bossMessageShadowTrans.DOScale(new Vector3(1.03f, 0.95f, 1f), 0.1f).OnComplete(() =>
                {
                    bossMessageShadowTrans.DOScale(new Vector3(1f, 1f, 1f), 0.1f).OnComplete(() =>
                    {
                        bossMessageShadowTrans.DOAnchorPosX(1300f, 0.25f).SetDelay(0.9f).OnComplete(() =>
                        {
                            bossMessageShadowTrans.gameObject.SetActive(false);
                        });
                    });
                });
            });
        });

        bossMessageTrans.anchoredPosition = new Vector3(1300f, -550f);
        bossMessageTrans.DOAnchorPosX(0f, 0.25f).OnComplete(() =>
        {
            bossMessageTrans.DOScale(new Vector3(0.95f, 1.08f, 1f), 0.1f).OnComplete(() =>
            {
                bossMessageTrans.DOScale(new Vector3(1.03f, 0.95f, 1f), 0.1f).OnComplete(() =>
                {
                    bossMessageTrans.DOScale(new Vector3(1f, 1f, 1f), 0.1f).OnComplete(() =>
                    {
                        bossMessageTrans.DOAnchorPosX(-1300f, 0.25f).SetDelay(0.9f).OnComplete(() =>
                        {
                            bossMessageTrans.gameObject.SetActive(false);
                        });
                    });
                });
            });
        });
    }
    public void SetWaveNum(int num)
    {
        waveNumText.text = string.Format("WAVE {0}", num);
    }
    /// <summary>
    /// The run total grows even when no popup prefab is assigned; the popup is spawned under the
    /// coin counter.
    /// </summary>
    public void GetCoin(int coin)
    {
        getCoinTotal += coin;

        if (getCoinMsgObjSrc)
        {
            GameObject coinMsgObj = Instantiate(getCoinMsgObjSrc, coinUITrans);
            CoinText coinText = coinMsgObj.GetComponent<CoinText>();
            coinText.SetCoin(coin);
        }
    }

    /// <summary>
    /// Diamonds are not totalled here; the coin popup prefab is reused under the diamond counter.
    /// </summary>
    public void GetDiamond(int diamond)
    {
        if (getCoinMsgObjSrc)
        {
            GameObject coinMsgObj = Instantiate(getCoinMsgObjSrc, diamondUITrans);
            CoinText coinText = coinMsgObj.GetComponent<CoinText>();
            coinText.SetCoin(diamond);
        }
    }

    /// <summary>
    /// Each call costs one life. At exactly zero, levels that are multiples of 10 (0, 10, 20 and so
    /// on) first offer the one-more popup, and fall back to game over once it has been used.
    /// </summary>
    public void HitCharacter()
    {
        characterHp -= 1;
        AudioManager.Instance.PlaySFX("player_hit");
        SetHeart();
        if (characterHp == 0)
        {
            if(BuildingManager.Instance.BUILDINGLEVEL % 10 == 0)
            {
                if (ShowOneMore() == false)
                {
                    GameOverUI();
                }
            }
            else
            {
                GameOverUI();
            }
        }
        hitSpastic = true;
        // Cancelling the pending reset means repeated hits extend the 0.15 s window instead of
        // ending it early.
        if (IsInvoking("SpasticRemove"))
        {
            CancelInvoke("SpasticRemove");
        }
        Invoke("SpasticRemove", 0.15f);
    }
    void SpasticRemove()
    {
        hitSpastic = false;
    }
    /// <summary>
    /// The isGameOver check makes repeat calls do nothing, which matters because
    /// GameClearCoroutine, the popup timeout and OneMoreNoThanks all call this. The scale reset is
    /// needed because the popup freezes time and GameOverUICoroutine waits in scaled seconds.
    /// </summary>
    public void GameOverUI()
    {
        if (GameManager.Instance.isGameOver)
        {
            return;
        }

        Time.timeScale = 1f;
        GameManager.Instance.isGameOver = true;
        PlayerInfo.Instance.SaveData();
        TouchBlockOn();
        endScoreText.text = scoreText.text;
        getCoinTotalText.text = "+" + getCoinTotal.ToString("N0");

        // Keeps panel buttons from taking input until GameOverUICoroutine turns events back on.
        eventSystem.enabled = false;

        // The draw is a float in 0–100: up to 65 gives x2 (about 65%), up to 90 gives x3 (about
        // 25%), and the rest gives x4. The bonus is the amount beyond the collected coins; for
        // example, 120 coins at x3 gives 3 × 120 − 120 = 240.
        float randomRatio = Random.Range(0f, 100f);

        if (randomRatio <= 65f)
        {
            getCoinRatio = 2;
        }
        else if (randomRatio <= 90f)
        {
            getCoinRatio = 3;
        }
        else
        {
            getCoinRatio = 4;
        }

        getCoinAdsValue = getCoinRatio * getCoinTotal - getCoinTotal;
        getCoinADSRatioText.text = "x" + getCoinRatio;
        getCoinADSRatioText2.text = "x" + getCoinRatio;
        getCoinADSValueText.text = "+" + getCoinAdsValue.ToString("N0");

        StartCoroutine(GameOverUICoroutine());
        if (PlayerInfo.Instance.myData.isRemoveADS == true)//광고 제거 구매시 ADS없음으로 변경
        {
            getAdsCoinBtnObjNoAds.SetActive(true);
            getAdsCoinBtnObj.SetActive(false);
        }
        else
        {
            getAdsCoinBtnObj.SetActive(true);
            getAdsCoinBtnObjNoAds.SetActive(false);
        }
        if(PlayerInfo.Instance.myData.isDoubleCoin == true)//2배 코인 구매 변경
        {
            getCoinDouble.SetActive(true);
            getCoinNotDouble.SetActive(false);
        }
        else
        {
            getCoinDouble.SetActive(false);
            getCoinNotDouble.SetActive(true);
        }

        SocialPlatformManager.Instance.ScoreReport(GameManager.Instance.SCORE);
    }
    /// <summary>
    /// After 0.4 s it fades to black (0.6 s inside the 0.7 s wait) and swaps the HUD for the score
    /// panel under cover. It then fades back and, after 0.6 s, restores input before requesting an
    /// interstitial.
    /// </summary>
    IEnumerator GameOverUICoroutine()
    {
        yield return new WaitForSeconds(0.4f);
        BlackScreenOn();
        yield return new WaitForSeconds(0.7f);
        mainObj.SetActive(false);
        scoreObj.SetActive(true);
        BlackScreenOff();
        yield return new WaitForSeconds(0.6f);
        eventSystem.enabled = true;
        TouchBlockOff();
        mainObj.SetActive(false);
        scoreObj.SetActive(true);
        ADManager.Instance.ShowInterstitialAd();
    }
    /// <summary>
    /// With ad removal owned, the reward is granted at once; otherwise only the rewarded-video
    /// callback grants it.
    /// </summary>
    public void ShowADSGetCoin()
    {
        if (PlayerInfo.Instance.myData.isRemoveADS == true)
        {
            ShowADSuccess();
        }
        else
        {
            ADManager.Instance.ShowRewardedVideo(ShowADSuccess);
        }
    }
    /// <summary>
    /// Hides both claim buttons and shows the claimed one, so the panel offers the bonus only once.
    /// </summary>
    void ShowADSuccess()
    {
        getAdsCoinBtnObj.SetActive(false);
        getAdsCoinBtnObjNoAds.SetActive(false);
        gotAdsCoinBtnObj.SetActive(true);
        PlayerInfo.Instance.AddCoin(getCoinAdsValue, true, 1.6f, 0.6f);
        getItemDirectionManager.GetCoin();
    }
    /// <summary>
    /// The first characterHp slots show hearts and the rest show blanks; for example, 1 life with 3
    /// slots gives heart, blank, blank.
    /// </summary>
    void SetHeart()
    {
        for (int i = 0; i < hearts.Length; i++)
        {
            if (i < characterHp)
            {
                hearts[i].gameObject.SetActive(true);
                blanks[i].gameObject.SetActive(false);
            }
            else
            {
                hearts[i].gameObject.SetActive(false);
                blanks[i].gameObject.SetActive(true);
            }
        }
    }
    public void SetScore(int score)
    {
        scoreText.text = score.ToString("N0");
    }
    /// <summary>
    /// Repeated values are skipped. For example, 250 of 1000 shows "250/1,000" and a 0.25 fill, and
    /// the bar bumps to 1.07 scale and back over 0.2 s. When HP hits 0 the cache resets to −1, so
    /// the next floor's first value always redraws.
    /// </summary>
    public void FloorHp(long hp, long maxHp)
    {
        if (prevHp == hp)
        {
            return;
        }
        floorHpText.text = string.Format("{0}/{1}", hp.ToString("N0"), maxHp.ToString("N0"));
        float ratio = (float)hp / maxHp;
        floorHpTopImage.fillAmount = ratio;
        floorHpBarTrans.localScale = Vector3.one * 1.07f;
        floorHpBarTrans.DOScale(1f, 0.2f);
        prevHp = hp;
        if (hp == 0)
        {
            prevHp = -1;
        }
        else
        {
            prevHp = hp;
        }
    }
    public void FloorSetActive(bool active)
    {
        floorHpObj.SetActive(active);
    }
    public void DamageUI(Vector3 worldPos, long damage)
    {
        GenerateDamageUI(damageTextSrc, worldPos, damage);
    }
    public void CriticalDamageUI(Vector3 worldPos, long damage)
    {
        GenerateDamageUI(damageCriticalTextSrc, worldPos, damage);
    }
    /// <summary>
    /// Adds a random ±0.3 world-unit x offset, then scales the camera viewport point (0–1 on each
    /// axis) by the canvas size. For example, viewport (0.5, 0.25) on a 1080×1920 canvas gives
    /// (540, 480), measured from damagePosTrans's anchor.
    /// </summary>
    void GenerateDamageUI(GameObject src, Vector3 worldPos, long damage)
    {
        GameObject damageTextObj = Instantiate(src, damagePosTrans);
        DamageText damageText = damageTextObj.GetComponent<DamageText>();
        damageText.SetDamage(damage);
        RectTransform rect = damageTextObj.transform as RectTransform;
        Vector2 size = ((RectTransform)myCanvas.transform).sizeDelta;
        worldPos += new Vector3(Random.Range(-0.3f, 0.3f), 0, 0);
        Vector3 vpPos = Camera.main.WorldToViewportPoint(worldPos);
        rect.anchoredPosition3D = new Vector3(size.x * vpPos.x, size.y * vpPos.y, 0);
    }
    /// <summary>
    /// DOKill restarts the flash on rapid hits instead of stacking fades, and SetUpdate(true) runs
    /// it on unscaled time, so it still fades while the game is frozen.
    /// </summary>
    public void HitBloodScreen()
    {
        bloodScreenImage.gameObject.SetActive(true);
        bloodScreenImage.DOKill();
        bloodScreenImage.color = new Color(1, 0, 0, 0.3f);
        bloodScreenImage.DOColor(new Color(1, 0, 0, 0), 0.25f).SetDelay(0.1f).SetUpdate(true).OnComplete(() =>
        {
            bloodScreenImage.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// Same restart-and-unscaled pattern as the blood flash; the white image fades over the given
    /// duration after an optional delay.
    /// </summary>
    public void FlashScreen(float duration, float delay = 0f)
    {
        whiteScreenImage.gameObject.SetActive(true);
        whiteScreenImage.DOKill();
        whiteScreenImage.color = Color.white;
        whiteScreenImage.DOColor(new Color(1, 1, 1, 0), duration).SetUpdate(true).SetDelay(delay).OnComplete(() =>
        {
            whiteScreenImage.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Freezes the game and slides the side buttons in from x ±400 to ±192. Their tweens use
    /// unscaled time, because with a timeScale of 0 scaled tweens would not move.
    /// </summary>
    public void SideMoveOn()
    {
        if (isSideOn == true)
        {
            return;
        }
        isSideOn = true;
        Time.timeScale = 0;
        CanMoveMessage();
        leftMoveBtnTrans.anchoredPosition3D = new Vector3(-400, 540, 0);
        leftMoveBtnTrans.DOAnchorPosX(192, 0.7f).SetUpdate(true).SetEase(Ease.OutQuint);
        rightMoveBtnTrans.anchoredPosition3D = new Vector3(400, 540, 0);
        rightMoveBtnTrans.DOAnchorPosX(-192, 0.7f).SetUpdate(true).SetEase(Ease.OutQuint);
    }
    /// <summary>
    /// Slides the buttons back off-screen and moves the player toward the side opposite its current
    /// anchor.
    /// </summary>
    public void SideMoveOff()
    {
        if (isSideOn == false)
        {
            return;
        }
        isSideOn = false;
        leftMoveBtnTrans.DOAnchorPosX(-400, 0.7f).SetUpdate(true).SetEase(Ease.OutQuint);
        rightMoveBtnTrans.DOAnchorPosX(400, 0.7f).SetUpdate(true).SetEase(Ease.OutQuint);
        if (PlayerController.Instance.myPosAnchor == EFloorAnchor.Left)
        {
            PlayerController.Instance.MoveRight();
        }
        else if (PlayerController.Instance.myPosAnchor == EFloorAnchor.Right)
        {
            PlayerController.Instance.MoveLeft();
        }
    }

    private void CanMoveMessage()
    {

    }

    IEnumerator CanMoveMessageCoroutine()
    {
        yield return new WaitForSecondsRealtime(0.8f);
    }

    /// <summary>
    /// A zero only clears prevCombo; nothing is redrawn.
    /// </summary>
    public void SetCombo(int combo)
    {
        if (combo == 0)
        {
            prevCombo = combo;
            return;
        }
        if (prevCombo != combo)
        {
            comboTextPro.text = string.Format("{0} Combo", combo);
            // Killing the old tweens stops an earlier delayed fade from hiding the new number. The
            // text pops from 0.7 to 1 scale in 0.2 s and fades out over 0.4 s after 0.6 s.
            comboTrans.DOKill();
            comboCanvas.DOKill();
            comboCanvas.alpha = 1f;
            comboTrans.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            comboTrans.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
            comboCanvas.DOFade(0f, 0.4f).SetDelay(0.6f);
            prevCombo = combo;


            // Combos map onto 0–1 across 0–50, so combo 25 samples the colour arrays at 0.5, and
            // anything from 50 up uses 1.
            float ratio = Mathf.InverseLerp(0, 50, combo);
            Color leftColor = myColor.LerpArray(ratio, gradientLeftColor);
            Color rightColor = myColor.LerpArray(ratio, gradientRightColor);
            Color comboOutlineColor = myColor.LerpArray(ratio, outlineColor);
            comboTextPro.colorGradientPreset.bottomLeft = leftColor;
            comboTextPro.colorGradientPreset.bottomRight = rightColor;
            comboTextPro.fontMaterial.SetColor("_OutlineColor", comboOutlineColor);
        }
    }

    /// <summary>
    /// The option toggles persist through PlayerInfo, swap their pair of button objects and switch
    /// the audio; the objects are null-checked so the methods also run without an option panel.
    /// </summary>
    public void SoundOn() //setting sound
    {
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
        if (soundFirst == false)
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
    public void MusicOn() //setting music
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

        // Paused music resumes where it stopped; if there is nothing to resume, the volume is set
        // to 0.1 and the loop crossfades in over 1 s.
        if (BGMManager.Instance.UnPauseBGM())
        {

        }
        else
        {
            BGMManager.Instance.masterVolume = 0.1f;
            BGMManager.Instance.CrossFadeBGM("horror_01_loop", 1f);
        }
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

        BGMManager.Instance.PauseBGM();
    }
    public void SocialLeaderBoard()
    {
        SocialPlatformManager.Instance.ShowLeaderBoard();
        AudioManager.PlayButtonClick();
    } //leaderboard
    public void SocialAchievement()
    {
        SocialPlatformManager.Instance.ShowAchievements();
        AudioManager.PlayButtonClick();
    } //achievement
    public void Credit()
    {
        CreditObj.SetActive(true);
        AudioManager.PlayButtonClick();
    } //credit
    public void CreditOff()
    {
        CreditObj.SetActive(false);
        AudioManager.PlayButtonClick();
    } //credit out

    /// <summary>
    /// Blocks input and scrolls the credits from y −1000 to 1550 over 20 s. It relabels the end
    /// panel "GAME CLEAR" with the clear sprite, which GameOverUI later shows.
    /// </summary>
    public void GameClear()
    {
        BGMManager.Instance.CrossFadeBGM("clear", 0.4f);
        PlayerInfo.Instance.SaveData();
        TouchBlockOn();
        StartCoroutine(GameClearCoroutine());
        creditTrans.anchoredPosition3D = new Vector3(0, -1000f, 0);
        creditTrans.DOAnchorPosY(1550f, 20f).SetEase(Ease.Linear);
        gameoverText.text = "GAME CLEAR";
        otlImage.sprite = clearCharSprite;
        otlImage.SetNativeSize();
        PlayerController.Instance.character.CharacterDance();
    }
    /// <summary>
    /// Fades out the HUD and shows the clear view with fireworks for 23 s, then hides them and
    /// calls GameOverUI for the score and coin panel.
    /// </summary>
    IEnumerator GameClearCoroutine()
    {
        mainCanvasGroup.DOFade(0f, 0.4f).OnComplete(() =>
        {
            mainCanvasGroup.gameObject.SetActive(false);
        });
        gameclearCanvasGroup.gameObject.SetActive(true);
        gameclearCanvasGroup.alpha = 0f;
        gameclearCanvasGroup.DOFade(1f, 0.4f);
        fireworksParticleObj.SetActive(true);
        yield return new WaitForSeconds(23f);
        fireworksParticleObj.SetActive(false);
        gameclearCanvasGroup.DOFade(0f, 0.4f).OnComplete(() =>
        {
            gameclearCanvasGroup.gameObject.SetActive(false);
        });
        GameOverUI();
    }

    /// <summary>
    /// Returns true only on the first call per run. The coroutine is started by name because
    /// StopCoroutine with a string only stops coroutines started by that same string, as
    /// OneMoreNoThanks and OneMoreYes need.
    /// </summary>
    public bool ShowOneMore()
    {
        if (isWatchedOnemore == false)
        {
            StartCoroutine("ShowOnemorePopup");
            isWatchedOnemore = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Time is frozen here, so every wait uses realtime and unscaledDeltaTime. After 0.7 s the
    /// popup fades in; 0.4 s later a 4 s countdown drains the bar (1 − elapsed / 4, so 0.75 at 1
    /// s). "No thanks" appears at 1.5 s, and a timeout leads to GameOverUI.
    /// </summary>
    IEnumerator ShowOnemorePopup()
    {
        TouchBlockOn();
        Time.timeScale = 0f;
        float totalTime = 0f;
        float duration = 4f;
        yield return new WaitForSecondsRealtime(0.7f);
        onemorePopup.SetActive(true);
        onemorePopupCanvasGroup.alpha = 0f;
        onemorePopupCanvasGroup.DOFade(1f, 0.4f).SetUpdate(true);
        noThanksGroup.gameObject.SetActive(false);
        bool isNoThanksShown = false;
        yield return new WaitForSecondsRealtime(0.4f);
        while (true)
        {
            totalTime += Time.unscaledDeltaTime;
            float ratio = Mathf.Clamp01(totalTime / duration);
            onemoreTimeLimitImage.fillAmount = 1f - ratio;
            if (totalTime >= 1.5f && isNoThanksShown == false)
            {
                noThanksGroup.gameObject.SetActive(true);
                noThanksGroup.alpha = 0;
                noThanksGroup.DOFade(1f, 0.4f).SetUpdate(true);
                isNoThanksShown = true;
            }
            if (totalTime >= duration)
            {
                yield return new WaitForSecondsRealtime(0.1f);
                onemorePopup.SetActive(false);
                GameOverUI();
                yield break;
            }
            yield return null;
        }
    }
    public void OneMoreNoThanks()
    {
        StopCoroutine("ShowOnemorePopup");
        onemorePopup.SetActive(false);
        GameOverUI();
    }
    /// <summary>
    /// The countdown stops before the ad plays; the revive continues only through the success
    /// callback.
    /// </summary>
    public void OneMoreYes()
    {
        StopCoroutine("ShowOnemorePopup");

        ADManager.Instance.ShowRewardedVideo(OneMoreAdSuccess);
    }
    void OneMoreAdSuccess()
    {
        onemorePopup.SetActive(false);
        StartCoroutine(OneMoreYesCoroutine());
    }
    /// <summary>
    /// Revives with one life while frozen. The front building is destroyed and dropped from the
    /// list, and a boss is spawned in its place. The code then reads index 0 again, expecting the
    /// new boss there, and hands it the old first floor's nowHp. Play resumes after 1 s of real
    /// time.
    /// </summary>
    IEnumerator OneMoreYesCoroutine()
    {
        Time.timeScale = 0f;
        

        characterHp = 1;
        SetHeart();
        if(BuildingManager.Instance.spawnBuildingList.Count > 0)
        {
            Building building = BuildingManager.Instance.spawnBuildingList[0];
            long remainingHp = building.floorList[0].nowHp;
            Destroy(building.gameObject);
            BuildingManager.Instance.spawnBuildingList.Remove(building);
            BuildingManager.Instance.selectStageInfo.SpawnBoss();
            Building spawnedBuilding = BuildingManager.Instance.spawnBuildingList[0];
            spawnedBuilding.floorList[0].SetHp(remainingHp);
        }
        yield return new WaitForSecondsRealtime(1f);
        Time.timeScale = 1;
        TouchBlockOff();
    }

}
