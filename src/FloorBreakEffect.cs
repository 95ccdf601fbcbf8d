/*
 * Default hit, break and landing feedback for a floor: wood particles and sounds. Subclasses
 * override pieces of it per floor kind.
 */
using UnityEngine;

public class FloorBreakEffect : MonoBehaviour
{
	public virtual void BrokenEffect()
	{
		StageForestInfo.Instance.WoodParticle(transform.position, 22);
	}

	public virtual void BrokenSound()
	{
		// Picks one of the two break sounds with even odds.
		if (Random.Range(0, 2) == 0)
		{
			AudioManager.Instance.PlaySFX("wood_break1");
		}
		else
		{
			AudioManager.Instance.PlaySFX("wood_break2");
		}
	}
	
	public virtual void HitSound()
	{
	    AudioManager.Instance.PlaySFX("forest_mushroom_hit");
	}

    public virtual void OnGroundSound()
    {
        AudioManager.Instance.PlaySFX("building_down");
    }
}
