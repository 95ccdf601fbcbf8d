/*
 * Breaking this deep-sea block asks the stage object for 14 particles at its position; break and
 * hit each play one fixed clip.
 */
using UnityEngine;

public class Whale2Effect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        StageDeepSeatInfo.Instance.Whale02Particle(transform.position, 14);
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
