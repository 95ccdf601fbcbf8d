/*
 * Poison floor feedback: spawns its assigned particle prefab on breaking, plays an explosion sound
 * and stays silent when hit.
 */
using UnityEngine;

public class PoisonEffect : FloorBreakEffect
{
    [SerializeField] private GameObject tempParticle;

	public override void BrokenEffect()
	{
        Instantiate(this.tempParticle, this.transform.position, Quaternion.identity);
	}

	public override void BrokenSound()
	{
		AudioManager.Instance.PlaySFX("poison_explosion");
	}
	public override void HitSound()
	{
	}
}
