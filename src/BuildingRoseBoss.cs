/*
 * A boss building that starts an attack pattern each time its lowest floor's hp ratio falls to a
 * threshold. The pattern turns off gravity, launches the body upward, warns and spawns three vines
 * along the ground, pauses, then lowers the threshold and restores physics. isSkilling blocks a
 * new pattern while one runs. On destruction the boss pays out 25 to 34 diamonds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuildingRoseBoss : Building
{
    private bool isStop = false;

    /// <summary>
    /// Gravity scale saved at pattern start and restored when it ends.
    /// </summary>
    private float prevGravityScale;

    [SerializeField]
    private GameObject vineSrc;

    /// <summary>
    /// Hp ratio at or below which the next pattern starts; each pattern lowers it in steps of
    /// decreaseTargetRatio.
    /// </summary>
    private float targetRatio = 0.85f;

    private float decreaseTargetRatio = 0.25f;

    private bool isSkilling = false;

    /// <summary>
    /// The integer Random.Range excludes 35, so the reward is 25 to 34 diamonds.
    /// </summary>
    protected override void BeforeDestroy()
    {
        int dia = Random.Range(25, 35);
        PlayerInfo.Instance.AddDiamond(dia, true, 1.6f, 0.6f);
        GameManager.Instance.DiamondEffect(this.transform.position);
        UIGameManager.Instance.GetDiamond(dia);
        UIGameManager.Instance.getItemDirectionManager.GetDiamond();
    }

    private void PartternStart()
    {
        isSkilling = true;
        StartCoroutine(PartternCoroutine());
    }

    private IEnumerator PartternCoroutine()
    {
        
        // Zero gravity and a kinematic body keep the launch speed under this coroutine's control.
        prevGravityScale = rigidbody2D.gravityScale;
        rigidbody2D.gravityScale = 0f;
        float start = rigidbody2D.velocity.y;
        float end = 20f;
        float totalTime = 0f;
        float duration = 0.2f;
        rigidbody2D.isKinematic = true;

        WaitForFixedUpdate updateTime = new WaitForFixedUpdate();
        while (true)
        {
            // Ramps the vertical speed linearly from its current value to 20 over 0.2 s, in fixed
            // steps; the last step can overshoot and be extrapolated a little.
            totalTime += 1f * Time.fixedDeltaTime;
            float ratio = totalTime / duration;
            rigidbody2D.velocity = new Vector2(0f, Mathf.Lerp(start, end, ratio));
            if (ratio >= 1f)
            {
                break;
            }
            yield return updateTime;
        }
        SpawnVine();
        yield return new WaitForSeconds(0.2f);
        rigidbody2D.velocity = Vector3.zero;
        yield return new WaitForSeconds(1.5f); 

        // 건물 Hp에 따라 난이도 증가
        var hpRatio = (float)((double)floorList[0].nowHp / (double)floorList[0].maxHp);
        // Lowers the threshold until it is below the current ratio. Example: threshold 0.85 and
        // ratio 0.5 step to 0.6, then to 0.35, so the next pattern starts at 0.35.
        if (hpRatio <= targetRatio)
        {
            targetRatio -= decreaseTargetRatio;
            while (hpRatio <= targetRatio)
            {
                targetRatio -= decreaseTargetRatio;
                yield return null;
            }
        }
        isSkilling = false;
        rigidbody2D.isKinematic = false;
        rigidbody2D.gravityScale = prevGravityScale;
    }

    public override void AfterHit()
    {
        // isSkilling keeps hits taken during a pattern from starting another one.
        if (floorList.Count > 0 && !isSkilling)
        {
            var hpRatio = (float)((double)floorList[0].nowHp / (double)floorList[0].maxHp);
            
            if (hpRatio <= targetRatio)
            {
                PartternStart(); 
            }
        }
    }

    private void SpawnVine()
    {
        // 스퍼변 넝쿨 로직
        StartCoroutine(SpawnFloorVineCoroutine());
    }

    private IEnumerator SpawnFloorVineCoroutine()
    {
        // Warning markers go at x = -2.8, 0 and 2.8 on y = -3, each 0.7 above its spawn point; the
        // vines follow 1.5 s later.
        int rand = Random.Range(0, 3);

        // 넝쿨 예고
        Vector3 warningUpPos = Vector3.up * 0.7f;   // up 방향으로 모자라서 선언함.
        Vector3[] spawnPos = new Vector3[3];
        for (int i = 0; i < 3; ++i)
        {
            spawnPos[i] = new Vector3( -2.8f + 2.8f * i, -3f, 0f );
            GameManager.Instance.WarningGenerate( spawnPos[i] + warningUpPos );
        }

        yield return new WaitForSeconds(1.5f);

        // 넝쿨 생성
        for (int i  = 0; i < 3;++i)
        {
            VineGenerate( spawnPos[ i ] , Quaternion.identity);
        }
    }

    /// <summary>
    /// Places a new vine at pos with the given rotation and scale, and does nothing if no object
    /// was made.
    /// </summary>
    private void VineGenerate(Vector3 pos, Quaternion rot, float scaleX = 1f, float scaleY = 1f, float scaleZ = 1f)
    {
        GameObject obj = null;
        if (GenerateVine(out obj))
        {
            Transform t = obj.transform;

            t.position = pos;
            t.rotation = rot;
            t.localScale = new Vector3(scaleX, scaleY, scaleZ);
        }
    }

    /// <summary>
    /// Reports false if Instantiate produced no object.
    /// </summary>
    private bool GenerateVine(out GameObject obj)
    {
        obj = Instantiate(vineSrc);
        if (obj == null)
        {
            return false;
        }

        return true;
    }
}
