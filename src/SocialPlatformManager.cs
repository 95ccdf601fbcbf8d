/*
 * Keeps one object across scenes; Instance creates it on first use. The object passes leaderboard
 * and achievement requests to GameServices under fixed ids.
 */
using UnityEngine;

/// <summary>
/// 리더보드, 업적 (GameServices)
/// </summary>
public class SocialPlatformManager : MonoBehaviour
{
    private static SocialPlatformManager sInstance;

    public static SocialPlatformManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject gameObj = new GameObject("@SocialPlatformManager");
                sInstance = gameObj.AddComponent<SocialPlatformManager>();
            }
            return sInstance;
        }
    }

    private const string LEADERBOARD_SCORE = "leaderboard_score";
    private const string ACHIEVEMENT_STAGE_CLEAR = "achievement_stage_clear_{0}";
    private const string ACHIEVEMENT_LEGENDARY_WEAPON = "achievement_legendary_weapon";

    private void Awake()
    {
        // Any later object placed in a scene destroys itself, so only one stays.
        if (sInstance == null || sInstance == this)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void ShowLeaderBoard()
    {
        GameServices.ShowLeaderboard();
    }

    public void ShowAchievements()
    {
        GameServices.ShowAchievements();
    }

    public void ScoreReport(int score)
    {
        // The int score widens to the long that GameServices.ReportScore takes.
        GameServices.ReportScore(LEADERBOARD_SCORE, score);
    }

    /// <summary>
    /// 보스를 잡고 스테이지를 넘어갈 때 (stageNum 은 클리어한 스테이지)
    /// </summary>
    public void WaveClearAchievementCheck(int stageNum)
    {
        // The stage number fills the id's placeholder, so stageNum 3 unlocks
        // "achievement_stage_clear_3".
        GameServices.UnlockAchievement(string.Format(ACHIEVEMENT_STAGE_CLEAR, stageNum));
    }

    public void GetLegendaryWeapon()
    {
        GameServices.UnlockAchievement(ACHIEVEMENT_LEGENDARY_WEAPON);
    }
}
