// Stands in for TextMesh Pro's text components and color gradient asset (namespace TMPro): text, gradient preset, font material.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_ColorGradient : ScriptableObject
    {
        public Color topLeft = Color.white;
        public Color topRight = Color.white;
        public Color bottomLeft = Color.white;
        public Color bottomRight = Color.white;
    }

    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_text = "";
        [SerializeField] TMP_ColorGradient m_fontColorGradientPreset;
        Material m_fontMaterial;

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        // The gradient asset assigned to the text; null until one is assigned.
        public TMP_ColorGradient colorGradientPreset
        {
            get { return m_fontColorGradientPreset; }
            set { m_fontColorGradientPreset = value; }
        }

        // The text's own material instance, created on first read.
        public Material fontMaterial
        {
            get
            {
                if (m_fontMaterial == null)
                    m_fontMaterial = new Material(Shader.Find("TextMeshPro/Distance Field"));
                return m_fontMaterial;
            }
            set { m_fontMaterial = value; }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
