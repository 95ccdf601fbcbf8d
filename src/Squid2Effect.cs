/*
 * Breaking this deep-sea block emits 14 particles where it stands and plays the slime break clip;
 * every hit plays one fixed clip.
 */
using UnityEngine;

public class Squid2Effect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        StageDeepSeatInfo.Instance.Squid02Particle(transform.position, 14);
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
