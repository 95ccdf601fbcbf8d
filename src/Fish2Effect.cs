/*
 * Gives one deep-sea block a 14-particle burst at its position when broken, wood break and hit
 * clips, and a landing clip.
 */
using UnityEngine;

public class Fish2Effect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        // Particles are skipped when no deep-sea stage object is present, while the sounds still
        // play.
        if (StageDeepSeatInfo.Instance)
            StageDeepSeatInfo.Instance.Fish02Particle(transform.position, 14);
    }

    public override void BrokenSound()
    {
        AudioManager.Instance.PlaySFX("wood_break1");
    }

    public override void HitSound()
    {
        // Picks one of three hit clips with equal odds.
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
