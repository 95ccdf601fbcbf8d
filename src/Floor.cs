/*
 * One segment of a building. It holds its own hp, takes hits, and shows each hit with a damage
 * number, a shake and a white flash. When its hp reaches zero it asks its Building to remove it,
 * awards score and currency, and plays break effects. Sounds and particles go through an optional
 * FloorBreakEffect on the same object, and the owning Building's BeforeHit and AfterHit hooks wrap
 * every hit that goes through.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class Floor : MonoBehaviour
{
	[HideInInspector]
	public Building myBuilding;

    [HideInInspector]
    public SpriteRenderer[] spriteRenderer;

    [HideInInspector]
    public FloorBreakEffect fbe;

    public long maxHp;
	
	public long nowHp { get; private set; }

    private Shader shaderSpriteCustom;

    private Animator anim;

	public EFloorType myType;

    public bool isInvincible = false;

	[SerializeField]
	private Transform modelTrans;

	[SerializeField]
	private Sprite[] sprites;
    
    protected virtual void Awake()
	{
		// Reading .material gives each renderer its own copy, so the flash shader set here, and
		// the later sharedMaterial writes, affect this floor only.
		shaderSpriteCustom = Shader.Find("Sprites/DefaultColorFlash");
		spriteRenderer = GetComponentsInChildren<SpriteRenderer>();
		foreach (SpriteRenderer sr in spriteRenderer)
		{
			sr.material.shader = shaderSpriteCustom;
		}
		modelTrans = transform.Find("Sprite");
		anim = GetComponentInChildren<Animator>();
		fbe = GetComponent<FloorBreakEffect>();
		// 30% of floors swap their first renderer's sprite for a random alternative.
		if (sprites.Length > 0)
		{
			float value = UnityEngine.Random.Range(0f, 100f);
			if (value <= 30f)
			{
				spriteRenderer[0].sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
			}
		}
	}

	public void AnimatorAction()
	{
		if (anim)
		{
			anim.SetTrigger("Action");
		}
	}

    public void Skill()
    {
        if (anim)
        {
            anim.SetBool("Skill", true);
        }
        if (anim)
        {
            anim.SetTrigger("SkillAction");
        }
    }

    public void SkillOver()
    {
        if (anim)
        {
            anim.SetBool("Skill", false);
        }
    }

    /// <summary>
    /// Multiplier applied in SetHp, so a floor prefab can be tougher or weaker than the building's
    /// base hp.
    /// </summary>
    public float hpRatio = 1f;

    public bool isFlipXRandom = true;

    private void OnEnable()
    {
        // Runs after Awake, so spriteRenderer is already filled. Half of the floors are mirrored.
        if (!isFlipXRandom) return;

        if (UnityEngine.Random.value <= 0.5f)
        {
            foreach (var sr in spriteRenderer)
            {
                sr.flipX = true;
            }
        }
    }

	public void SetHp(long hp)
	{
		// Example: hp 100 and hpRatio 0.5 give 50; the long cast drops any fraction.
		nowHp = (maxHp = (long)(hp * hpRatio));
	}

	private void ShakePosition()
	{
		// Kills any running shake and re-centres the model, so quick hits don't stack offsets.
		modelTrans.DOKill();
		modelTrans.localPosition = Vector3.zero;
		modelTrans.DOShakePosition(0.3f, 0.4f, 20);
	}

    public void BouncePosition()
    {
        modelTrans.DOShakePosition(0.15f, 0.2f, 30);
    }

	/// <summary>
	/// Returns true only when this hit brought hp to zero and the floor was destroyed. Without a
	/// building, or when invincible, it returns false before any hook runs.
	/// </summary>
	public bool Hit(long damage, bool isCritical = false, float ratio = 1)
	{
        if (myBuilding == null)
        {
            return false;
        }

        // 무적이라면...
	    if (isInvincible)
	    {
	        return false;
	    }
		myBuilding.BeforeHit();
		bool result = false;
		// A NEVERBREAK floor takes no damage and shows no hit, but still goes through the
		// grounded-player rule below.
		if (myType != EFloorType.NEVERBREAK)
		{
			nowHp -= damage;
			if (nowHp <= 0)
			{
				nowHp = 0L;
			}
			AnimatorAction();
			Vector3 position = transform.position;
            // The damage number appears at the player's x and the floor's height. ratio scales
            // only the number shown; hp drops by the raw damage.
            position.x = PlayerController.Instance.transform.position.x;
			if (isCritical)
			{
				UIGameManager.Instance.CriticalDamageUI(position, (long)((double)damage * (double)ratio));
			}
			else
			{
				UIGameManager.Instance.DamageUI(position, (long)((double)damage * (double)ratio));
			}
			GameManager.Instance.HitParticle(position, Quaternion.identity);
			ShakePosition();
		}

        if (PlayerController.Instance.character.isBuildingOnGround)   // 캐릭터가 건물에 막혀있나?
        {                                                     // 막혀있다면 해당 건물을 때릴 경우 건물 파괴

            // While a building pins the player, any hit finishes a non-boss floor outright, even a
            // NEVERBREAK one; a boss is bounced instead.
            if (myBuilding.myBuildingType != EBuilding.BOSS)
            {
                nowHp = 0;
            }
            else
            {
                myBuilding.BounceBuilding();
            }
        }

		if (nowHp <= 0)
		{
			result = true;
			// Score is 50 per building level; level 3 gives 150.
			var score = 50;
            var level = BuildingManager.Instance.BUILDINGLEVEL;
            GameManager.Instance.AddScore(score * level);
            // Unity's Destroy is deferred to the end of the frame, so the effect and coin calls
            // below can still read this transform.
            Destroy();
			DestroyEffect();
			DestroyGetCoin();
		}
		else
		{
			HitColor();

            if (fbe)
            {
                fbe.HitSound();
            }
		}
		myBuilding.AfterHit();
		return result;
	}

	public void HitColor()
	{
		// Stopping by name restarts the flash at full strength on each new hit.
		StopCoroutine("HitColorCoroutine");
		StartCoroutine("HitColorCoroutine");
	}

	private System.Collections.IEnumerator HitColorCoroutine()
	{
		float flashTime = 0f;
		float flashDuration = 0.2f;
		foreach (SpriteRenderer sr in spriteRenderer)
		{
			sr.sharedMaterial.SetFloat("_FlashAmount", 1f);
		}
		while (true)
		{            
			// Uses unscaled time, so the fade ignores Time.timeScale. The weight falls linearly
			// from 1 to 0 over 0.2 s, e.g. 0.75 after 0.05 s.
			flashTime += Time.unscaledDeltaTime;
			float ratio = flashTime / flashDuration;
			float w = 1f - ratio;
			w = Mathf.Clamp01(w);
			foreach (SpriteRenderer sr in spriteRenderer)
			{
				sr.sharedMaterial.SetFloat("_FlashAmount", w);
			}
			if (ratio >= 1f)
			{
				break;
			}
			yield return null;
		}
	}

	public void Destroy()
	{
		if (myBuilding)
		{
		    myBuilding.DestroyMe(this);
        }
		else
		{
			Debug.LogError("myBuilding is null");
		}
	}

	public void DestroyEffect()
	{
		if (fbe)
		{
			fbe.BrokenEffect();
		}
		if (fbe)
		{
			fbe.BrokenSound();
		}
	}

	public void DestroyGetCoin()
	{
        // Coins are the level times 11 to 15; level 4 with a roll of 13 gives 52, or 104 when
        // doubled.
        int num2 = BuildingManager.Instance.BUILDINGLEVEL * UnityEngine.Random.Range(11, 16);
        if (PlayerInfo.Instance.myData.isDoubleCoin)
        {
            num2 *= 2;
        }
        PlayerInfo.Instance.AddCoin(num2, false, 0f, 0.2f);
        UIGameManager.Instance.GetCoin(num2);
        GameManager.Instance.CoinEffect(transform.position);

        // ITEM floors also give 8 to 12 diamonds.
        if (myType == EFloorType.ITEM)
		{
		    int dia = UnityEngine.Random.Range(8, 13);
		    PlayerInfo.Instance.AddDiamond(dia, true, 1.6f, 0.6f);
		    GameManager.Instance.DiamondEffect(this.transform.position);
            UIGameManager.Instance.GetDiamond(dia);
            UIGameManager.Instance.getItemDirectionManager.GetDiamond();
        }
    }

	private void ItemDrop()
	{
		int level = BuildingManager.Instance.BUILDINGLEVEL;
	}
}
