/*
 * Gives one deep-sea block a 14-particle break burst from the stage object, plus fixed slime break
 * and mushroom hit clips.
 */
using UnityEngine;

public class FuguEffect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        StageDeepSeatInfo.Instance.Fugu01Particle(transform.position, 14);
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
