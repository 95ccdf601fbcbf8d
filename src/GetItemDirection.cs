/*
 * Plays a short coin or diamond pickup effect. After showTime real seconds it plays the
 * money-increase sound and hides the effect again. Coins and diamonds run on separate coroutines
 * and can overlap, while a repeat of the same kind restarts its own timer.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 코인, 다이아 획득 연출. 잠시 이펙트를 보여주고 재화가 오르기 시작할 때 사운드.
/// </summary>
public class GetItemDirection : MonoBehaviour
{
    [SerializeField]
    private GameObject coinEffectObj;

    [SerializeField]
    private GameObject diamondEffectObj;

    // PlayerInfo.AddCoin / AddDiamond 의 delay 와 맞춤
    [SerializeField]
    private float showTime = 1.6f;

    private Coroutine coinCoroutine;
    private Coroutine diamondCoroutine;

    private void Awake()
    {
        if (coinEffectObj != null)
        {
            coinEffectObj.SetActive(false);
        }
        if (diamondEffectObj != null)
        {
            diamondEffectObj.SetActive(false);
        }
    }

    public void GetCoin()
    {
        if (coinCoroutine != null)
        {
            // The stopped run never hides the effect, but the new run below resets it.
            StopCoroutine(coinCoroutine);
        }
        coinCoroutine = StartCoroutine(ShowEffect(coinEffectObj));
    }

    public void GetDiamond()
    {
        if (diamondCoroutine != null)
        {
            StopCoroutine(diamondCoroutine);
        }
        diamondCoroutine = StartCoroutine(ShowEffect(diamondEffectObj));
    }

    IEnumerator ShowEffect(GameObject effectObj)
    {
        if (effectObj != null)
        {
            // Toggling off and then on re-enables an effect that is already visible, so its
            // OnEnable work runs again.
            effectObj.SetActive(false);
            effectObj.SetActive(true);
        }

        yield return new WaitForSecondsRealtime(showTime);

        AudioManager.Instance.PlaySFX("ui_money_increase");

        if (effectObj != null)
        {
            effectObj.SetActive(false);
        }
    }
}
