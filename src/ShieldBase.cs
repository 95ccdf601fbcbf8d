/*
 * Holds the shield sprite renderer, finding one on this object or its children when unassigned.
 */
using UnityEngine;

[System.Serializable]
public class ShieldBase : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    private void Awake()
    {
        if (spriteRenderer == null)
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();
    }
}
