/*
 * Boss block for the deep-sea stage: a larger 22-particle burst on break, with the same slime
 * break and mushroom hit clips.
 */
using UnityEngine;

public class SubmarineEffect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        StageDeepSeatInfo.Instance.BossParticle(transform.position, 22);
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
