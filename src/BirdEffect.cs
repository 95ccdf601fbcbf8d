/*
 * Break, hit and landing sounds for one sky block, plus a 14-particle burst at its position.
 */
using UnityEngine;

public class BirdEffect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        // Skipped when no sky stage object is present.
        if (StageSkyInfo.Instance)
            StageSkyInfo.Instance.Bird01Particle(transform.position, 14);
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
