/*
 * Runs the store screen. On enable it refreshes the sold-out and ad-cooldown states. Offer buttons
 * open storePopup with the matching purchase method as its callback. Coin and diamond purchases
 * check the balance, deduct it, roll weapons from rank lists built in Awake, add them to the
 * inventory and show the reveal overlay. Real-money purchases go through IapManager, and the
 * matching *Success methods grant the rewards. getWeaponList holds the weapons from the latest
 * grant, and ShowNext hands them to gachaSystem one by one until it is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_Store : MonoBehaviour
{
    /// <summary>
    /// The reveal overlay. Awake and OnEnable hide it, WeaponGetDirection shows it and GachaOk
    /// hides it again.
    /// </summary>
    [SerializeField] private GameObject gachaDirectionObj;
    [SerializeField] private Image blackImage;
    [SerializeField] private GachaSystem gachaSystem;
    [SerializeField] private GetItemDirection getItemDirectionManager;
    /// <summary>
    /// These objects are hidden in OnEnable once IsBuyStarterPack reports true. Nothing in this
    /// class shows them again.
    /// </summary>
    [SerializeField] private GameObject[] starterPacks;

    [SerializeField] private GameObject noAdsBtn;
    [SerializeField] private GameObject noAdsSoldout;

    [SerializeField] private GameObject coinDoubleBtn;
    [SerializeField] private GameObject coinDoubleSoldout;

    [SerializeField] private GameObject packStarterBtn;
    [SerializeField] private GameObject packStarterSoldout;

    [SerializeField] private GameObject packKnightBtn;
    [SerializeField] private GameObject packKnightSoldout;
    
    [SerializeField] private GameObject packRoyalBtn;
    [SerializeField] private GameObject packRoyalSoldout;

    [SerializeField] private Button freeDiaBtn;
    [SerializeField] private Button freeGoldBtn;
    [SerializeField] private Button freeExpenGoldBtn;
    [SerializeField] private GameObject freeDiaBtnObj;
    [SerializeField] private GameObject freeDiaCoolObj;
    [SerializeField] private GameObject freeGoldBoxBtnObj;
    [SerializeField] private GameObject freeGoldBoxCoolObj;
    [SerializeField] private GameObject freeExpenGoldBoxBtnObj;
    [SerializeField] private GameObject freeExpenGoldBoxCoolObj;

    
    [SerializeField] 
    private StorePopup storePopup;
    
    /// <summary>
    /// Each StoreInfo is passed to storePopup.SetPopup together with the method that pays for that
    /// offer.
    /// </summary>
    [SerializeField] 
    private StoreInfo woodBox;  
    [SerializeField] private StoreInfo wood10Box;
    [SerializeField] private StoreInfo sliverBox;
    [SerializeField] private StoreInfo sliver10Box;
    [SerializeField] private StoreInfo goldBox;
    [SerializeField] private StoreInfo gold10Box;
    [SerializeField] private StoreInfo goldSmall;
    [SerializeField] private StoreInfo goldMiddle;
    [SerializeField] private StoreInfo goldLarge;
    
    [SerializeField] private StoreInfo package_starter;
    [SerializeField] private StoreInfo package_knight;
    [SerializeField] private StoreInfo package_royal;
    
    /// <summary>
    /// Filled once in Awake from each weapon's class. The random pickers index into them, so a list
    /// the picker reaches must not be empty.
    /// </summary>
    private List<EWeapon> cRankList = new List<EWeapon>();
    private List<EWeapon> bRankList = new List<EWeapon>();
    private List<EWeapon> aRankList = new List<EWeapon>();
    private List<EWeapon> sRankList = new List<EWeapon>();

    /// <summary>
    /// Each grant clears and refills this list, and ShowNext removes entries from the front. A new
    /// purchase therefore replaces any weapons that were not yet revealed. The inventory already
    /// holds them by then.
    /// </summary>
    private List<EWeapon> getWeaponList = new List<EWeapon>();

    /// <summary>
    /// Delay and length of the counter animation for coins and diamonds that are granted. Spending
    /// always passes 0f and 0.2f instead.
    /// </summary>
    private float delay = 1.6f;
    private float duration = 0.6f;

    private void Awake()
    {
        // Looks up weapon ids 0 to 15 and sorts each into the list for its class. A class other
        // than C, B, A or S puts the weapon in no list.
        int allWeapon = 16;
        for (int i = 0; i < allWeapon; i++)
        {
            switch (DataManager.Instance.GetWeaponData((EWeapon)i).weaponClass)
            {
                case EObjectClass.C:
                    cRankList.Add((EWeapon)i);
                    break;
                case EObjectClass.B:
                    bRankList.Add((EWeapon)i);
                    break;
                case EObjectClass.A:
                    aRankList.Add((EWeapon)i);
                    break;
                case EObjectClass.S:
                    sRankList.Add((EWeapon)i);
                    break;
            }
        }

        gachaDirectionObj.SetActive(false);
    }

    private void PaymentSound()
    {
        AudioManager.Instance.PlaySFX("ui_payment_cost");
    }
    
    /// <summary>
    /// Shows exactly one of the button and its sold-out marker.
    /// </summary>
    public void NoAdsCheck()
    {
        if (PlayerInfo.Instance.myData.isRemoveADS)
        {
            noAdsBtn.SetActive(false);
            noAdsSoldout.SetActive(true);
        }
        else
        {
            noAdsBtn.SetActive(true);
            noAdsSoldout.SetActive(false);
        }
    }
    
    public void DoubleCoinCheck()
    {
        if (PlayerInfo.Instance.myData.isDoubleCoin)
        {
            coinDoubleBtn.SetActive(false);
            coinDoubleSoldout.SetActive(true);
        }
        else
        {
            coinDoubleBtn.SetActive(true);
            coinDoubleSoldout.SetActive(false);
        }
    }

    /// <summary>
    /// Checks each of the three packs on its own, so any mix of sold-out states can show.
    /// </summary>
    public void PackCheck()
    {
        if (PlayerInfo.Instance.IsBoughtPackge(EStorePack.KNIGHT))
        {
            packKnightBtn.SetActive(false);
            packKnightSoldout.SetActive(true);
        }
        else
        {
            packKnightBtn.SetActive(true);
            packKnightSoldout.SetActive(false);
        }
        
        if (PlayerInfo.Instance.IsBoughtPackge(EStorePack.STARTER))
        {
            packStarterBtn.SetActive(false);
            packStarterSoldout.SetActive(true);
        }
        else
        {
            packStarterBtn.SetActive(true);
            packStarterSoldout.SetActive(false);
        }
        
        if (PlayerInfo.Instance.IsBoughtPackge(EStorePack.ROYAL))
        {
            packRoyalBtn.SetActive(false);
            packRoyalSoldout.SetActive(true);
        }
        else
        {
            packRoyalBtn.SetActive(true);
            packRoyalSoldout.SetActive(false);
        }

    }
    
    public void Restore()
    {
        IapManager.Instance.RestoreCheck();
    }
    
    public void BuyNoADS()
    {
        IapManager.Instance.BuyNoADS();
    }
    
    public void BuyCoinDouble()
    {
        IapManager.Instance.BuyCoinDouble();
    }

    /// <summary>
    /// Runs every time the store opens, so purchases made elsewhere show up as sold out.
    /// </summary>
    private void OnEnable()
    {
        NoAdsCheck();
        PackCheck();
        DoubleCoinCheck();

        // Drops any weapons left unrevealed from an earlier visit.
        getWeaponList.Clear();

        gachaDirectionObj.SetActive(false);
        // Any cooldown text other than "00:00" counts as still cooling down. This only switches to
        // the cooldown state. When the cooldown has ended, the objects are left as they were.
        if (PlayerInfo.Instance.GetRewardVideoLeftCoolTime(ERewardVideo.FREE_DIAMOND) != "00:00")
        {
            freeDiaBtnObj.SetActive(false);
            freeDiaCoolObj.SetActive(true);
            DiaAdButtonOff();
        }

        if (PlayerInfo.Instance.GetRewardVideoLeftCoolTime(ERewardVideo.FREE_GOLDBOX) != "00:00")
        {
            freeGoldBoxBtnObj.SetActive(false);
            freeGoldBoxCoolObj.SetActive(true);
            GoldBoxAdButtonOff();
        }
        
        if (PlayerInfo.Instance.GetRewardVideoLeftCoolTime(ERewardVideo.FREE_EXPENSIVEGOLDBOX) != "00:00")
        {
            freeExpenGoldBoxBtnObj.SetActive(false);
            freeExpenGoldBoxCoolObj.SetActive(true);
            ExpenGoldBoxAdButtonOff();
        }

        // A starter pack purchase hides every entry in starterPacks.
        if (PlayerInfo.Instance.IsBuyStarterPack())
        {
            foreach (var starterpack in starterPacks)
            {
                starterpack.SetActive(false);
            }
        }
    }

    public void WoodBoxTutorial()
    {
        TutoGacha();
    }

    /// <summary>
    /// 튜토리얼 나무랑 나무 한팩용
    /// </summary>
    public void TutoGacha()
    {
        AudioManager.PlayButtonClick();
        // Costs the same 1000 coins as a wood box but always grants SWORD_01, with no roll and no
        // analytics event.
        int needCoin = 1000;
        if (IsMoreHaveCoin(needCoin) == false)
        {
            return;
        }
        PlayerInfo.Instance.AddCoin(-needCoin, true, 0f, 0.2f);
        getWeaponList.Clear();
        getWeaponList.Add(EWeapon.SWORD_01);
        // The list holds one entry here, so the loop adds exactly one sword.
        for (int i = 0; i < getWeaponList.Count; i++)
        {
            InventoryManager.Instance.AddNewWeapon(getWeaponList[i], 1);
        }
        StartCoroutine(WeaponGetDirection());
        PaymentSound();
        gachaSystem.SetWoodBox();
    }
    
    /// <summary>
    /// Opening the popup spends nothing. Payment happens only when the popup calls GoldGacha1000.
    /// The other box and coin methods below pair the same way.
    /// </summary>
    public void WoodBox()
    {
        storePopup.gameObject.SetActive(true);
        storePopup.SetPopup(woodBox, GoldGacha1000);
        storePopup.ParticleStarOn();
    }

    public void Wood10Box()
    {
        storePopup.gameObject.SetActive(true);
        storePopup.SetPopup(wood10Box, GoldGacha10000);
        storePopup.ParticleStarOn();
    }

    public void SilverBox()
    {
        storePopup.gameObject.SetActive(true);
        storePopup.SetPopup(sliverBox, GoldGacha5000Expensive);
        storePopup.ParticleStarOn();
    }

    public void Silver10Box()
    {
        storePopup.gameObject.SetActive(true);
        storePopup.SetPopup(sliver10Box, GoldGacha50000Expensive);
        storePopup.ParticleStarOn();
    }
    
    public void GoldBox()
    {
        storePopup.gameObject.SetActive(true);
        storePopup.SetPopup(goldBox, DiamondGachaOne);
        storePopup.ParticleStarOn();
    }

    public void Gold10Box()
    {
        storePopup.gameObject.SetActive(true);
        storePopup.SetPopup(gold10Box, DiamondGachaEleven);
        storePopup.ParticleStarOn();
    }

    public void GoldSmall()
    {
        storePopup.gameObject.SetActive(true);
        storePopup.SetPopup(goldSmall, BuyCoinSmall);
        storePopup.ParticleStarOn();
    }

    public void GoldMiddle()
    {
        storePopup.gameObject.SetActive(true);
        storePopup.SetPopup(goldMiddle, BuyCoinMiddle);
        storePopup.ParticleStarOn();
    }
    
    public void GoldLarge()
    {
        storePopup.gameObject.SetActive(true);
        storePopup.SetPopup(goldLarge, BuyCoinLarge);
        storePopup.ParticleStarOn();
    }

    /// <summary>
    /// Order of steps: check the balance, deduct, grant, play the sound, set the box visuals, log
    /// the event. When the check fails, a message shows and nothing is spent.
    /// </summary>
    public void GoldGacha1000()
    {
        AudioManager.PlayButtonClick();
        int needCoin = 1000;
        if (IsMoreHaveCoin(needCoin) == false)
        {
            return;
        }
        PlayerInfo.Instance.AddCoin(-needCoin, true, 0f, 0.2f);
        
        // Paying 10000 coins for the ten-coin box yields 11 rolls, against 1 roll for 1000.
        GetWeaponNORMAL_EPIC(1);

        PaymentSound();

        gachaSystem.SetWoodBox();
        GoogleAnalyticsV3.instance.LogEvent("골드소비", "상자", "1 나무상자", 1L);
    }
    
    public void GoldGacha10000()
    {
        AudioManager.PlayButtonClick();
        int needCoin = 10000;
        if (IsMoreHaveCoin(needCoin) == false)
        {
            return;
        }
        
        PlayerInfo.Instance.AddCoin(-needCoin, true, 0f, 0.2f);
        
        GetWeaponNORMAL_EPIC(11);

        PaymentSound();
        
        gachaSystem.SetWoodBox();
        GoogleAnalyticsV3.instance.LogEvent("골드소비", "상자", "11 나무상자", 1L);
    }

    /// <summary>
    /// Rolls count weapons from the C-to-A table. Duplicates are allowed. Each weapon is added to
    /// the inventory and the overlay starts.
    /// </summary>
    private void GetWeaponNORMAL_EPIC(int count)
    {
        getWeaponList.Clear();
        for (int i = 0; i < count; i++)
        {
            getWeaponList.Add(GetRandomWeapon_C_A());
        }

        for (int i = 0; i < getWeaponList.Count; i++)
        {
            InventoryManager.Instance.AddNewWeapon(getWeaponList[i], 1);
        }

        StartCoroutine(WeaponGetDirection());
    }
    
    /// <summary>
    /// Silver box: 5000 coins for one roll from the B-to-S table. The 50000-coin version rolls 11.
    /// </summary>
    public void GoldGacha5000Expensive()
    {
        AudioManager.PlayButtonClick();
        int needCoin = 5000;
        if (IsMoreHaveCoin(needCoin) == false)
        {
            return;
        }
        PlayerInfo.Instance.AddCoin(-needCoin, true, 0f, 0.2f);

        GetWeaponEPIC_UNIQUE(1);

        PaymentSound();

        gachaSystem.SetSilverBox();
        GoogleAnalyticsV3.instance.LogEvent("골드소비", "상자", "1 실버상자", 1L);
    }
    
    /// <summary>
    /// This version plays no button click before the balance check.
    /// </summary>
    public void GoldGacha50000Expensive()
    {
        int needCoin = 50000;
        if (IsMoreHaveCoin(needCoin) == false)
        {
            return;
        }
        
        PlayerInfo.Instance.AddCoin(-needCoin, true, 0f, 0.2f);

        GetWeaponEPIC_UNIQUE(11);
        
        PaymentSound();

        gachaSystem.SetSilverBox();
        GoogleAnalyticsV3.instance.LogEvent("골드소비", "상자", "11 실버상자", 1L);
    }

    private void GetWeaponEPIC_UNIQUE(int count)
    {
        getWeaponList.Clear();
        for (int i = 0; i < count; i++)
        {
            getWeaponList.Add(GetRandomWeapon_B_S());
        }

        for (int i = 0; i < getWeaponList.Count; i++)
        {
            InventoryManager.Instance.AddNewWeapon(getWeaponList[i], 1);
        }
                
        StartCoroutine(WeaponGetDirection());
    }

    /// <summary>
    /// Gold box: 100 diamonds for one S-rank roll, or 1000 for eleven in DiamondGachaEleven.
    /// </summary>
    public void DiamondGachaOne()
    {
        int needDiamond = 100;
        if (IsMoreHaveDiamond(needDiamond) == false)
        {
            return;
        }
        PlayerInfo.Instance.AddDiamond(-needDiamond, true, 0f, 0.2f);

        GetWeaponLEGENDARY(1);

        PaymentSound();

        gachaSystem.SetGoldBox();
        GoogleAnalyticsV3.instance.LogEvent("골드소비", "다이아", "1 골드상자", 1L);
    }
    
    public void DiamondGachaEleven()
    {
        var needDiamond = 1000;
        if (IsMoreHaveDiamond(needDiamond) == false)
        {
            return;
        }
        PlayerInfo.Instance.AddDiamond(-needDiamond, true, 0f, 0.2f);
        
        GetWeaponLEGENDARY(11);

        PaymentSound();

        gachaSystem.SetGoldBox();
        GoogleAnalyticsV3.instance.LogEvent("골드소비", "다이아", "11 골드상자", 1L);
    }
    
    /// <summary>
    /// Only S-rank weapons. GetLegendaryWeapon is called once per grant, whether count is 1 or 11.
    /// </summary>
    private void GetWeaponLEGENDARY(int count)
    {
        getWeaponList.Clear();
        for (int i = 0; i < count; i++)
        {
            getWeaponList.Add(GetRandomWeapon_S());
        }

        for (int i = 0; i < getWeaponList.Count; i++)
        {
            InventoryManager.Instance.AddNewWeapon(getWeaponList[i], 1);
        }

        StartCoroutine(WeaponGetDirection());
        
        SocialPlatformManager.Instance.GetLegendaryWeapon();
    }

    /// <summary>
    /// A realtime wait, so the delay runs even while Time.timeScale is 0. With a zero delay the
    /// coroutine sets up the overlay before StartCoroutine returns, in the same frame.
    /// </summary>
    private IEnumerator WeaponGetDirection(float startDelay = 0)
    {
        if (startDelay != 0)
        {
            yield return new WaitForSecondsRealtime(startDelay);
        }
                
        // 획득 연출 보여주기
        gachaDirectionObj.SetActive(true);
        // Starts fully transparent and fades to 70 % black over 0.2 s, behind the reveal.
        blackImage.color = new Color(0, 0, 0, 0);
        blackImage.DOColor(new Color(0, 0, 0, 0.7f), 0.2f);
    }

    /// <summary>
    /// Each call reveals the oldest remaining weapon and removes it. The call that finds the list
    /// empty closes gachaSystem. If the inventory tutorial flag is set, that call also starts the
    /// tutorial.
    /// </summary>
    public void ShowNext()
    {
        if (getWeaponList.Count > 0)
        {
            gachaSystem.ShowNextWeapon(getWeaponList[0]);
            getWeaponList.RemoveAt(0);
            AudioManager.Instance.PlaySFX("ui_gacha_next_weapon");
        }
        else
        {
            gachaSystem.gameObject.SetActive(false);
            AudioManager.Instance.PlaySFX("ui_popup_close");
            if (PlayerInfo.Instance.myData.isShowSecondTutorialsGoInventory)
            {
                UIMainManager.Instance.TutorialGoInvenStart();
            }
        }
    }

    private EWeapon GetRandomWeapon_B_S()
    {
        // The roll is in [0, 100]. Up to 4.5 gives S (about 4.5 %), up to 40 gives A (about 35.5
        // %), and the rest gives B (about 60 %). Example: a roll of 30 picks a random A-rank
        // weapon.
        float rand = UnityEngine.Random.Range(0f, 100f);
        EWeapon weaponType;
        if (rand <= 4.5f)
        {
            weaponType = sRankList[UnityEngine.Random.Range(0, sRankList.Count)];
            Debug.Log("s Rank 무기 spawn");
        }
        else if (rand <= 40f)
        {
            weaponType = aRankList[UnityEngine.Random.Range(0, aRankList.Count)];
            Debug.Log("A Rank 무기 spawn");
        }
        else
        {
            weaponType = bRankList[UnityEngine.Random.Range(0, bRankList.Count)];
            Debug.Log("B Rank 무기 spawn");
        }
        return weaponType;
    }
    
    private EWeapon GetRandomWeapon_C_A()
    {
        // Same thresholds one tier lower: A about 4.5 %, B about 35.5 %, C about 60 %. Example: a
        // roll of 72 picks a C-rank weapon.
        float rand = UnityEngine.Random.Range(0f, 100f);
        EWeapon weaponType;
        if (rand <= 4.5f)
        {
            weaponType = aRankList[UnityEngine.Random.Range(0, aRankList.Count)];
            Debug.Log("A Rank 무기 spawn");
        }
        else if (rand <= 40f)
        {
            weaponType = bRankList[UnityEngine.Random.Range(0, bRankList.Count)];
            Debug.Log("B Rank 무기 spawn");
        }
        else
        {
            weaponType = cRankList[UnityEngine.Random.Range(0, cRankList.Count)];
            Debug.Log("C Rank 무기 spawn");
        }
        return weaponType;
    }
    
    private EWeapon GetRandomWeapon_S()
    {
        float rand = UnityEngine.Random.Range(0f, 100f);
        // Every S-rank weapon has an equal chance. The roll above does not affect the pick.
        EWeapon weaponType = sRankList[UnityEngine.Random.Range(0, sRankList.Count)];
        Debug.Log("S Rank 무기 spawn");
        return weaponType;
    }

    /// <summary>
    /// Sets a shared flag on UIMainManager; nothing in this class reads it.
    /// </summary>
    public void ScrollBlock(bool block)
    {
        UIMainManager.Instance.touchBlockBool = block;
    }
    
    public void GachaOk()
    {
        gachaDirectionObj.SetActive(false);
    }
    
    public void DiaAdButtonOn()
    {
        // These methods toggle only the Button component. The button stays visible and just stops
        // or starts responding to clicks.
        freeDiaBtn.enabled = true;
    }

    public void DiaAdButtonOff()
    {
        freeDiaBtn.enabled = false;
    }
    
    public void GoldBoxAdButtonOn()
    {
        freeGoldBtn.enabled = true;
    }

    public void GoldBoxAdButtonOff()
    {
        freeGoldBtn.enabled = false;
    }
    
    public void ExpenGoldBoxAdButtonOn()
    {
        freeExpenGoldBtn.enabled = true;
    }

    public void ExpenGoldBoxAdButtonOff()
    {
        freeExpenGoldBtn.enabled = false;
    }

    public void ShowADSDiamond()
    {
        // The reward is granted only in the success callback that ADManager is given. If that
        // callback never runs, nothing changes.
        ADManager.Instance.ShowRewardedVideo(ShowADSDiamondSuccess);
    }

    private void ShowADSDiamondSuccess()
    {
        freeDiaBtnObj.SetActive(false);
        freeDiaCoolObj.SetActive(true);
        // Grants 10 diamonds with the delayed counter animation, then records the ad view with 0
        // as its second argument.
        PlayerInfo.Instance.AddDiamond(10, true, delay, duration);
        getItemDirectionManager.GetDiamond();
        PlayerInfo.Instance.ShowAdsDiamondRewardVideo(ERewardVideo.FREE_DIAMOND, 0);
        DiaAdButtonOff();
    }
    
    public void ShowADSGoldBox()
    {
        ADManager.Instance.ShowRewardedVideo(ShowADSGoldBoxSuccess);
    }

    private void ShowADSGoldBoxSuccess()
    {
        freeGoldBoxBtnObj.SetActive(false);
        freeGoldBoxCoolObj.SetActive(true);
        // Records the view with 10, then grants 8 rolls from the wood-box table at no coin cost.
        PlayerInfo.Instance.ShowAdsDiamondRewardVideo(ERewardVideo.FREE_GOLDBOX, 10);
        GetWeaponNORMAL_EPIC(8);
        GoldBoxAdButtonOff();
        gachaSystem.SetWoodBox();
    }
    
    public void ShowADSExpensiveGoldBox()
    {
        ADManager.Instance.ShowRewardedVideo(ShowADSExpensiveGoldBoxSuccess);
    }

    private void ShowADSExpensiveGoldBoxSuccess()
    {
        freeExpenGoldBoxBtnObj.SetActive(false);
        freeExpenGoldBoxCoolObj.SetActive(true);
        // Records the view with 30, then grants 2 rolls from the silver-box table.
        PlayerInfo.Instance.ShowAdsDiamondRewardVideo(ERewardVideo.FREE_EXPENSIVEGOLDBOX, 30); 
        GetWeaponEPIC_UNIQUE(2); 
        ExpenGoldBoxAdButtonOff();
        gachaSystem.SetSilverBox();
    }

    public void BuyCoinSmall()
    {
        // Coin exchange rates: 10 diamonds buy 5000 coins, 100 buy 55000 and 1000 buy 600000. That
        // is 500, 550 and 600 coins per diamond.
        int needDiamond;
        needDiamond = 10;
        if (IsMoreHaveDiamond(needDiamond))
        {
            // Coins are added before the diamonds are taken. Both happen only after the balance
            // check passes.
            PlayerInfo.Instance.AddCoin(5000, true, delay, duration);
            PlayerInfo.Instance.AddDiamond(-needDiamond, true, 0f, 0.2f);
            BuyCoin();
            PaymentSound();
        }
    }
    
    public void BuyCoinMiddle()
    {
        int needDiamond;
        needDiamond = 100;
        if (IsMoreHaveDiamond(needDiamond))
        {
            PlayerInfo.Instance.AddCoin(55000, true, delay, duration);
            PlayerInfo.Instance.AddDiamond(-needDiamond, true, 0f, 0.2f);
            BuyCoin();
            PaymentSound();
        }
    }
    
    public void BuyCoinLarge()
    {
        int needDiamond;
        needDiamond = 1000;
        if (IsMoreHaveDiamond(needDiamond))
        {
            PlayerInfo.Instance.AddCoin(600000, true, delay, duration);
            PlayerInfo.Instance.AddDiamond(-needDiamond, true, 0f, 0.2f);
            BuyCoin();
            PaymentSound();
        }
    }

    /// <summary>
    /// A balance equal to the price passes. Example: 1000 coins for a 1000-coin box returns true.
    /// Otherwise the translated "notEnoughMoney" message is shown.
    /// </summary>
    private bool IsMoreHaveCoin(int needCoin)
    {
        if (needCoin <= PlayerInfo.Instance.myData.coin)
        {
            return true;
        }
        UIMainManager.Instance.CenterMessage(LanguageManager.instance.translate("notEnoughMoney"));
        return false;
    }
    
    /// <summary>
    /// Compares against crystal, the diamond balance, and shows "notEnoughDiamond" when the balance
    /// is short.
    /// </summary>
    private bool IsMoreHaveDiamond(int needDiamond)
    {
        if (needDiamond <= PlayerInfo.Instance.myData.crystal)
        {
            return true;
        }
        UIMainManager.Instance.CenterMessage(LanguageManager.instance.translate("notEnoughDiamond"));
        return false;
    }

    public void BuyDiamondSmall()
    {
        // Only starts the store purchase. The diamonds come from BuyDiamondSmallSuccess: 250, or
        // 550 and 1200 for the middle and large packs.
        IapManager.Instance.BuyDiamondSmall();
    }
    
    public void BuyDiamondSmallSuccess()
    {
        PlayerInfo.Instance.AddDiamond(250, true, delay, duration);
        getItemDirectionManager.GetDiamond();
    }
    
    public void BuyDiamondMiddle()
    {
        IapManager.Instance.BuyDiamondMiddle();
    }
    
    public void BuyDiamondMiddleSuccess()
    {
        PlayerInfo.Instance.AddDiamond(550, true, delay, duration);
        getItemDirectionManager.GetDiamond();
    }
    
    public void BuyDiamondLarge()
    {
        IapManager.Instance.BuyDiamondLarge();
    }
    
    public void BuyDiamondLargeSuccess()
    {
        PlayerInfo.Instance.AddDiamond(1200, true, delay, duration);
        getItemDirectionManager.GetDiamond();
    }

    public void BuyStarterPack()
    {
        // Opens the popup with both particle effects. Confirming the popup calls IapManager; the
        // rewards come later through BuyStarterPackSuccess.
        storePopup.gameObject.SetActive(true);
        storePopup.SetPopup(package_starter, CallPackStarter);
        storePopup.ParticleStarOn();
        storePopup.ParticleBgPurpleOn();
    }

    private void CallPackStarter()
    {
        IapManager.Instance.BuyStarterPack();
    }
    
    public void BuyStarterPackSuccess()
    {
        // Starter pack grants 50000 coins, 50 diamonds and 3 S-rank weapons. The knight pack
        // grants 75000, 150 and 6, and the royal pack 100000, 250 and 8.
        getWeaponList.Clear();
        PlayerInfo.Instance.AddCoin(50000, true, delay, duration);
        PlayerInfo.Instance.AddDiamond(50, true, delay, duration);

        getItemDirectionManager.GetCoin();
        getItemDirectionManager.GetDiamond();

        gachaSystem.SetGoldBox();

        for (int i = 0; i < 3; i++)
        {
            getWeaponList.Add(GetRandomWeapon_S());
        }
        
        for (int i = 0; i < getWeaponList.Count; i++)
        {
            InventoryManager.Instance.AddNewWeapon(getWeaponList[i], 1);
        }
        
        // The overlay appears after 2 seconds of real time, once the coin and diamond effects have
        // started.
        StartCoroutine(WeaponGetDirection(2f));
        SocialPlatformManager.Instance.GetLegendaryWeapon();
    }

    public void BuyKnightPack()
    {
        storePopup.gameObject.SetActive(true);
        storePopup.SetPopup(package_knight, CallPackKnight);
        storePopup.ParticleStarOn();
        storePopup.ParticleBgPurpleOn();
    }

    private void CallPackKnight()
    {
        IapManager.Instance.BuyKnightPack();
    }

    public void BuyKnightPackSuccess()
    {
        getWeaponList.Clear();
        PlayerInfo.Instance.AddCoin(75000, true, delay, duration);
        PlayerInfo.Instance.AddDiamond(150, true, delay, duration);

        getItemDirectionManager.GetCoin();
        getItemDirectionManager.GetDiamond();

        gachaSystem.SetGoldBox();

        for (int i = 0; i < 6; i++)
        {
            getWeaponList.Add(GetRandomWeapon_S());
        }
            
        for (int i = 0; i < getWeaponList.Count; i++)
        {
            InventoryManager.Instance.AddNewWeapon(getWeaponList[i], 1);
        }
        
        StartCoroutine(WeaponGetDirection(2f));
        SocialPlatformManager.Instance.GetLegendaryWeapon();
    }
    
    public void BuyRoyalPack()
    {
        storePopup.gameObject.SetActive(true);
        storePopup.SetPopup(package_royal, CallPackRoyal);
        storePopup.ParticleStarOn();
        storePopup.ParticleBgPurpleOn();
    }

    private void CallPackRoyal()
    {
        IapManager.Instance.BuyRoyalPack();
    }
    
    public void BuyRoyalPackSuccess()
    {
        getWeaponList.Clear();
        PlayerInfo.Instance.AddCoin(100000, true, delay, duration);
        PlayerInfo.Instance.AddDiamond(250, true, delay, duration);
        
        getItemDirectionManager.GetCoin();
        getItemDirectionManager.GetDiamond();

        gachaSystem.SetGoldBox();
        
        for (int i = 0; i < 8; i++)
        {
            getWeaponList.Add(GetRandomWeapon_S());
        }
            
        for (int i = 0; i < getWeaponList.Count; i++)
        {
            InventoryManager.Instance.AddNewWeapon(getWeaponList[i], 1);
        }
        
        StartCoroutine(WeaponGetDirection(2f));

        SocialPlatformManager.Instance.GetLegendaryWeapon();
    }
    
    
    
    /// <summary>
    /// Plays only the diamond effect. The amount is not changed here.
    /// </summary>
    private void BuyDiamondSuccess()
    {
        getItemDirectionManager.GetDiamond();
    }
    /// <summary>
    /// Plays the coin effect for the coin exchange methods. It adds no coins itself.
    /// </summary>
    public void BuyCoin()
    {
        getItemDirectionManager.GetCoin();
    }
}
