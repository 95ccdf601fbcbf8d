/*
 * Sphinx boss block effects: a larger 22-particle desert burst on break, slime break and mushroom
 * hit clips, and a landing clip.
 */
using UnityEngine;

public class SphinxEffect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        // Skipped when no desert stage object exists.
        if (StageDesertInfo.Instance)
            StageDesertInfo.Instance.BossParticle(transform.position, 22);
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
