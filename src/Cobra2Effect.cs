/*
 * Desert block effects: 14 break particles, slime break and mushroom hit clips, and a landing
 * clip.
 */
using UnityEngine;

public class Cobra2Effect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        // With no desert stage object there are no particles, while the sounds still play.
        if (StageDesertInfo.Instance)
            StageDesertInfo.Instance.Cobra02Particle(transform.position, 14);
    }

    public override void BrokenSound()
    {
        AudioManager.Instance.PlaySFX("slime_break");
    }

    public override void HitSound()
    {
        AudioManager.Instance.PlaySFX("forest_mushroom_hit");
    }

    public override void OnGroundSound()
    {
        AudioManager.Instance.PlaySFX("building_down");
    }
}
