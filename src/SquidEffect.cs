/*
 * Maps this deep-sea block's break to a 14-particle stage burst at its position, and its break and
 * hit to fixed clips.
 */
using UnityEngine;

public class SquidEffect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        StageDeepSeatInfo.Instance.Squid01Particle(transform.position, 14);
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
