/*
 * Breaking this sky block spawns 14 stage particles where it is; break and hit sounds are single
 * fixed clips.
 */
using UnityEngine;

public class WingSlime2Effect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        StageSkyInfo.Instance.WingSlime02Particle(transform.position, 14);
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
