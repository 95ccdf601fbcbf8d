/*
 * Boss flower feedback: the boss particle burst with 22 particles, and slime sounds.
 */
using UnityEngine;

public class FlowerBossEffect : FloorBreakEffect
{
	public override void BrokenEffect()
	{
		StageForestInfo.Instance.FlowerBossParticle(transform.position, 22);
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
