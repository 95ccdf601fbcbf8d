/*
 * Runs in-app purchases through BillingService and grants what was bought. Buy raises the optional
 * loading block, and the purchase callback lowers it before anything else; on success it plays a
 * sound and passes the product id to Grant. Grant applies each product and refreshes the store
 * panel when UIMainManager is present. RestoreCheck sets the two one-time flags from the store's
 * owned list in the same way, and the isRemoveADS flag set here is what
 * ADManager.ShowInterstitialAd checks.
 */
using UnityEngine;

/// <summary>
/// 인앱 결제. 스토어(BillingService)에 상품을 요청하고 결제되면 보상 지급.
/// </summary>
public class IapManager : MonoBehaviour
{
    #region Instance
    private static IapManager sInstance;

    public static IapManager Instance
    {
        get
        {
            // Created on first use; AddComponent runs Awake, which keeps the object across scene
            // loads.
            if (sInstance == null)
            {
                GameObject gameObj = new GameObject("@IapManager");
                sInstance = gameObj.AddComponent<IapManager>();
            }
            return sInstance;
        }
    }
    #endregion

    // 상품 아이디
    public const string DIAMOND_SMALL = "diamond_small";
    public const string DIAMOND_MIDDLE = "diamond_middle";
    public const string DIAMOND_LARGE = "diamond_large";
    public const string PACK_STARTER = "pack_starter";
    public const string PACK_KNIGHT = "pack_knight";
    public const string PACK_ROYAL = "pack_royal";
    /// <summary>
    /// NO_ADS and COIN_DOUBLE are the only ids RestoreCheck recognizes; the other ids are handled
    /// only at purchase time.
    /// </summary>
    public const string NO_ADS = "no_ads";
    public const string COIN_DOUBLE = "coin_double";

    // FrontUI 가 결제 중 로딩 화면을 연결
    public System.Action loadingBlockOn;
    /// <summary>
    /// Both hooks may be null; each call site checks before invoking.
    /// </summary>
    public System.Action loadingBlockOff;

    private void Awake()
    {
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

    public void BuyDiamondSmall()
    {
        Buy(DIAMOND_SMALL);
    }

    public void BuyDiamondMiddle()
    {
        Buy(DIAMOND_MIDDLE);
    }

    public void BuyDiamondLarge()
    {
        Buy(DIAMOND_LARGE);
    }

    public void BuyStarterPack()
    {
        Buy(PACK_STARTER);
    }

    public void BuyKnightPack()
    {
        Buy(PACK_KNIGHT);
    }

    public void BuyRoyalPack()
    {
        Buy(PACK_ROYAL);
    }

    public void BuyNoADS()
    {
        Buy(NO_ADS);
    }

    public void BuyCoinDouble()
    {
        Buy(COIN_DOUBLE);
    }

    private void Buy(string productId)
    {
        if (loadingBlockOn != null)
        {
            loadingBlockOn();
        }

        BillingService.Purchase(productId, (bool paid) =>
        {
            // Lowered first so the block clears on both success and failure.
            if (loadingBlockOff != null)
            {
                loadingBlockOff();
            }

            if (paid)
            {
                AudioManager.Instance.PlaySFX("ui_inapp_buy");
                Grant(productId);
            }
            else
            {
                // When paid is false, nothing is granted or saved; the failure is only logged.
                Debug.Log("Purchase failed: " + productId);
            }
        });
    }

    // 결제된 상품 지급
    private void Grant(string productId)
    {
        // store stays null when UIMainManager.Instance is null, and every panel call below is then
        // skipped.
        UI_Store store = null;
        if (UIMainManager.Instance != null)
        {
            store = UIMainManager.Instance.ui_store;
        }

        switch (productId)
        {
            // Diamond products take effect only through the store panel's success methods. Packs
            // are first recorded with PlayerInfo.BuyPackage and then reported to the panel.
            case DIAMOND_SMALL:
                if (store != null) store.BuyDiamondSmallSuccess();
                break;
            case DIAMOND_MIDDLE:
                if (store != null) store.BuyDiamondMiddleSuccess();
                break;
            case DIAMOND_LARGE:
                if (store != null) store.BuyDiamondLargeSuccess();
                break;
            case PACK_STARTER:
                PlayerInfo.Instance.BuyPackage(EStorePack.STARTER);
                if (store != null) store.BuyStarterPackSuccess();
                break;
            case PACK_KNIGHT:
                PlayerInfo.Instance.BuyPackage(EStorePack.KNIGHT);
                if (store != null) store.BuyKnightPackSuccess();
                break;
            case PACK_ROYAL:
                PlayerInfo.Instance.BuyPackage(EStorePack.ROYAL);
                if (store != null) store.BuyRoyalPackSuccess();
                break;
            case NO_ADS:
                // The one-time products set a flag and save right away, without needing the panel.
                PlayerInfo.Instance.myData.isRemoveADS = true;
                PlayerInfo.Instance.SaveData();
                break;
            case COIN_DOUBLE:
                PlayerInfo.Instance.myData.isDoubleCoin = true;
                PlayerInfo.Instance.SaveData();
                break;
        }

        // Runs for every id, including one that matches no case, so the panel's ad, coin and pack
        // displays reflect the updated data.
        StoreCheck(store);
    }

    private void StoreCheck(UI_Store store)
    {
        if (store == null)
        {
            return;
        }

        store.NoAdsCheck();
        store.DoubleCoinCheck();
        store.PackCheck();
    }

    /// <summary>
    /// 스토어가 구매했다고 알려주는 비소모성 상품(광고 제거, 코인 2배) 복원
    /// </summary>
    public void RestoreCheck()
    {
        if (loadingBlockOn != null)
        {
            loadingBlockOn();
        }

        BillingService.RestorePurchases((string[] owned) =>
        {
            if (loadingBlockOff != null)
            {
                loadingBlockOff();
            }

            bool restored = false;
            // Repeated ids set the same flag again; any id other than the two one-time products is
            // ignored.
            foreach (string productId in owned)
            {
                if (productId == NO_ADS)
                {
                    PlayerInfo.Instance.myData.isRemoveADS = true;
                    restored = true;
                }
                else if (productId == COIN_DOUBLE)
                {
                    PlayerInfo.Instance.myData.isDoubleCoin = true;
                    restored = true;
                }
            }

            // Saves only when a flag was set, so an empty owned list writes nothing.
            if (restored)
            {
                PlayerInfo.Instance.SaveData();
            }

            // The panel is refreshed even when nothing was restored.
            if (UIMainManager.Instance != null)
            {
                StoreCheck(UIMainManager.Instance.ui_store);
            }
        });
    }
}
