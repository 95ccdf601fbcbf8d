// Stands in for the GhostSprites sprite-trail component: it holds the trail settings and materials but renders nothing.
using System.Collections.Generic;
using UnityEngine;

public class GhostSprites : MonoBehaviour
{
    public Color color;
    public bool isEnable;
    public int trailSize;
    public int spacing;

    List<Material> materials = new List<Material>();

    public void AddToMaterialList(Material material)
    {
        materials.Add(material);
    }
}
