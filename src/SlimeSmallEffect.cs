/*
 * Small slime feedback: fourteen small slime particles and the shared slime sounds.
 */
using UnityEngine;

public class SlimeSmallEffect : FloorBreakEffect
{
	public override void BrokenEffect()
	{
		StageForestInfo.Instance.SlimeSmallParticle(transform.position, 14);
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
