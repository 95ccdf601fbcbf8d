/*
 * Handles break particles and sounds for one deep-sea block type, with the particle call guarded
 * by a stage existence test.
 */
using UnityEngine;

public class FishEffect : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        if (StageDeepSeatInfo.Instance)
            StageDeepSeatInfo.Instance.Fish01Particle(transform.position, 14);
    }

    public override void BrokenSound()
    {
        AudioManager.Instance.PlaySFX("wood_break1");
    }

    public override void HitSound()
    {
        // Integer Random.Range(0, 3) returns 0, 1 or 2, so each of the three wood hit clips is
        // equally likely.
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
