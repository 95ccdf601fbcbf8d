/*
 * Runs in-game presentation and round state: camera shakes, particle bursts and spawned effect
 * prefabs, an animated score counter, a combo count, pausing and the skill activation sequence.
 * Score and combo changes are pushed to UIGameManager as they happen. The skill sequence freezes
 * Time.timeScale, then advances on real-time waits and unscaled tweens, and SkillActionOver
 * restores time and touch input. Each Awake overwrites Instance, so other code reaches the most
 * recently awakened copy.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public int combo { get; private set; }

    public bool IsPaused { get; private set; }
    /// <summary>
    /// SCORE is the value currently shown. It moves toward the private score target while
    /// ScoreCoroutine runs.
    /// </summary>
    public int SCORE { get; private set; }
    public bool IsGameStart { get; private set; }

    [SerializeField] Transform cameraTrans;
    [SerializeField] Transform cameraModelTrans;

    [SerializeField] ParticleSystem coinEffect;
    [SerializeField] ParticleSystem diamondEffect;
    [SerializeField] ParticleSystem floorBrokenEffect;
    [SerializeField] GameObject floorDustParticleObjSrc;
    [SerializeField] GameObject floorDustLeftParticleObjSrc;
    [SerializeField] GameObject floorDustRightParticleObjSrc;
    [SerializeField] GameObject hitSrc;
    [SerializeField] GameObject skillActiveSrc;
    [SerializeField] GameObject skillActiveDustSrc;     //ClashParticle
    [SerializeField] GameObject skillActiveRedSrc;
    [SerializeField] GameObject skillActiveRedDustSrc;

    public bool isGameOver = false;
    int score;
    [SerializeField] GameObject shieldBounceEffectSrc;
    [SerializeField] GameObject warningObj;
    [SerializeField] GameObject whiteBGObj;
    [SerializeField] GameObject blackBGObj;

    /// <summary>
    /// Extra real-time seconds that the skill sequence holds after its callback before handing
    /// control back.
    /// </summary>
    public float SkillOverWaitTime;

    System.Action skillBgOffAction;

    Coroutine skillCoroutine;

    public ParticleSystem tempRedGlowParticle;

    private void Awake()
    {
        Instance = this;

        IsGameStart = false;
        IsPaused = false;
    }

    public void ShakeRotateCamera(float shakePower = 2.5f, float duration = 0.4f)
    {
        //회전으로만 수정
        if (cameraTrans)
        {
            // Killing running shakes and resetting the rotation first keeps repeated calls from
            // stacking offsets. SetUpdate(true) lets the shake run while the game is frozen for a
            // skill.
            cameraTrans.DOKill();
            cameraTrans.rotation = Quaternion.identity;
            cameraTrans.DOShakeRotation(duration, shakePower, 100, 90, true).SetUpdate(true).OnComplete(() =>
            {
                cameraTrans.rotation = Quaternion.identity;
            });
        }
    }

    public void ShakePositionCamera(float shakePower = 0.5f, float duration = 0.3f)
    {
        if (cameraModelTrans)
        {
            cameraModelTrans.DOKill();
            cameraModelTrans.localPosition = Vector3.zero;
            cameraModelTrans.localRotation = Quaternion.identity;
            cameraModelTrans.DOShakePosition(duration, shakePower, 100, 360, false, true).SetUpdate(true).OnComplete(() =>
            {
                cameraModelTrans.localPosition = Vector3.zero;
            });
        }
    }

    public void BrokenEffect(ParticleSystem particle, Vector3 pos, int emitCount = 14)
    {
        if (particle == null)
        {
            return;
        }

        // A shared particle system is moved and made to emit a burst, so no object is created per
        // call.
        particle.transform.position = pos;
        particle.Emit(emitCount);
    }

    public void CoinEffect(Vector3 pos)
    {
        if (coinEffect == null)
            return;

        coinEffect.transform.position = pos;
        coinEffect.Emit(7);
    }

    public void DiamondEffect(Vector3 pos)
    {
        if (diamondEffect == null)
            return;

        diamondEffect.transform.position = pos;
        diamondEffect.Emit(14);
    }

    public void DustGroundParticle(Vector3 pos)
    {
        Instantiate(floorDustLeftParticleObjSrc, pos, Quaternion.identity);
        Instantiate(floorDustRightParticleObjSrc, pos, Quaternion.identity);
    }

    #region Game
    public void GameStart()
    {
        IsGameStart = true;
        BuildingManager.Instance.SpawnStart();
    }
    #endregion

    /// <summary>
    /// Adds to the target and restarts the counter animation. The string form of StopCoroutine
    /// matches only because the coroutine is also started by name. The restart begins from whatever
    /// SCORE shows: if 100 is shown and the target rises to 150, the counter climbs from 100 to 150
    /// over 0.25 s.
    /// </summary>
    public void AddScore(int addScore)
    {
        score += addScore;
        StopCoroutine("ScoreCoroutine");
        StartCoroutine("ScoreCoroutine");
    }

    IEnumerator ScoreCoroutine()
    {
        float totalTime = 0.0f;
        float duration = 0.25f;
        int start = SCORE;
        int end = score;

        while (true)
        {
            // Uses scaled deltaTime, so the counter stalls while Time.timeScale is 0. Mathf.Lerp
            // clamps ratio to 1, so the last pass sets SCORE exactly to end; halfway from 100 to
            // 150 it shows 125.
            totalTime += Time.deltaTime;
            float ratio = totalTime / duration;
            SCORE = (int)Mathf.Lerp(start, end, ratio);
            UIGameManager.Instance.SetScore(SCORE);

            if (ratio >= 1.0f)
            {
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Toggles pause and returns the new state, where true means time is now frozen.
    /// </summary>
    public bool GamePause()
    {
        IsPaused = !IsPaused;
        if (IsPaused)
        {
            Time.timeScale = 0.0f;
        }
        else
        {
            Time.timeScale = 1.0f;
        }

        return IsPaused;
    }

    public void ShieldEffect(Vector3 pos)
    {
        // Takes x and z from the player and only the height from pos, so the bounce appears at the
        // player's position.
        var effectPos = PlayerController.Instance.transform.position;
        effectPos.y = pos.y;

        if (shieldBounceEffectSrc)
        {
            GameObject obj = Instantiate(shieldBounceEffectSrc, effectPos, Quaternion.identity);
        }
    }

    public void WarningGenerate(Vector3 pos)
    {
        GameObject obj = Instantiate(warningObj, pos, Quaternion.identity);
    }

    public void HitParticle(Vector3 pos, Quaternion rot)
    {
        if (hitSrc)
        {
            GameObject obj = Instantiate(hitSrc, pos, rot);
            if (obj)
            {
                obj.transform.localScale = Vector3.one;
            }
        }
    }

    public void SkillAction(System.Action skillOffAction, bool isSameTime = false)
    {
        UIGameManager.Instance.TouchBlockOn();
        AudioManager.Instance.PlaySFX("player_skill_active3");
        Time.timeScale = 0.0f;

        // StartCoroutine runs the coroutine up to its first 0.1 s wait before returning, and the
        // callback is read only after that wait. Storing the callback on the next line is
        // therefore still in time.
        skillCoroutine = StartCoroutine(SkillActionBGCoroutine(isSameTime));

        skillBgOffAction = skillOffAction;
    }

    public void RedActiveEffect()
    {
        Vector3 pos = Camera.main.transform.position;
        // z is zeroed so the effect sits on the play plane instead of at the camera's depth.
        pos.z = 0.0f;
        GameObject dustObj = Instantiate(skillActiveRedDustSrc, pos, Quaternion.identity);

        GameObject redobj = Instantiate(skillActiveRedSrc, 
            PlayerController.Instance.transform.position + (Vector3.up * 0.7f), 
            Quaternion.identity);
    }

    public void BlueActiveEffect()
    {
        Vector3 pos = Camera.main.transform.position;
        pos.z = 0.0f;
        GameObject dustObj = Instantiate(skillActiveDustSrc, pos, Quaternion.identity);

        GameObject blueobj = Instantiate(skillActiveSrc, 
            PlayerController.Instance.transform.position + (Vector3.up * 0.7f), 
            Quaternion.identity);
    }

    /// <summary>
    /// Every step runs on real time: a 0.1 s white flash, then an opaque black backdrop, then the
    /// callback right away if isSameTime. After a 0.5 s hold the callback runs instead if
    /// isSameTime is false, then SkillOverWaitTime passes, then SkillActionOver is called. With
    /// SkillOverWaitTime set to 1 the freeze lasts about 1.6 s.
    /// </summary>
    IEnumerator SkillActionBGCoroutine(bool isSameTime)
    {
        if (whiteBGObj)
        {
            whiteBGObj.SetActive(true);
        }

        yield return new WaitForSecondsRealtime(0.1f);
        if (whiteBGObj)
        {
            whiteBGObj.SetActive(false);
        }

        if (blackBGObj)
        {
            blackBGObj.GetComponent<SpriteRenderer>().color = Color.black;
        }

        if (blackBGObj)
        {
            blackBGObj.SetActive(true);
        }

        if (isSameTime)
        {
            skillBgOffAction?.Invoke();
        }

        yield return new WaitForSecondsRealtime(0.5f);

        if (isSameTime == false)
        {
            skillBgOffAction?.Invoke();
        }

        yield return new WaitForSecondsRealtime(SkillOverWaitTime);

        SkillActionOver();
    }

    /// <summary>
    /// Dims the backdrop to 80% black but leaves it active; BlackBGOff later fades it out and hides
    /// it. Also restores normal time scale and touch input.
    /// </summary>
    public void SkillActionOver()
    {
        UIGameManager.Instance.TouchBlockOff();

        if (blackBGObj)
        {
            blackBGObj.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0.8f);
        }

        if (blackBGObj)
        {
            blackBGObj.GetComponent<SpriteRenderer>().DOColor(new Color(0, 0, 0, 0.8f), 0.2f);
        }

        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Only stops the sequence. It does not restore Time.timeScale or the touch block set by
    /// SkillAction, and the stored callback may not have run yet.
    /// </summary>
    public void SkillCancel()
    {
        if(skillCoroutine != null)
        {
            StopCoroutine(skillCoroutine);
        }
    }

    public void BlackBGOff()
    {
        if (blackBGObj)
        {
            blackBGObj.GetComponent<SpriteRenderer>().DOColor(new Color(0, 0, 0, 0), 0.2f).OnComplete(()=> {
                blackBGObj.SetActive(false);
            });
        }
    }

    public void PlayTempParticle(Vector3 pos)
    {
        tempRedGlowParticle.transform.position = pos;
        tempRedGlowParticle.Emit(30);
    }

    public void AddCombo()
    {
        // Each change is pushed to the UI at once, so the displayed combo always matches this
        // count.
        combo++;
        UIGameManager.Instance.SetCombo(combo);
    }

    public void ResetCombo()
    {
        combo = 0;
        UIGameManager.Instance.SetCombo(combo);
    }
}
