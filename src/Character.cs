using UnityEngine;

/// <summary>
/// 플레이어 몸체. 점프, 착지, 방패, 공격 모션과 물리 상태.
/// 땅(y = -2.9) 아래로 내려가지 않게 하고, 올라가다 건물 층에 닿으면 멈춘다.
/// </summary>
public class Character : MonoBehaviour
{
    [HideInInspector]
    public Rigidbody2D rigidbody2D;

    [HideInInspector]
    public Collider2D collider2D;

    // 낙하 속도 제한
    public float limitVelocity = 30f;

    // 공중에 있는지
    public bool isJump;
    public bool isShield;
    // 건물이 캐릭터 높이까지 내려와 좌우 이동 불가
    public bool isCrossBuilding;
    // 건물이 캐릭터 위에 내려앉음
    public bool isBuildingOnGround;

    [SerializeField]
    private Animator anim;

    // 점프 높이
    [SerializeField]
    private float jumpHeight = 4f;

    // 방패로 튕겨낼 때 아래로 밀리는 속도
    [SerializeField]
    private float downBounceSpeed = 10f;

    // 발에서 머리까지 높이
    [SerializeField]
    private float headHeight = 1.6f;

    private const float groundY = -2.9f;

    private int floorLayerMask;

    private void Awake()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
        collider2D = GetComponent<Collider2D>();
        floorLayerMask = LayerMask.GetMask("Floor");

        if (anim == null)
        {
            anim = GetComponentInChildren<Animator>();
        }
    }

    private void FixedUpdate()
    {
        if (rigidbody2D.isKinematic) return;

        Vector2 velocity = rigidbody2D.velocity;
        if (velocity.y < -limitVelocity)
        {
            velocity.y = -limitVelocity;
            rigidbody2D.velocity = velocity;
        }

        if (velocity.y > 0f)
        {
            CeilingCheck(velocity.y * Time.fixedDeltaTime);
        }

        GroundCheck();
    }

    private void LateUpdate()
    {
        if (rigidbody2D.isKinematic) return;

        GroundCheck();
    }

    // 올라가는 중 머리 위 건물 층에 닿으면 그 아래에서 멈춤
    private void CeilingCheck(float moveDist)
    {
        Vector3 pos = transform.position;
        RaycastHit2D hit = Physics2D.Raycast(pos + new Vector3(0, -0.5f, 0), Vector2.up, 0.5f + headHeight + moveDist, floorLayerMask);
        if (hit.collider == null) return;

        // 이번 스텝 안에 닿는 층이므로 머리가 층 바닥에 닿는 높이로 맞춤
        pos.y = Mathf.Max(hit.collider.bounds.min.y - headHeight, groundY);
        transform.position = pos;

        Vector2 velocity = rigidbody2D.velocity;
        velocity.y = 0f;
        rigidbody2D.velocity = velocity;
    }

    // 땅 아래로 내려가지 않게. 공중이었다면 착지.
    private void GroundCheck()
    {
        Vector3 pos = transform.position;
        if (pos.y > groundY) return;

        pos.y = groundY;
        transform.position = pos;

        Vector2 velocity = rigidbody2D.velocity;
        if (velocity.y < 0f)
        {
            velocity.y = 0f;
            rigidbody2D.velocity = velocity;
        }

        if (isJump && velocity.y <= 0f)
        {
            Land();
        }
    }

    private void Land()
    {
        isJump = false;
        AudioManager.Instance.PlaySFX("player_land");
        if (anim != null)
        {
            anim.SetBool("Jump", false);
        }
    }

    // 공중에 놓였을 때 (낙하 시작)
    public void InAir()
    {
        isJump = true;
        if (anim != null)
        {
            anim.SetBool("Jump", true);
        }
    }

    public void JumpReady()
    {
        if (isJump) return;

        if (anim != null)
        {
            anim.SetTrigger("JumpReady");
        }
    }

    public void Jump()
    {
        if (isJump) return;
        if (rigidbody2D.isKinematic) return;

        float gravity = Mathf.Abs(Physics2D.gravity.y * rigidbody2D.gravityScale);
        Vector2 velocity = rigidbody2D.velocity;
        velocity.y = Mathf.Sqrt(2f * gravity * jumpHeight);
        rigidbody2D.velocity = velocity;

        InAir();
        AudioManager.Instance.PlaySFX("player_jump");

        JumpGaugeUp();
    }

    // 점프할 때마다 점프 게이지 상승, 가득 차면 베기 스킬 슬라이드 활성화
    private void JumpGaugeUp()
    {
        PlayerController player = PlayerController.Instance;
        if (player.jumpGauge < player.jumpMaxGauge)
        {
            player.jumpGauge++;
        }

        UIGameManager.Instance.SetJumpSkillFillAmount((float)player.jumpGauge / player.jumpMaxGauge);

        if (player.jumpGauge >= player.jumpMaxGauge)
        {
            UIGameManager.Instance.jumpSlideCustomButton.SlideOn();
        }
    }

    public void Attack()
    {
        if (anim != null)
        {
            anim.SetTrigger("Attack");
        }

        if (Random.value < 0.5f)
        {
            AudioManager.Instance.PlaySFX("player_weapon1");
        }
        else
        {
            AudioManager.Instance.PlaySFX("player_weapon2");
        }
    }

    public void ShieldOn()
    {
        isShield = true;
        if (anim != null)
        {
            anim.SetBool("Shield", true);
        }
    }

    public void ShieldOff()
    {
        isShield = false;
        if (anim != null)
        {
            anim.SetBool("Shield", false);
        }
    }

    // 방패로 건물을 튕겨낼 때 공중이면 아래로 밀림
    public void DownBounce()
    {
        if (!isJump) return;
        if (rigidbody2D.isKinematic) return;

        rigidbody2D.velocity = Vector2.down * downBounceSpeed;
    }

    // 층을 부수거나 튕겨낸 뒤 상승을 멈춤
    public void Velocity()
    {
        if (!isJump) return;
        if (rigidbody2D.isKinematic) return;

        Vector2 velocity = rigidbody2D.velocity;
        if (velocity.y > 0f)
        {
            velocity.y = 0f;
            rigidbody2D.velocity = velocity;
        }
    }

    public void CharacterDance()
    {
        if (anim != null)
        {
            anim.SetTrigger("Dance");
        }
    }
}
