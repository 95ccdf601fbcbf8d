/*
 * Maps this desert block's break to 14 stage particles at its position, and its break and hit to
 * fixed slime and mushroom clips.
 */
using UnityEngine;

public class CactusEffect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        StageDesertInfo.Instance.Cactus01Particle(transform.position, 14);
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
