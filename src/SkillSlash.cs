/*
 * Moves a slash up at speedPerSec each physics step, spending its HP on each Floor it touches and
 * ending when the HP runs short or 0.6 s after enabling. While alive it blocks touches, pauses
 * building spawns and can take the camera. SelfDie gives control back to the player: physics
 * restored with an upward push, placement 1.5 below the slash, opaque sprites and a 1.5-second
 * ghost trail, then a last floor raycast attack before the object is destroyed.
 */
using UnityEngine;

public class SkillSlash : MonoBehaviour
{
    [HideInInspector]
    public Transform transform;

    public float speedPerSec = 30;

    public bool followCamera = false;

    long myHp = 30, startHp;

    bool isDead = false;

    private void Awake()
    {
        transform = GetComponent<Transform>();
    }

    private void OnEnable()
    {
        UIGameManager.Instance.TouchBlockOn();

        Invoke("SelfDie", 0.6f);

        if (followCamera)
            CameraFollow.Instance.targetTrans = transform;

        BuildingManager.Instance.buildingSpawnPause = true;
    }

    void SelfDie()
    {
        isDead = true;
        UIGameManager.Instance.TouchBlockOff();

        if (followCamera)
            CameraFollow.Instance.targetTrans = PlayerController.Instance.transform;

        PlayerController.Instance.character.collider2D.isTrigger = false;
        PlayerController.Instance.character.rigidbody2D.isKinematic = false;
        PlayerController.Instance.character.rigidbody2D.velocity = Vector3.up * 3;
        PlayerController.Instance.character.InAir();
        PlayerController.Instance.transform.position = transform.position - Vector3.up * 1.5f;

        foreach (var sr in PlayerController.Instance.spriteRenderers)
        {
            sr.color = new Color(1, 1, 1, 1);
        }

        PlayerController.Instance.GhostOn();
        PlayerController.Instance.Invoke("GhostOff", 1.5f);
        BuildingManager.Instance.buildingSpawnPause = false;

        GameManager.Instance.HitParticle(transform.position, Quaternion.identity);

        PlayerController.Instance.AttackFloorRayCast();

        Destroy(this.gameObject);
    }

    private void FixedUpdate()
    {
        transform.Translate(Vector3.up * speedPerSec * Time.fixedDeltaTime);
    }

    public void SetHp(long hp)
    {
        startHp = myHp = hp;
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        Floor floor = col.GetComponentInParent<Floor>();
        if (floor == null || isDead) return;

        // Each floor costs nowHp plus 1 and takes the full startHp as damage; when HP falls short,
        // the remainder is dealt and the slash ends. HP 800 against a floor at 299 leaves 500; a
        // floor at 599 then takes 500.
        if (myHp >= floor.nowHp + 1)
        {
            myHp -= floor.nowHp + 1;
            PlayerController.Instance.FloorAttack(floor, startHp);
        }
        else
        {
            PlayerController.Instance.FloorAttack(floor, myHp);
            SelfDie();
        }
    }
}
