/*
 * Iron mushroom feedback: iron particles, the slime break sound and a distinct iron hit.
 */
using UnityEngine;

public class MushroomIronEffect : FloorBreakEffect
{
	public override void BrokenEffect()
	{
		StageForestInfo.Instance.IronMushroomParticle(transform.position, 6);
	}

	public override void BrokenSound()
	{
		AudioManager.Instance.PlaySFX("slime_break");
	}
	public override void HitSound()
	{
		AudioManager.Instance.PlaySFX("stage_iron_hit");
	}
}
