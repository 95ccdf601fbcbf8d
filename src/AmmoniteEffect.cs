/*
 * Connects one desert block's break to a 14-particle burst from the desert stage object and to
 * fixed sounds.
 */
using UnityEngine;

public class AmmoniteEffect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        StageDesertInfo.Instance.Ammo01Particle(transform.position, 14);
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
