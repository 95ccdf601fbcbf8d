/*
 * Eagle boss block: a 22-particle sky burst on break, with the shared slime break and mushroom hit
 * clips.
 */
using UnityEngine;

public class EagleEffect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        StageSkyInfo.Instance.BossParticle(transform.position, 22);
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
