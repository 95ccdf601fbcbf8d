using UnityEngine;

/// <summary>
/// Colours of a costume slot, one set per way to get the costume.
/// </summary>
[System.Serializable]
public class SlotColor
{
    public Color insideHaveColor = Color.white;
    public Color insideHaveNotColor = Color.white;
    public Color outlineColor = Color.white;
}
