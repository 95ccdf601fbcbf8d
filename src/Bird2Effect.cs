/*
 * Supplies a sky block's 14-particle break burst, slime break clip, mushroom hit clip and landing
 * clip.
 */
using UnityEngine;

public class Bird2Effect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        // Particles appear only when a sky stage object exists; the sounds play regardless.
        if (StageSkyInfo.Instance)
            StageSkyInfo.Instance.Bird02Particle(transform.position, 14);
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
