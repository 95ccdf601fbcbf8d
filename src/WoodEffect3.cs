/*
 * Supplies break particles, break, hit and landing sounds for one forest block, skipping the
 * particles when no forest stage object exists.
 */
using UnityEngine;

public class WoodEffect3 : FloorBreakEffect
{
    public override void BrokenEffect()
    {
        if (StageForestInfo.Instance)
            StageForestInfo.Instance.WoodParticle3(transform.position, 22);
    }

    public override void BrokenSound()
    {
        AudioManager.Instance.PlaySFX("wood_break1");
    }

    public override void HitSound()
    {
        // Integer Random.Range excludes its maximum, so this picks 0, 1 or 2 and each hit clip
        // plays a third of the time.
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
