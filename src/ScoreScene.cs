/*
 * On every enable, resets the groups to transparent and fades them in. The character fades first
 * after 0.2 s, then each group in order, 0.15 s apart from 0.9 s, so the third starts at 1.2 s.
 */
using UnityEngine;
using DG.Tweening;

public class ScoreScene : MonoBehaviour
{
    [SerializeField] CanvasGroup[] canvasGroups;
    [SerializeField] CanvasGroup characterTrans;

    private void OnEnable()
    {
        characterTrans.alpha = 0f;
        characterTrans.DOFade(1f, 0.4f).SetDelay(0.2f);

        for (int count = 0; count < canvasGroups.Length; count++)
        {
            canvasGroups[count].alpha = 0f;
            canvasGroups[count].DOFade(1f, 0.4f).SetDelay(0.9f + count * 0.15f);
        }
    }
}
