using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// The player's saved data (coins, diamonds, settings, tutorials, costumes, stages, store purchases and
/// reward-video cool-downs) and the calls that change it. Kept across scenes.
/// </summary>
public class PlayerInfo : MonoBehaviour
{
    #region Instance
    private static PlayerInfo sInstance;

    public static PlayerInfo Instance
    {
        get
        {
            // None yet: create one; its Awake loads the saved data.
            if (sInstance == null)
            {
                GameObject gameObj = new GameObject("@PlayerInfo");
                sInstance = gameObj.AddComponent<PlayerInfo>();
            }
            return sInstance;
        }
    }
    #endregion

    private const string SAVE_KEY = "PLAYERINFO";

    [SerializeField] public PlayerData myData;

    /// <summary>
    /// The stage picked in GameStartPopup (stage n starts at level n * 10 + 1); -1 is the in-game tutorial. Not saved.
    /// </summary>
    public int selectStageNum;

    /// <summary>
    /// A change of coins or diamonds that the shown value has not finished: it starts at startTime
    /// and moves over duration seconds.
    /// </summary>
    private class ShowChange
    {
        public int amount;
        public float startTime;
        public float duration;
    }

    private List<ShowChange> coinChanges = new List<ShowChange>();
    private List<ShowChange> crystalChanges = new List<ShowChange>();
    private float showTime;     // unscaled seconds since Awake

    /// <summary>
    /// Coins as the counters show them: each AddCoin reaches them after its delay, over its duration.
    /// </summary>
    public int SHOWCOIN
    {
        get { return myData.coin - GetUnshownAmount(coinChanges); }
    }

    /// <summary>
    /// Diamonds as the counters show them, like SHOWCOIN.
    /// </summary>
    public int SHOWCRYSTAL
    {
        get { return myData.crystal - GetUnshownAmount(crystalChanges); }
    }

    private void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;

            // Kept across scene loads.
            DontDestroyOnLoad(gameObject);

