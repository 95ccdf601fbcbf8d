/*
 * Drives the player from keyboard input and public calls: attack, jump, shield, lane moves and a
 * slash skill, each checked against game over and the touch block before the Character component
 * is called. An attack casts a ray straight up on the Floor layer and sends randomized,
 * mode-scaled damage to each Floor it crosses, which also raises the weapon's skill gauge and the
 * combo. Raising the shield starts a physics-step raycast coroutine that drops the shield on the
 * first floor contact, and ShieldOff starts a 1.3-second cooldown that refuses new shields. Lane
 * moves tween x between three positions with a cyan ghost trail, and coroutines drive _FlashAmount
 * on the sprites' shared materials for flash and blink effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; SkillSlash and ThunderParticle reach the player through it.
    /// </summary>
    public static PlayerController Instance;

    [HideInInspector]
    public Transform transform;

    [HideInInspector]
    public WeaponBase myWeapon;

    ShieldBase myShield;

    // 실드 쿨타임.
    float shieldCoolTime = 1.3f, shieldCoolTotaltime;
    /// <summary>
    /// True while ShieldCoolTime runs; Shield() returns early while it is set.
    /// </summary>
    bool isShieldBlock;
    [HideInInspector]
    public bool isShielding;

    /// <summary>
    /// Floor layer mask shared by the attack and shield raycasts.
    /// </summary>
    int floorLayerMask;

    /// <summary>
    /// Lane index from 0 to 2, cast to EFloorAnchor and turned into an x target by PositionMove; it
    /// starts at 1, paired with Mid.
    /// </summary>
    int positionIndex = 1;


    public Character character { get; private set; }

    [SerializeField]
    Material[] ghostMaterials;

    /// <summary>
    /// One GhostSprites per sprite renderer, added in Start and switched together by GhostOn and
    /// GhostOff.
    /// </summary>
    List<GhostSprites> ghostSpritesList = new List<GhostSprites>();


    // 스킬은 제한 개수가 존재함.
    public int jumpGauge;
    /// <summary>
    /// Divisor for the slide button fill in SlideJumpSkill, e.g. a gauge of 0 out of 3 gives 0.
    /// </summary>
    public int jumpMaxGauge = 3;

    public int shieldGauge;
    public int shieldMaxGauge = 4;

    // 공격할 수 있는 최대 범위.
    public float attackRange = 4.8f;

    /// <summary>
    /// Shield() resets the elapsed time to 0 and ShieldCoolTime adds frame time to it, so 0.65 s
    /// gives 0.5, and the value is at least 1 once the block lifts.
    /// </summary>
    public float SHIELDCOOLTIMERATIO
    {
        get { return shieldCoolTotaltime / shieldCoolTime; }
    }

    public EFloorAnchor myPosAnchor { get; private set; }

    /// <summary>
    /// Read from the weapon on every access; AttackFloorRayCast and SkillCoroutine scale it.
    /// </summary>
    public long MyDamage
    {
        get { return myWeapon.MyDamage; }
    }

    [SerializeField]
    public bool isInvincible { get; private set; }

    [SerializeField]
    public bool isAutoAttackSkillMode { get; private set; }


    void Awake()
    {
        Instance = this;

        transform = GetComponent<Transform>();
        floorLayerMask = LayerMask.GetMask("Floor");
        positionIndex = 1;
        myPosAnchor = EFloorAnchor.Mid;
        isInvincible = false;
        isAutoAttackSkillMode = false;
        modelTrans = transform.Find("Model");
    }

    /// <summary>
    /// The flash value lives on shared materials, so it is set back to 0 here as well as in Start.
    /// </summary>
    private void OnDestroy()
    {
        SetCharacterWhite(0);
    }

    /// <summary>
    /// Components are fetched here rather than in Awake; spriteRenderers must be filled before
    /// SetCharacterWhite loops over it.
    /// </summary>
    void Start()
    {
        character = GetComponent<Character>();
        myWeapon = GetComponentInChildren<WeaponBase>();
        myShield = GetComponentInChildren<ShieldBase>();
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();

        SetCharacterWhite(0);

        foreach (var spriteRenderer in spriteRenderers)
        {
            // Each renderer gets its own trail: off at first, cyan, 16 long, spacing 2, with every
            // ghost material added.
            GhostSprites ghost = spriteRenderer.gameObject.AddComponent<GhostSprites>();
            ghost.color = Color.cyan;
            ghost.isEnable = false;
            ghost.trailSize = 16;
            ghost.spacing = 2;
            foreach (var mat in ghostMaterials)
                ghost.AddToMaterialList(mat);
            ghostSpritesList.Add(ghost);
        }
    }

    public void GhostOn()
    {
        foreach (var ghost in ghostSpritesList)
            ghost.isEnable = true;
    }

    public void GhostOff()
    {
        // Critical mode keeps the trail on; both PositionMove's tween end and SkillSlash's delayed
        // call pass through this check.
        if (myWeapon.isCriticalMode) return;

        foreach (var ghost in ghostSpritesList)
            ghost.isEnable = false;
    }


    // 공격
    // rigidbody 가지고 있는 오브젝트 제외 모두 Trigger.
    public void Attack()
    {
        // Input is ignored after game over, while hitSpastic blocks touches, or while auto-attack
        // mode runs with the shield up.
        if (GameManager.Instance.isGameOver) return;
        if (UIGameManager.Instance.hitSpastic) return; // 터치 차단.
        if (isAutoAttackSkillMode && isShielding) return;

        // Damage lands through the raycast first; then the Character attacks, the on-building flag
        // clears, and any active shield is dropped, which starts its cooldown.
        AttackFloorRayCast();
        character.Attack();

        Instance.character.isBuildingOnGround = false;

        if (character.isShield)
            ShieldOff();
    }

    /// <summary>
    /// Casts from 0.5 below the player up for attackRange times rangeRatio, 4.8 by default, and
    /// damages every Floor collider crossed; damageRatio scales the final value.
    /// </summary>
    public void AttackFloorRayCast(double damageRatio = 1, float rangeRatio = 1)
    {
        // dist는 사정거리 공격범위. 활성화된 발판 체크.
        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position + new Vector3(0, -0.5f, 0), Vector2.up, attackRange * rangeRatio, floorLayerMask);

        // 치명타 모드일때 발판 몇개 없어도 스크린 흔들기 카메라 flash
        if (hits.Length > 0 && myWeapon != null && myWeapon.isCriticalMode)
        {
            // Shake and flash run once per call, not per floor, when at least one floor is hit in
            // critical mode.
            GameManager.Instance.ShakePositionCamera(0.3f, 0.4f);
            UIGameManager.Instance.FlashScreen(0.25f, 0);
        }

        foreach (var hit in hits)
        {
            Floor floor = hit.collider.gameObject.GetComponentInParent<Floor>();
            if (floor != null)
            {
                // Each floor gets its own roll. With MyDamage 100 and a roll of 0.1: 110, times 3
                // in critical mode is 330, plus half in dragon mode is 495, and a damageRatio of 3
                // gives 1485; the long casts drop fractions.
                long dmg = MyDamage;
                dmg += (long)((double)Random.Range(-0.2f, 0.2f) * MyDamage);

                if (myWeapon.isCriticalMode) dmg *= 3;
                if (myWeapon.IsDragonMode) dmg += dmg / 2;

                dmg = (long)(dmg * damageRatio);

                FloorAttack(floor, dmg);
            }
            else
            {
                Debug.LogError("floor is null");
                continue;
            }
        }
    }

    /// <summary>
    /// Shared by the raycast attack and SkillSlash. Velocity runs only when Hit returns true, but
    /// the skill gauge and combo rise on every call.
    /// </summary>
    public void FloorAttack(Floor floor, long damage)
    {
        if (floor.Hit(damage, myWeapon.isCriticalMode || myWeapon.IsDragonMode))
            character.Velocity();

        myWeapon.SkillGaugeUp();
        GameManager.Instance.AddCombo();

        // 번개 파직 파직
        if (myWeapon.isCriticalMode)
        {
            GameObject hitSrc = null;
            // Spawns one of each hit particle at a random offset (x -3.5 to 3.5, y 0 to 3) from
            // the floor with a random z rotation, playing the lightning sound each time.
            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                    hitSrc = hitParticle01Src;
                else if (i == 1)
                    hitSrc = hitParticle02Src;
                else if (i == 2)
                    hitSrc = hitParticle03Src;

                float hitx = Random.Range(-3.5f, 3.5f);
                float hity = Random.Range(0f, 3f);
                Vector3 hitRandomPos = new Vector3(hitx, hity, 0);
                Instantiate(hitSrc, floor.transform.position + hitRandomPos, Quaternion.Euler(0, 0, Random.Range(0f, 360f)));

                AudioManager.Instance.PlaySFX("player_lightning");
            }
        }
    }


    // 점프
    public void Jump()
    {
        // The jump is split in two: JumpReady on key down and Jump on key up, both under the same
        // guards as Attack.
        if (GameManager.Instance.isGameOver) return;
        if (UIGameManager.Instance.hitSpastic) return;

        character.Jump();
    }

    public void JumpReady()
    {
        if (GameManager.Instance.isGameOver) return;
        if (UIGameManager.Instance.hitSpastic) return;

        character.JumpReady();
    }

    // 쉴드
    public void Shield()
    {
        if (GameManager.Instance.isGameOver) return;
        if (UIGameManager.Instance.hitSpastic) return;
        // Refused while the cooldown from the last ShieldOff is running.
        if (isShieldBlock) return;

        character.ShieldOn();

        // Restarted by name so only one check runs; StopCoroutine with a string only stops
        // coroutines started with a string, as these are.
        StopCoroutine("ShieldCheck");
        StartCoroutine("ShieldCheck");

        shieldCoolTotaltime = 0;
    }

    public void ShieldOff()
    {
        // Returns when no shield is up, so the cooldown starts only once per shield even if key
        // release and a collision both call this.
        if (!character.isShield) return;

        character.ShieldOff();
        isShielding = false;
        StopCoroutine("ShieldCheck");

        StopCoroutine("ShieldCoolTime");
        StartCoroutine("ShieldCoolTime");

        UIGameManager.Instance.ShieldCoolTimeOn();
    }

    // 스킬
    public void Skill()
    {
        if (GameManager.Instance.isGameOver) return;
        if (UIGameManager.Instance.hitSpastic) return;

        if (myWeapon == null)
        {
            Debug.LogError("weapon is null");
            return;
        }

        if (myWeapon.SkillActive())
            character.Attack();
    }

    /// <summary>
    /// Attacks about 23 times a second for 3 seconds. Subtracting the interval keeps the leftover
    /// time so the rate holds on uneven frames, but at most one attack fires per frame.
    /// </summary>
    IEnumerator AttackAutoSkill()
    {
        isAutoAttackSkillMode = true;

        float totalTime = 0, intervalTotalTime = 0;
        float duration = 3.0f;
        float interval = 1 / 23f; // 1초 23번 공격

        while (true)
        {
            totalTime += Time.deltaTime;
            intervalTotalTime += Time.deltaTime;

            if (totalTime >= duration)
                break;

            if (intervalTotalTime >= interval)
            {
                intervalTotalTime -= interval;
                Attack();
            }

            yield return null;
        }

        isAutoAttackSkillMode = false;
    }

    // 쉴드 스킬 쿨타임. 쉴드 지속시간은 없으니 쉴드 비활성화는 확실히 할 것.
    IEnumerator ShieldCoolTime()
    {
        isShieldBlock = true;

        while (true)
        {
            shieldCoolTotaltime += Time.deltaTime;

            if (shieldCoolTotaltime >= shieldCoolTime)
                break;

            yield return null;
        }

        isShieldBlock = false;
    }

    // 시작. 빙판방패, 시작시 충돌체 체크.
    // dist만큼 shield가 켜져있는 동안 raycast.
    IEnumerator ShieldCheck()
    {
        // One frame passes before casting starts and before isShielding turns on.
        yield return null;

        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        float dist = 2.4f;
        isShielding = true;

        while (true)
        {
            Ray2D ray = new Ray2D(transform.position + new Vector3(0, -0.5f, 0), Vector2.up);
            Debug.DrawRay(ray.origin, ray.direction * dist, Color.red, Time.fixedDeltaTime);
            RaycastHit2D info = Physics2D.Raycast(ray.origin, ray.direction, dist, floorLayerMask);
            // 실드가 켜져있는 동안 충돌하면 쉴드를 끄고 코루틴을 종료합니다.
            if (info.collider != null)
            {
                // 맹독 관련 이벤트 부분. side까지 이동하는 효과. 0,1은 앞쪽 순차 1,2 로 이동효과.
                FloorPoison floorPoison = info.collider.GetComponentInParent<FloorPoison>();
                if (floorPoison != null)
                {
                    floorPoison.MoveSide();
                    Debug.Log("!");
                }
                else
                {
                    // A building is bounced only when the collider is not part of a FloorPoison.
                    Building building = info.collider.gameObject.GetComponentInParent<Building>();

                    if (building)
                    {
                        building.BounceBuilding();
                    }
                }

                // After one contact the character bounces down, the shield ends and its cooldown
                // starts, velocity is applied, and the coroutine exits.
                character.DownBounce();
                ShieldOff();
                AudioManager.Instance.PlaySFX("player_shield");

                // 서 있지 않은 건물에 쉴드 치면 콤보 리셋.
                if (!character.isJump)
                {
                    GameManager.Instance.ResetCombo();
                }

                isShielding = false;
                character.Velocity();

                yield break;
            }

            yield return wait;
        }
    }

    // 스페셜 스킬
    // 베기 스킬
    public void SlideJumpSkill()
    {
        if (GameManager.Instance.isGameOver) return;
        if (UIGameManager.Instance.hitSpastic) return;

        // Empties the jump gauge and the slide button fill before the slash starts.
        jumpGauge = 0;
        UIGameManager.Instance.jumpSlideCustomButton.SlideFillAmount((float)Instance.jumpGauge / Instance.jumpMaxGauge);
        UIGameManager.Instance.jumpSlideCustomButton.SlideOff();

        CameraFollow.Instance.CameraIdentity();
        AudioManager.Instance.PlaySFX("player_skill_left");
        StartCoroutine(SkillCoroutine());
    }

    IEnumerator SkillCoroutine()
    {
        // After 0.05 s, the slash spawns 1.8 above with eight times MyDamage as HP, and every
        // sprite goes to alpha 0 until SkillSlash sets alpha back to 1.
        yield return new WaitForSeconds(0.05f);

        GameObject slashObj = Instantiate(skillEffectSrc, Instance.transform.position + new Vector3(0f, 1.8f, 0f), Quaternion.identity);
        var skill = slashObj.GetComponent<SkillSlash>();
        skill.SetHp(MyDamage * 8);

        // 러쉬 중 캐릭터, 반투명.
        foreach (var sr in Instance.spriteRenderers)
        {
            sr.color = new Color(1, 1, 1, 0);
        }
    }

    // 파산 이후 러쉬로 임시 활성화 해서 건물에 짓눌리는 문제 해결.
    public void CharacterPositionReset()
    {
        transform.position = new Vector3(0, -2.9f, 0);
        character.rigidbody2D.velocity = Vector3.zero;
    }

    // 키보드 이벤트 처리.
    void Update()
    {
        // X attacks, Up readies on press and jumps on release, Down shields while held, Left and
        // Right change lanes.
        if (Input.GetKeyDown(KeyCode.X))
        {
            Attack();
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            JumpReady();
        }

        if (Input.GetKeyUp(KeyCode.UpArrow))
        {
            Jump();
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            Shield();
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            MoveLeft();
        }

        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            MoveRight();
        }

        if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            ShieldOff();
        }
    }

    public void WeaponTimer()
    {
        
    }

    public void WeaponPassive()
    {

    }

    // 캐릭터 이동.
    public void MoveLeft()
    {
        // Ignored at the leftmost lane or while crossing a building; the clamp keeps the index
        // within 0 to 2.
        if (myPosAnchor == EFloorAnchor.Left) return;
        if (character.isCrossBuilding) return;

        GhostOn();
        positionIndex--;
        positionIndex = Mathf.Clamp(positionIndex, 0, 2);
        myPosAnchor = (EFloorAnchor)positionIndex;
        PositionMove();
    }

    public void MoveRight()
    {
        if (myPosAnchor == EFloorAnchor.Right) return;
        if (character.isCrossBuilding) return;

        GhostOn();
        positionIndex++;
        positionIndex = Mathf.Clamp(positionIndex, 0, 2);
        myPosAnchor = (EFloorAnchor)positionIndex;
        PositionMove();
    }

    void PositionMove()
    {
        // Killing the running tween lets a quick second move retarget from the current x. The
        // target is -2.8 + 2.8 × index, so -2.8, 0 or 2.8, reached in 0.15 s before the trail
        // turns off.
        transform.DOKill();

        AudioManager.Instance.PlaySFX("player_move");

        Vector3 finalPos = transform.position;
        finalPos.x = -2.8f + 2.8f * positionIndex;

        transform.DOMoveX(finalPos.x, 0.15f).OnComplete(() => GhostOff());
    }

    // 지금 충돌체가 없음. 지역 변수 수정.
    [HideInInspector]
    public Transform modelTrans;
    // sprite alpha 값 동시조절.
    [HideInInspector]
    public SpriteRenderer[] spriteRenderers;

    // 번개.
    [SerializeField]
    GameObject lightningPaGicPaGicObj;

    // 힛파티클 01 02 03.
    [SerializeField]
    public GameObject hitParticle01Src;
    [SerializeField]
    public GameObject hitParticle02Src;
    [SerializeField]
    public GameObject hitParticle03Src;
    [SerializeField]
    public ParticleSystem spearChangeParticle;
    [SerializeField]
    GameObject shieldInvincibleProtecter;
    [SerializeField]
    GameObject skillEffectSrc;

    [SerializeField]
    public ParticleSystem buffParticle;

    // 모두 흰색.
    public void SetCharacterWhite(float alpha)
    {
        // Shared materials change for every renderer using them at once; 0 is the value that
        // clears the effect.
        foreach (var sr in spriteRenderers)
        {
            sr.sharedMaterial.SetFloat("_FlashAmount", alpha);
        }
    }

    // 파산 예고.
    public void CharacterFlash()
    {
        // Restarting resets the fade to full instead of running two fades at once.
        StopCoroutine("FlashCoroutine");
        StartCoroutine("FlashCoroutine");
    }

    // 흰색이 짧게 번쩍. 파산 예고.
    IEnumerator FlashCoroutine()
    {
        // Fades from 1 to 0 over 1.3 s of unscaled time, so it runs even at timeScale 0; at 0.65 s
        // the value is 0.5, and the last pass writes 0.
        float totalTime = 0, duration = 1.3f;
        float ratio, alpha;
        while (true)
        {
            totalTime += Time.unscaledDeltaTime;
            ratio = totalTime / duration;
            alpha = 1 - Mathf.Clamp01(ratio);
            foreach (var sr in spriteRenderers)
            {
                sr.sharedMaterial.SetFloat("_FlashAmount", alpha);
            }

            if (totalTime >= duration)
                break;

            yield return null;
        }
    }

    // 파산하기 시작하고 켜질 때 까지.
    // 점멸.
    public void CharacterBlink()
    {
        // StopCharacterBlink undoes this: it hides the object, stops the loop and writes 0.
        lightningPaGicPaGicObj.SetActive(true);
        StopCoroutine("BlinkLoopCoroutine");
        StartCoroutine("BlinkLoopCoroutine");
    }

    public void StopCharacterBlink()
    {
        lightningPaGicPaGicObj.SetActive(false);
        StopCoroutine("BlinkLoopCoroutine");
        foreach (var sr in spriteRenderers)
        {
            sr.sharedMaterial.SetFloat("_FlashAmount", 0);
        }
    }

    // 파산하기 시작* 하고 켜질 때 까지. 점멸.
    IEnumerator BlinkLoopCoroutine()
    {
        // Loops until stopped: the value falls from 1 to 0 over 0.5 s, then rises back, a 1-second
        // cycle; subtracting the duration keeps the overshoot so the phase does not drift.
        float totalTime = 0, duration = 0.5f;
        float ratio, alpha;
        bool isOn = false;
        while (true)
        {
            totalTime += Time.unscaledDeltaTime;
            ratio = totalTime / duration;

            if (false == isOn)
            {
                alpha = 1 - ratio;
            }
            else
            {
                alpha = ratio;
            }
            alpha = Mathf.Clamp01(alpha);
            foreach (var sr in spriteRenderers)
            {
                sr.sharedMaterial.SetFloat("_FlashAmount", alpha);
            }

            if (totalTime >= duration)
            {
                totalTime -= duration;
                isOn = !isOn;
            }

            yield return null;
        }
    }
}
