/*
 * Sky block effects: 14 break particles, slime break and mushroom hit clips, and a landing clip.
 */
using UnityEngine;

public class WingSlimeEffect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        // The particle call runs only when a sky stage object exists, so the sounds still work
        // without one.
        if (StageSkyInfo.Instance)
            StageSkyInfo.Instance.WingSlime01Particle(transform.position, 14);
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
