/*
 * Runs a boss that answers falling health with a bomb pattern and pays diamonds before it is
 * destroyed. AfterHit compares the first floor's health fraction with targetRatio. PartternStart
 * then sets isSkilling and starts the coroutine. The coroutine freezes and briefly lifts the body,
 * drops three bombs, moves targetRatio below the current health and restores physics.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class BuildingBossSubmarine : Building
{
    bool isStop = false;

    float prevGravityScale;
    [SerializeField]
    GameObject poisonBuildSrc;
    [SerializeField]
    Transform spawnPosTrans;

    bool isSkilling = false;

    /// <summary>
    /// Health fraction that triggers the next pattern, lowered in steps of decreaseTargetRatio:
    /// 0.85, then 0.6, then 0.35.
    /// </summary>
    float targetRatio = 0.85f;
    float decreaseTargetRatio = 0.25f;

    /// <summary>
    /// The bomb starts at zero scale with a kinematic, motionless body, so it hangs at the spawn
    /// point until the pattern releases it.
    /// </summary>
    void PatternBomb(out Transform bombTrans)
    {
        GameObject bomb = Instantiate(poisonBuildSrc, spawnPosTrans.position, Quaternion.identity);
        bomb.transform.localScale = Vector3.zero;
        FloorPoison floorPoison = bomb.GetComponent<FloorPoison>();
        floorPoison.GetComponent<Rigidbody2D>().isKinematic = true;
        floorPoison.GetComponent<Rigidbody2D>().gravityScale = 1.5f;
        floorPoison.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        bombTrans = bomb.transform;
    }

    protected override void BeforeDestroy()
    {
        // The integer top bound is exclusive, so this pays 35 to 44 diamonds.
        int money = Random.Range(35, 45);
        PlayerInfo.Instance.AddDiamond(money, true, 1.6f, 0.6f);
        GameManager.Instance.DiamondEffect(transform.position);
        UIGameManager.Instance.GetDiamond(money);
        UIGameManager.Instance.getItemDirectionManager.GetDiamond();
    }

    public override void AfterHit()
    {
        if (floorList.Count > 0 && !isSkilling)
        {
            // The float cast keeps the fraction: 80 of 100 HP gives 0.8, which meets 0.85.
            float ratio = floorList[0].nowHp / (float)floorList[0].maxHp;
            if (ratio <= targetRatio)
            {
                PartternStart();
            }
        }
    }

    void PartternStart()
    {
        isSkilling = true;
        StartCoroutine(PartternCoroutine());
    }

    IEnumerator PartternCoroutine()
    {
        prevGravityScale = rigidbody2D.gravityScale;

        rigidbody2D.gravityScale = 0;

        float start = rigidbody2D.velocity.y;
        float end = 20f;

        float totalTime = 0;
        float duration = 0.2f;
        rigidbody2D.isKinematic = true;


        WaitForFixedUpdate wait = new WaitForFixedUpdate();

        // Eases vertical velocity from its current value to 20 over 0.2 s of fixed steps; the
        // velocity is then zeroed.
        while (true)
        {
            totalTime += Time.fixedDeltaTime;
            float ratio = Mathf.Clamp01(totalTime / duration);

            rigidbody2D.velocity = new Vector2(
                0, Mathf.Lerp(start, end, ratio)
            );
            if (ratio >= 1f)
                break;
            yield return wait;
        }
        rigidbody2D.velocity = Vector3.zero;


        yield return new WaitForSeconds(0.2f);


        for (int i = 0; i < 3; i++)
        {
            PatternBomb(out Transform bombTrans);
            bombTrans.DOScale(1, 0.4f);
            yield return new WaitForSeconds(1.2f);
            // A bomb destroyed during the wait compares equal to null in Unity and is skipped.
            if (bombTrans != null)
            {
                bombTrans.GetComponent<Rigidbody2D>().isKinematic = false;
            }
            yield return new WaitForSeconds(0.8f);
        }

        // Example: health 0.55 against 0.85 lowers the threshold to 0.6, then to 0.35, so the next
        // pattern needs a fresh crossing.
        float hpRatio = (floorList[0].nowHp / (float)floorList[0].maxHp);
        //한 번에 많은 데미지가 들어오면 값이 더 낮아질 수 있음
        if (hpRatio <= targetRatio)
        {
            targetRatio -= decreaseTargetRatio;
            Debug.Log(targetRatio);
            while (hpRatio <= targetRatio)
            {
                Debug.Log(targetRatio);
                targetRatio -= decreaseTargetRatio;
                yield return null;
            }
        }

        isSkilling = false;
        rigidbody2D.isKinematic = false;
        rigidbody2D.gravityScale = prevGravityScale;

    }
}
