using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// On a free reward's cool-down object: shows the time left until the reward video is ready again and, when it is,
/// brings back the ready object, hides itself and calls onReady (the store's ...AdButtonOn).
/// </summary>
public class RewardVideoCoolTime : MonoBehaviour
{
    [SerializeField] private ERewardVideo rewardVideo;
    [SerializeField] private Text coolTimeText;
    [SerializeField] private GameObject readyObj;
    [SerializeField] private UnityEvent onReady;

    private void Update()
    {
        string leftTime = PlayerInfo.Instance.GetRewardVideoLeftCoolTime(rewardVideo);
        coolTimeText.text = leftTime;
        if (leftTime == "00:00")
        {
            readyObj.SetActive(true);
            gameObject.SetActive(false);
            onReady.Invoke();
        }
    }
}
