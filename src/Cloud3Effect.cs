/*
 * One sky block's break burst of 14 particles at its position, plus its fixed break and hit clips.
 */
using UnityEngine;

public class Cloud3Effect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        StageSkyInfo.Instance.Cloud03Particle(transform.position, 14);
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
