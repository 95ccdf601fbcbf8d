/*
 * On break, spawns 14 deep-sea particles at this block's position and plays the slime break clip;
 * hits play a single mushroom clip.
 */
using UnityEngine;

public class Fugu2Effect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        StageDeepSeatInfo.Instance.Fugu02Particle(transform.position, 14);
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
