/*
 * Shows a coin gain as "+" and the amount with group separators, taking a child Text when none is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinText : MonoBehaviour
{
    [SerializeField] Text myText;

    private void Awake()
    {
        if(myText == null)
        {
            myText = GetComponentInChildren<Text>();
        }
    }

    public void SetCoin(int coin)
    {
        // "N0" groups digits by the current culture, for example 1200 becomes "+1,200" under
        // English formatting.
        myText.text = "+" + coin.ToString("N0");
    }
}
