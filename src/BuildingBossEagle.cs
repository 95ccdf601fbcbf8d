/*
 * Runs a flying boss that settles at a fixed height, dives each time its health crosses a
 * threshold, and pays diamonds before destruction. Fixed_Update watches the first floor until it
 * reaches y 8, then stops the fall once and sets isStop. Only after that does AfterHit start the
 * dive coroutine. AfterBounce ends a dive by lowering targetRatio, tweening back up and freezing
 * the body.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class BuildingBossEagle : Building
{
    private bool isStop = false;

    float prevGravityScale;
    Animator eagleAnim;
    [SerializeField]
    GameObject eggSrc;
    [SerializeField]
    Transform spawnPosTrans;

    bool isSkilling = false;
    bool isDropDown = false;

    /// <summary>
    /// Resting height the boss returns to; targetRatio steps down by 0.2 from 0.9 after each dive.
    /// </summary>
    float targetY = 4;
    float targetRatio = 0.9f;
    float decreaseTargetRatio = 0.2f;

    void Start()
    {
        // The Animator lives under the first floor, so floorList must already hold a floor when
        // Start runs.
        eagleAnim = floorList[0].GetComponentInChildren<Animator>();
    }

    protected override void BeforeDestroy()
    {
        // Yields 55 to 64 diamonds, because the integer top bound is exclusive.
        int money = Random.Range(55, 65);
        PlayerInfo.Instance.AddDiamond(money, true, 1.6f, 0.6f);
        GameManager.Instance.DiamondEffect(transform.position);
        UIGameManager.Instance.GetDiamond(money);
        UIGameManager.Instance.getItemDirectionManager.GetDiamond();
    }

    protected override void Fixed_Update()
    {
        if (isStop) return;

        if (floorList.Count > 0)
        {
            if (floorList[0].transform.position.y <= 8)
            {
                StartCoroutine(DeleteGravityVelocity());
                isStop = true;
            }
        }
    }

    public override void AfterBounce()
    {
        // A bounce outside a dive just freezes the body in place.
        if (!isDropDown)
        {
            rigidbody2D.isKinematic = true;
            rigidbody2D.velocity = Vector2.zero;
            return;
        }

        isDropDown = false;
        isSkilling = false;

        float ratio = floorList[0].nowHp / (float)floorList[0].maxHp;
        // Example: health 0.65 after a dive moves the threshold from 0.9 to 0.7, then to 0.5.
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
        rigidbody2D.isKinematic = true;

        rigidbody2D.velocity = Vector2.zero;
        eagleAnim.Play("SkillOver");
    }

    IEnumerator DeleteGravityVelocity()
    {
        rigidbody2D.velocity = Vector2.zero;
        rigidbody2D.isKinematic = true;
        transform.DOMoveY(targetY, 0.4f);
        yield return null;
    }

    void EggSpawn(out Transform eggTrans)
    {
        GameObject egg = Instantiate(eggSrc, spawnPosTrans.position, Quaternion.identity);
        egg.transform.localScale = Vector3.zero;
        Building eggBuilding = egg.GetComponent<Building>();
        eggBuilding.GetComponent<Rigidbody2D>().isKinematic = true;
        eggBuilding.GetComponent<Rigidbody2D>().gravityScale = 2f;
        eggBuilding.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        eggBuilding.AllSetHp(1);
        eggTrans = egg.transform;
    }

    /// <summary>
    /// Holds the boss still and plays the skill clip. Over roughly six seconds it then spawns
    /// twelve one-HP eggs, each released to fall 0.3 s after it starts growing.
    /// </summary>
    IEnumerator PatternSpawnEggCoroutine()
    {
        isSkilling = true;
        rigidbody2D.isKinematic = true;
        eagleAnim.Play("Skill");

        yield return new WaitForSeconds(1.2f);

        for (int i = 0; i < 12; i++)
        {
            EggSpawn(out Transform eggTrans);
            eggTrans.DOScale(1, 0.4f);
            yield return new WaitForSeconds(0.3f);
            eggTrans.GetComponent<Rigidbody2D>().isKinematic = false;
            yield return new WaitForSeconds(0.2f);
        }
        eagleAnim.Play("SkillOver");
        isSkilling = false;
    }
    public override void AfterHit()
    {
        if (!isStop) return;
        // StartCoroutine runs the coroutine up to its first yield at once, so isSkilling is
        // already true before this returns and later hits are ignored.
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
        StartCoroutine(PartternCoroutine());
    }

    IEnumerator PartternCoroutine()
    {
        isSkilling = true;
        rigidbody2D.isKinematic = true;
        // A slight downward drift during the 1.2 s wind-up, then a 50-unit dive with the velocity
        // cap raised to match.
        rigidbody2D.velocity = Vector3.up * -0.2f;

        eagleAnim.Play("Skill");
        yield return new WaitForSeconds(1.2f);

        isDropDown = true;
        rigidbody2D.isKinematic = false;
        limitVelocity = 50;
        rigidbody2D.velocity = Vector3.up * -50;
    }
}
