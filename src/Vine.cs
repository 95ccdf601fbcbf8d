/*
 * Keeps the vine's hazard collider off until enabled, triggers player damage and camera shake on
 * contact, then disables itself, and plays forest leaf particles.
 */
using UnityEngine;

public class Vine : MonoBehaviour 
{
    [SerializeField] private Collider2D col;
    void Awake()
    {
        if(col) col.enabled = false;
    }

    public void EnableCollider()
    {
        if(col) col.enabled = true;
    }
    
    public void DisableCollider()
    {
        if(col) col.enabled = false;
    }

    public void ParticlePlay()
    {
        float scale = 1;
        // A parent with a y scale of 2 or more gets full-size leaves; 1.5 gets half size. A parent
        // transform is required.
        if(transform.parent.localScale.y >= 2) scale = 1;
        else scale = .5f;

        StageForestInfo.Instance.VineParticle(transform.position, transform.up, scale);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        UIGameManager.Instance.HitCharacter();
        UIGameManager.Instance.HitBloodScreen();
        GameManager.Instance.ShakeRotateCamera(2.5f, 0.4f);
        // The parameter shadows the field, so this.col is the vine's own collider; turning it off
        // limits each enable to one hit.
        if(this.col) this.col.enabled = false;
    }
}
