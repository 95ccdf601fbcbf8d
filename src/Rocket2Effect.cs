/*
 * On break, requests 14 sky-stage particles at this block's position and plays the slime clip;
 * each hit plays the mushroom clip.
 */
using UnityEngine;

public class Rocket2Effect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        StageSkyInfo.Instance.Rocket02Particle(transform.position, 14);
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
