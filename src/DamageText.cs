/*
 * Shows a damage number on a child TextMeshPro label with group separators. Both setters return
 * the component so that calls can be chained.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DamageText : MonoBehaviour
{
    [SerializeField] private Text myText;
    [SerializeField] private TextMeshProUGUI myTextPro;

    private void Awake()
    {
        myTextPro = GetComponentInChildren<TextMeshProUGUI>();
    }

    public DamageText SetDamage(long num)
    {
        myTextPro.text = num.ToString("N0");
        return this;
    }

    public DamageText SetColor(Color color)
    {
        return this;
    }
}
