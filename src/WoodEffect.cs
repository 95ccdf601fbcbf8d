/*
 * Wood floor feedback. Unlike the base class, it skips the particles when no StageForestInfo
 * instance exists and always plays the first break sound.
 */
using UnityEngine;

public class WoodEffect : FloorBreakEffect
{
	public override void BrokenEffect()
	{
		if (StageForestInfo.Instance)
		{
			StageForestInfo.Instance.WoodParticle(transform.position, 22);
		}
        
	}

	public override void BrokenSound()
	{
        AudioManager.Instance.PlaySFX("wood_break1");
    }

	public override void HitSound()
	{
        // The integer Random.Range excludes 3, so each of the three hit sounds has a one-in-three
        // chance.
        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0:
                AudioManager.Instance.PlaySFX("wood_hit1");
                break;
            case 1:
                AudioManager.Instance.PlaySFX("wood_hit2");
                break;
            case 2:
                AudioManager.Instance.PlaySFX("wood_hit3");
                break;
        }
    }

    public override void OnGroundSound()
    {
        AudioManager.Instance.PlaySFX("building_down");
    }
}
