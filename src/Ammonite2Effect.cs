/*
 * Breaking this desert block emits 14 stage particles at its position; break and hit each play a
 * single fixed clip.
 */
using UnityEngine;

public class Ammonite2Effect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        StageDesertInfo.Instance.Ammo02Particle(transform.position, 14);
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
