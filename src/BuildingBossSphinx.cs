/*
 * Runs the desert boss, which switches between an invincible phase and ground dives as its health
 * crosses thresholds, and pays diamonds before destruction. The first crossing runs the invincible
 * pattern and every later one a dive. isSkilling blocks new patterns while the body is held.
 * isDownSkill marks a dive in progress, and isDropDown marks its falling part, which AfterBounce
 * ends.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class BuildingBossSphinx : Building
{
    private bool isStop = false;

    float prevGravityScale;
    [SerializeField]
    Sprite originalSphinxSprite;
    [SerializeField]
    Sprite goldSphinxSprite;
    [SerializeField]
    Sprite invinsibleSphinxSprite;

    bool isSkilling = false;
    bool isInvincible = false;
    bool isDropDown = false;
    bool isDownSkill = false;

    /// <summary>
    /// Height the boss tweens to before each pattern; targetRatio starts at 0.9 and drops by 0.2
    /// per finished dive.
    /// </summary>
    float targetY = 7;
    float targetRatio = 0.9f;
    float decreaseTargetRatio = 0.2f;

    void Start()
    {

    }

    protected override void BeforeDestroy()
    {
        // Pays 55 to 64 diamonds, because the integer top bound is exclusive.
        int money = Random.Range(55, 65);
        PlayerInfo.Instance.AddDiamond(money, true, 1.6f, 0.6f);
        GameManager.Instance.DiamondEffect(transform.position);
        UIGameManager.Instance.GetDiamond(money);
        UIGameManager.Instance.getItemDirectionManager.GetDiamond();
    }

    protected override void Fixed_Update()
    {
    }

    public override void AfterBounce()
    {
        if (!isDownSkill)
        {
            return;
        }

        // During the dive wind-up, a bounce freezes the body instead of ending the dive.
        if (!isDropDown)
        {
            rigidbody2D.isKinematic = true;
            rigidbody2D.velocity = Vector2.zero;
            return;
        }

        isDropDown = false;
        isSkilling = false;

        float ratio = floorList[0].nowHp / (float)floorList[0].maxHp;
        // Example: health 0.65 moves the threshold from 0.9 to 0.7, then to 0.5.
        if (ratio <= targetRatio)
        {
            targetRatio -= decreaseTargetRatio;
            //한 번에 많은 데미지가 들어오면 값이 더 낮아질 수 있음
            while (ratio <= targetRatio)
            {
                Debug.Log(targetRatio);
                targetRatio -= decreaseTargetRatio;
            }
        }

        transform.DOMoveY(targetY, 0.6f);
        isDownSkill = false;

        // Fades the third sprite out again, undoing the fade-in from the start of the dive.
        floorList[0].spriteRenderer[2].DOColor(new Color(1, 1, 1, 0), 0.3f);
    }

    IEnumerator DeleteGravityVelocity()
    {
        rigidbody2D.velocity = Vector2.zero;
        rigidbody2D.isKinematic = true;
        transform.DOMoveY(targetY, 0.4f);
        yield return null;
    }

    public override void AfterHit()
    {
        if (floorList.Count > 0 && !isSkilling)
        {
            Debug.Log("여기에 또 들어오면 안됨");
            float ratio = floorList[0].nowHp / (float)floorList[0].maxHp;
            if (ratio <= targetRatio)
            {
                PartternStart();
            }
        }
    }

    void PartternStart()
    {
        // isInvincible is set on the first run and never cleared here, so only the first crossing
        // is invincible.
        if (!isInvincible)
            StartCoroutine(PatternInvincibleCoroutine());
        else
            StartCoroutine(PartternCoroutine());
    }

    IEnumerator PartternCoroutine()
    {
        isDownSkill = true;
        isSkilling = true;
        rigidbody2D.isKinematic = true;
        transform.DOMoveY(targetY, 0.6f);
        // The third sprite fades in after 0.8 s; the dive itself starts 1.4 s in, after a short
        // drift down.
        floorList[0].spriteRenderer[2].DOColor(new Color(1, 1, 1, 1), 0.3f).SetDelay(0.8f);

        yield return new WaitForSeconds(1.1f);
        rigidbody2D.velocity = Vector3.up * -0.2f;

        yield return new WaitForSeconds(0.3f);

        isDropDown = true;
        rigidbody2D.isKinematic = false;
        limitVelocity = 50;
        rigidbody2D.velocity = Vector3.up * -50;
    }

    IEnumerator PatternInvincibleCoroutine()
    {
        isInvincible = true;
        isSkilling = true;
        isInvincible = true;

        Debug.Log("스킬 시작함");
        transform.DOMoveY(targetY, 0.6f);
        rigidbody2D.velocity = Vector2.zero;
        rigidbody2D.isKinematic = true;
        // The first sprite fades out and the second fades to half alpha, each after a 0.7 s delay
        // and over 0.8 s.
        floorList[0].spriteRenderer[0].DOColor(new Color(1,1,1,0), 0.8f).SetDelay(0.7f);
        floorList[0].spriteRenderer[1].DOColor(new Color(1, 1, 1, 0.5f), 0.8f).SetDelay(0.7f);

        yield return new WaitForSeconds(2f);
        rigidbody2D.isKinematic = false;
        // Hits are accepted again after 2 s. The threshold is unchanged, so a hit during this
        // phase can start a dive.
        isSkilling = false;

        yield return new WaitForSeconds(7f);
        // After 7 s, waits for any dive's fall to end before rising and restoring the sprites.
        yield return new WaitUntil(() => !isDropDown);
        isSkilling = true;
        transform.DOMoveY(targetY, 0.6f);
        rigidbody2D.isKinematic = true;

        rigidbody2D.velocity = Vector2.zero;
        floorList[0].spriteRenderer[0].DOColor(new Color(1, 1, 1, 1), 0.8f).SetDelay(0.7f);
        floorList[0].spriteRenderer[1].DOColor(new Color(1, 1, 1, 0), 0.8f).SetDelay(0.7f);

        yield return new WaitForSeconds(2f);
        rigidbody2D.isKinematic = false;
        isSkilling = false;

    }
}
