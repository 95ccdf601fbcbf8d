/*
 * Gives one desert block a 14-particle break burst at its position and single fixed clips for
 * breaking and being hit.
 */
using UnityEngine;

public class Cactus3Effect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        StageDesertInfo.Instance.Cactus03Particle(transform.position, 14);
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
