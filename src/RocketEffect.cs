/*
 * Gives one sky block its 14-particle break burst and single fixed clips for breaking and for
 * being hit.
 */
using UnityEngine;

public class RocketEffect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        StageSkyInfo.Instance.Rocket01Particle(transform.position, 14);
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
