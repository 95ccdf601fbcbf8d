/*
 * Breaking this sky block emits 14 stage particles at its position and plays the slime clip; hits
 * play the mushroom clip.
 */
using UnityEngine;

public class Cloud2Effect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        StageSkyInfo.Instance.Cloud02Particle(transform.position, 14);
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
