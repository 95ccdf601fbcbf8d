/*
 * Plays one desert block's break, hit and landing clips and a 14-particle burst where it broke.
 */
using UnityEngine;

public class CobraEffect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        // Guarded so that a missing desert stage object only skips the particles.
        if (StageDesertInfo.Instance)
            StageDesertInfo.Instance.Cobra01Particle(transform.position, 14);
    }

    public override void BrokenSound()
    {
        AudioManager.Instance.PlaySFX("slime_break");
    }

    public override void HitSound()
    {
        AudioManager.Instance.PlaySFX("forest_mushroom_hit");
    }

    public override void OnGroundSound()
    {
        AudioManager.Instance.PlaySFX("building_down");
    }
}
