using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// PlayerInfo's saved data. A new one is a new player's data, except for the first costume of each kind,
/// which PlayerInfo.LoadData adds to the owned lists.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public int coin;
    public int crystal;

    public bool isSoundOn = true;
    public bool isMusicOn = true;

    // tutorial flags
    public bool isShowTutorials;
    public bool isShowSecondTutorialsGoShop;
    public bool isShowSecondTutorialsGacha;
    public bool isShowSecondTutorialsGoInventory;
    public bool isShowSecondTutorialsUpgrade;

    // bought in the store
    public bool isRemoveADS;
    public bool isDoubleCoin;
    public List<EStorePack> boughtPackList = new List<EStorePack>();

    public ObscuredInt myBestWave;

    // equipped costumes
    public ECostumeHead myCostumeHead;
    public ECostumeClothes myCostumeClothes;
    public ECostumePants myCostumePants;
    public ECostumeHat myCostumeHat;
    public ECostumeShield myCostumeShield;

    // owned costumes
    public List<ECostumeHead> haveCostumeHeadList = new List<ECostumeHead>();
    public List<ECostumeClothes> haveCostumeClothesList = new List<ECostumeClothes>();
    public List<ECostumePants> haveCostumePantsList = new List<ECostumePants>();
    public List<ECostumeHat> haveCostumeHatList = new List<ECostumeHat>();
    public List<ECostumeShield> haveCostumeShieldList = new List<ECostumeShield>();

    // ads watched for each costume, indexed by the costume's key
    public List<int> costumeHeadADCountList = new List<int>();
    public List<int> costumeClothesADCountList = new List<int>();
    public List<int> costumePantsADCountList = new List<int>();
    public List<int> costumeHatADCountList = new List<int>();
    public List<int> costumeShieldADCountList = new List<int>();

    // stage numbers whose boss is beaten (stage n ends at level n * 10)
    public List<int> clearStageList = new List<int>();

    // when each reward video is ready again, as UTC ticks, indexed by ERewardVideo
    public List<long> rewardVideoReadyTimeList = new List<long>();
}
