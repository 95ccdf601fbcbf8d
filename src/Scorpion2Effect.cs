/*
 * Breaking this desert block emits 14 stage particles at its position; break and hit play one
 * fixed clip each.
 */
using UnityEngine;

public class Scorpion2Effect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        StageDesertInfo.Instance.Scorpion02Particle(transform.position, 14);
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
