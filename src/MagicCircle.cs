/*
 * Collects every SpriteRenderer on this object and its children on Awake.
 */
using UnityEngine;

public class MagicCircle : MonoBehaviour
{
    public SpriteRenderer [] spriteRenderers;


    private void Awake()
    {
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
    }
}
