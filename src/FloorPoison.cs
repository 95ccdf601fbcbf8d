/*
 * A spinning falling hazard built on Floor. It explodes and hurts the player on any trigger
 * contact unless it was deflected or the player is shielding. It also explodes harmlessly when its
 * bottom edge passes the ground line at -2.9. MoveSide deflects it sideways and disables its
 * collider.
 */
using DG.Tweening;
using UnityEngine;

public class FloorPoison : Floor
{
	[HideInInspector]
	public Rigidbody2D rigidbody2D;

	[HideInInspector]
	public Transform transform;

	private FloorBreakEffect effect;

	private Collider2D collider2D;

	private bool isDontExplosion = false;

	protected override void Awake()
	{
		base.Awake();
		effect = GetComponent<FloorBreakEffect>();
		transform = GetComponent<Transform>();
		rigidbody2D = GetComponent<Rigidbody2D>();
		collider2D = GetComponentInChildren<Collider2D>();
	}

	private void OnTriggerEnter2D(Collider2D col)
	{
		if (isDontExplosion)
		{
			return;
		}

        if (PlayerController.Instance.isShielding)
        {
            return;
        }
		// Destroy is deferred to the end of the frame, so Effect can still use this object's
		// position.
		Destroy(gameObject);
		Effect();
        UIGameManager.Instance.HitCharacter();
        UIGameManager.Instance.HitBloodScreen();
        GameManager.Instance.ShakeRotateCamera(2.5f, 0.4f);
	}

	public void MoveSide()
	{
		// Sets the velocity to 4 upward, tweens x to 2.25 or -2.25 over 0.7 s, and switches off
		// both the explosion and the collider.
		rigidbody2D.velocity = Vector3.up * 4f;
		transform.DOMoveX((Random.Range(0, 2) != 0) ? 2.25f : (-2.25f), 0.7f);
		isDontExplosion = true;
		collider2D.enabled = false;
		GameManager.Instance.ShieldEffect(transform.position - new Vector3(0f, spriteRenderer[0].bounds.size.y / 2f, 0f));
	}

	private void Update()
	{
		transform.Rotate(0f, 0f, 60f * Time.deltaTime, Space.World);
	}

	private void FixedUpdate()
	{
		// Uses half the first sprite's height as the bottom edge.
		if (transform.position.y - spriteRenderer[0].bounds.size.y / 2f < -2.9f)
		{
			Object.Destroy(gameObject);
			Effect();
			GameManager.Instance.ShakeRotateCamera(2.5f, 0.4f);
		}
	}

	private void Effect()
	{
		if (effect)
		{
			effect.BrokenEffect();
			effect.BrokenSound();
		}

	}
}
