/*
 * On break, asks the desert stage object for 14 particles here and plays the slime clip; hits play
 * the mushroom clip.
 */
using UnityEngine;

public class Cactus2Effect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        StageDesertInfo.Instance.Cactus02Particle(transform.position, 14);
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
