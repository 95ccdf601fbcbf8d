/*
 * Shows a message in a Text and applies the current language font; Awake falls back to this
 * object's Text when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class Message : MonoBehaviour
{
    [SerializeField]
    private Text myText;        // UI_Game_Manager에서 Instantiate해서 사용된다

    private void Awake()
    {
        if (myText == null)
        {
            myText = GetComponent<Text>();
        }
    }

    public void SetText(string msg)
    {
        myText.text = msg;
        myText.font = LanguageManager.instance.getLanguageFont();
    }
}
