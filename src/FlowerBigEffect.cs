/*
 * Flower floor feedback: a big flower particle burst and slime sounds.
 */
using UnityEngine;

public class FlowerBigEffect : FloorBreakEffect
{
	public override void BrokenEffect()
	{
		StageForestInfo.Instance.FlowerBigParticle(transform.position, 14);
	}

	public override void BrokenSound()
	{
		AudioManager.Instance.PlaySFX("slime_break");
	}
	public override void HitSound()
	{
	    AudioManager.Instance.PlaySFX("forest_mushroom_hit");
	}
}