            LoadData();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        showTime += Time.unscaledDeltaTime;
        coinChanges.RemoveAll(c => showTime >= c.startTime + c.duration);
        crystalChanges.RemoveAll(c => showTime >= c.startTime + c.duration);
    }

    #region Coin, Diamond
    /// <summary>
    /// Adds coins (negative to spend). save: save now. The shown value moves after delay over duration seconds.
    /// </summary>
    public void AddCoin(int amount, bool save, float delay = 0f, float duration = 0f)
    {
        myData.coin += amount;
        AddShowChange(coinChanges, amount, delay, duration);
        if (save)
        {
            SaveData();
        }
    }

    /// <summary>
    /// Adds diamonds (negative to spend), like AddCoin.
    /// </summary>
    public void AddDiamond(int amount, bool save, float delay = 0f, float duration = 0f)
    {
        myData.crystal += amount;
        AddShowChange(crystalChanges, amount, delay, duration);
        if (save)
        {
            SaveData();
        }
    }

    private void AddShowChange(List<ShowChange> changes, int amount, float delay, float duration)
    {
        if (delay <= 0f && duration <= 0f)
        {
            return;
        }
        ShowChange change = new ShowChange();
        change.amount = amount;
        change.startTime = showTime + Mathf.Max(delay, 0f);
        change.duration = Mathf.Max(duration, 0f);
        changes.Add(change);
    }

    private int GetUnshownAmount(List<ShowChange> changes)
    {
        double rest = 0;
        for (int i = 0; i < changes.Count; i++)
        {
            ShowChange change = changes[i];
            float done;
            if (showTime < change.startTime)
            {
                done = 0f;
            }
            else if (change.duration > 0f)
            {
                done = Mathf.Clamp((showTime - change.startTime) / change.duration, 0f, 1f);
            }
            else
            {
                done = 1f;
            }
            rest += change.amount * (1.0 - done);
        }
        return (int)Math.Round(rest);
    }
    #endregion

    #region Stage
    /// <summary>
    /// True when stage stageNum's boss (level stageNum * 10) is beaten, which opens stage stageNum.
    /// </summary>
    public bool IsClearStage(int stageNum)
    {
        return myData.clearStageList.Contains(stageNum);
    }

    public void ClearStage(int stageNum)
    {
        if (!myData.clearStageList.Contains(stageNum))
        {
            myData.clearStageList.Add(stageNum);
        }
        SaveData();
    }
    #endregion

    #region Sound
    public void SoundOn()
    {
        myData.isSoundOn = true;
        SaveData();
    }

    public void SoundOff()
    {
        myData.isSoundOn = false;
        SaveData();
    }

    public void MusicOn()
    {
        myData.isMusicOn = true;
        SaveData();
    }

    public void MusicOff()
    {
        myData.isMusicOn = false;
        SaveData();
    }
    #endregion

    #region Costume
    // BuyCostume only marks the costume owned (and saves); the callers take the money.
    // ShowCostumeAD counts one watched ad and returns true once the count reaches the price,
    // which for an ADVERTISEMENT costume is the number of ads.

    public bool IsHaveCostume(ECostumeHead key)
    {
        return myData.haveCostumeHeadList.Contains(key);
    }

    public void BuyCostume(ECostumeHead key)
    {
        AddCostume(myData.haveCostumeHeadList, key);
    }

    public bool ShowCostumeAD(ECostumeHead key)
    {
        return CountCostumeAD(myData.costumeHeadADCountList, (int)key, DataManager.Instance.GetCostumeHead(key).price);
    }

    public int GetShowCostumeADCount(ECostumeHead key)
    {
        return GetAt(myData.costumeHeadADCountList, (int)key);
    }

    public bool IsHaveCostume(ECostumeClothes key)
    {
        return myData.haveCostumeClothesList.Contains(key);
    }

    public void BuyCostume(ECostumeClothes key)
    {
        AddCostume(myData.haveCostumeClothesList, key);
    }

    public bool ShowCostumeAD(ECostumeClothes key)
    {
        return CountCostumeAD(myData.costumeClothesADCountList, (int)key, DataManager.Instance.GetCostumeClothes(key).price);
    }

    public int GetShowCostumeADCount(ECostumeClothes key)
    {
        return GetAt(myData.costumeClothesADCountList, (int)key);
    }

    public bool IsHaveCostume(ECostumePants key)
    {
        return myData.haveCostumePantsList.Contains(key);
    }

    public void BuyCostume(ECostumePants key)
    {
        AddCostume(myData.haveCostumePantsList, key);
    }

    public bool ShowCostumeAD(ECostumePants key)
    {
        return CountCostumeAD(myData.costumePantsADCountList, (int)key, DataManager.Instance.GetCostumePants(key).price);
    }

    public int GetShowCostumeADCount(ECostumePants key)
    {
        return GetAt(myData.costumePantsADCountList, (int)key);
    }

    public bool IsHaveCostume(ECostumeHat key)
    {
        return myData.haveCostumeHatList.Contains(key);
    }

    public void BuyCostume(ECostumeHat key)
    {
        AddCostume(myData.haveCostumeHatList, key);
    }

    public bool ShowCostumeAD(ECostumeHat key)
    {
        return CountCostumeAD(myData.costumeHatADCountList, (int)key, DataManager.Instance.GetCostumeHat(key).price);
    }

    public int GetShowCostumeADCount(ECostumeHat key)
    {
        return GetAt(myData.costumeHatADCountList, (int)key);
    }

    public bool IsHaveCostume(ECostumeShield key)
    {
        return myData.haveCostumeShieldList.Contains(key);
    }

    public void BuyCostume(ECostumeShield key)
    {
        AddCostume(myData.haveCostumeShieldList, key);
    }

    public bool ShowCostumeAD(ECostumeShield key)
    {
        return CountCostumeAD(myData.costumeShieldADCountList, (int)key, DataManager.Instance.GetCostumeShield(key).price);
    }

    public int GetShowCostumeADCount(ECostumeShield key)
    {
        return GetAt(myData.costumeShieldADCountList, (int)key);
    }

    private void AddCostume<T>(List<T> haveList, T key)
    {
        if (!haveList.Contains(key))
        {
            haveList.Add(key);
        }
        SaveData();
    }

    private bool CountCostumeAD(List<int> countList, int index, int price)
    {
        SetAt(countList, index, GetAt(countList, index) + 1);
        SaveData();
        return GetAt(countList, index) >= price;
    }
    #endregion

    #region Store
    public bool IsBoughtPackge(EStorePack pack)
    {
        return myData.boughtPackList.Contains(pack);
    }

    public bool IsBuyStarterPack()
    {
        return IsBoughtPackge(EStorePack.STARTER);
    }

    /// <summary>
    /// Records a paid pack (called by the billing wrapper) and saves.
    /// </summary>
    public void BuyPackage(EStorePack pack)
    {
        if (!myData.boughtPackList.Contains(pack))
        {
            myData.boughtPackList.Add(pack);
        }
        SaveData();
    }

    /// <summary>
    /// Time left until the reward video can be watched again, as "mm:ss"; "00:00" when ready.
    /// </summary>
    public string GetRewardVideoLeftCoolTime(ERewardVideo type)
    {
        long readyTicks = GetAt(myData.rewardVideoReadyTimeList, (int)type);
        TimeSpan left = new DateTime(readyTicks, DateTimeKind.Utc) - DateTime.UtcNow;
        int seconds = (int)Math.Ceiling(left.TotalSeconds);
        if (seconds <= 0)
        {
            return "00:00";
        }
        return string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// Starts the reward video's cool-down: ready again minutes from now (0: at once). Saves.
    /// </summary>
    public void ShowAdsDiamondRewardVideo(ERewardVideo type, int minutes)
    {
        SetAt(myData.rewardVideoReadyTimeList, (int)type, DateTime.UtcNow.AddMinutes(minutes).Ticks);
        SaveData();
    }
    #endregion

    private static T GetAt<T>(List<T> list, int index)
    {
        return index < list.Count ? list[index] : default(T);
    }

    private static void SetAt<T>(List<T> list, int index, T value)
    {
        while (list.Count <= index)
        {
            list.Add(default(T));
        }
        list[index] = value;
    }

    #region Save, Load
    public void SaveData()
    {
        if (myData == null)
        {
            Debug.Log("myData is Null");
            return;
        }

        string savedObj = JsonUtility.ToJson(myData);
        ObscuredPrefs.SetString(SAVE_KEY, savedObj);
        ObscuredPrefs.Save();
    }

    public void LoadData()
    {
        string loadData = ObscuredPrefs.GetString(SAVE_KEY);
        if (string.IsNullOrEmpty(loadData) == false)
        {
            myData = JsonUtility.FromJson<PlayerData>(loadData);
        }
        else
        {
            // A new player owns and wears the first costume of each kind.
            myData = new PlayerData();
            myData.haveCostumeHeadList.Add(ECostumeHead.HEAD_01);
            myData.haveCostumeClothesList.Add(ECostumeClothes.CLOTHES_01);
            myData.haveCostumePantsList.Add(ECostumePants.PANTS_01);
            myData.haveCostumeHatList.Add(ECostumeHat.HAT_01);
            myData.haveCostumeShieldList.Add(ECostumeShield.SHIELD_01);

            myData.myCostumeHead = ECostumeHead.HEAD_01;
            myData.myCostumeClothes = ECostumeClothes.CLOTHES_01;
            myData.myCostumePants = ECostumePants.PANTS_01;
            myData.myCostumeHat = ECostumeHat.HAT_01;
            myData.myCostumeShield = ECostumeShield.SHIELD_01;

            SaveData();
        }
    }
    #endregion
}
