/*
 * Mirrors the player's displayed coin and crystal totals into two Text labels. OnEnable writes
 * both and caches the values. LateUpdate compares each cached value with PlayerInfo's SHOWCOIN and
 * SHOWCRYSTAL every frame and rewrites only the label that changed, formatting with "N0" so that
 * 12345 shows with group separators.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 메인 Canvas의 Top Panel의 금액(왕관, 보석) 스크립트
/// </summary>
public class MainTopInfoUI : MonoBehaviour
{
    [SerializeField]
    private Text coinText;              // 보유 코인 텍스트

    [SerializeField]
    private Text crystalText;           // 보유 보석 텍스트

    /// <summary>
    /// These caches hold the last value written, so the label text is reassigned only on a change
    /// and not every frame.
    /// </summary>
    int prevCoin;       // 보유 코인 체크
    int prevCrystal;    // 보유 보석 체크

    private void OnEnable()
    {
        prevCoin = PlayerInfo.Instance.SHOWCOIN;
        prevCrystal = PlayerInfo.Instance.SHOWCRYSTAL;

        coinText.text = PlayerInfo.Instance.SHOWCOIN.ToString("N0");
        crystalText.text = PlayerInfo.Instance.SHOWCRYSTAL.ToString("N0");
    }

    void LateUpdate()
    {
        if (prevCoin != PlayerInfo.Instance.SHOWCOIN && coinText != null)
        {
            coinText.text = PlayerInfo.Instance.SHOWCOIN.ToString("N0");

            prevCoin = PlayerInfo.Instance.SHOWCOIN;
        }

        if (prevCrystal != PlayerInfo.Instance.SHOWCRYSTAL && crystalText != null)
        {

            crystalText.text = PlayerInfo.Instance.SHOWCRYSTAL.ToString("N0");

            prevCrystal = PlayerInfo.Instance.SHOWCRYSTAL;
        }

    }
}
