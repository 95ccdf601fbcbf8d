using UnityEngine;

/// <summary>
/// Colour helpers.
/// </summary>
public static class myColor
{
    /// <summary>
    /// The colour of a weapon tier: C grey, B blue, A purple, S orange.
    /// </summary>
    public static Color GetObjectTierColor(EObjectClass tier)
    {
        switch (tier)
        {
            case EObjectClass.B:
                return new Color(0.25f, 0.6f, 1f);
            case EObjectClass.A:
                return new Color(0.7f, 0.35f, 1f);
            case EObjectClass.S:
                return new Color(1f, 0.6f, 0.1f);
            default:
                return new Color(0.75f, 0.75f, 0.75f);
        }
    }

    /// <summary>
    /// Piecewise lerp across the array: t = 0 is the first colour, t = 1 the last, evenly spaced between.
    /// </summary>
    public static Color LerpArray(float t, Color[] colors)
    {
        if (colors == null || colors.Length == 0)
        {
            return Color.white;
        }
        if (colors.Length == 1)
        {
            return colors[0];
        }

        float pos = Mathf.Clamp(t, 0f, 1f) * (colors.Length - 1);
        int index = (int)pos;
        if (index >= colors.Length - 1)
        {
            index = colors.Length - 2;
        }
        return Color.Lerp(colors[index], colors[index + 1], pos - index);
    }
}
