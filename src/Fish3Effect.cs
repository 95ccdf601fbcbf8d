/*
 * Plays one deep-sea block's 14-particle break burst, wood break clip, randomly chosen hit clip
 * and landing clip.
 */
using UnityEngine;

public class Fish3Effect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        // Without a deep-sea stage object the particles are left out, but the break sound still
        // plays.
        if (StageDeepSeatInfo.Instance)
            StageDeepSeatInfo.Instance.Fish03Particle(transform.position, 14);
    }

    public override void BrokenSound()
    {
        AudioManager.Instance.PlaySFX("wood_break1");
    }

    public override void HitSound()
    {
        // The upper bound 3 is exclusive, giving three equally likely clips.
        switch (Random.Range(0, 3))
        {
            case 0:
                AudioManager.Instance.PlaySFX("wood_hit1");
                break;
            case 1:
                AudioManager.Instance.PlaySFX("wood_hit2");
                break;
            case 2:
                AudioManager.Instance.PlaySFX("wood_hit3");
                break;

        }
    }

    public override void OnGroundSound()
    {
        AudioManager.Instance.PlaySFX("building_down");
    }
}
