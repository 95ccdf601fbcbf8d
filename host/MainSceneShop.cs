/*
 * Lays out the shop page and its canvas overlays, wiring each button to a UI_Store or StorePopup
 * method by name. BuildShopPage creates the UI_Store and stores it in the shared store field that
 * FreeButton, SoldOutPair, Info and BuildShopOverlays all read, so it must run before them. It
 * collects the shop's groups into ui's tutoDisableShopObj, leaving the single wood box button as
 * the only one outside that list. BuildShopOverlays then adds the coin and diamond effect, the
 * gacha direction, and the store popup. The gacha direction also needs the GetItemSlot prefab from
 * BuildPrefabs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The shop page (UI_Store), its store popup, the gacha direction and the coin and diamond effects.</summary>
    public static partial class MainScene
    {
        // Where the wood box button is on screen when the shop page is shown (the gacha tutorial's button sits there).
        static readonly Vector2 WoodBoxPosition = new Vector2(-450f, 900f);

        static void BuildShopPage(RectTransform page)
        {
            // store is set first because Btn targets it and every helper below reads it.
            store = page.gameObject.AddComponent<UI_Store>();
            ui.ui_store = store;
            // Objects collected here become ui.tutoDisableShopObj at the end; the wood box group
            // and its single button are never added.
            var hidden = new List<GameObject>();

            // Each row is a full-width group 150 high at its own height (900, 540, 360, 180,
            // -180), and its buttons sit at x -450, -150, 150 or 450 inside it.
            var woodGroup = Kit.Ui("WoodBoxGroup", page, 0f, 900f, Width, 150f);
            Btn("WoodBoxButton", woodGroup, WoodBoxPosition.x, 0f, store, "WoodBox");
            hidden.Add(Btn("Wood10BoxButton", woodGroup, -150f, 0f, store, "Wood10Box").gameObject);

            // The box group sits at y 0, so its buttons carry the row height themselves.
            // SilverBoxButton at (150, 900) lands in the wood row beside the wood buttons, which
            // sit at y 0 of a group at 900. The gold buttons form their own row at 720.
            var boxGroup = Kit.Ui("BoxGroup", page, 0f, 0f, Width, 150f);
            hidden.Add(boxGroup.gameObject);
            Btn("SilverBoxButton", boxGroup, 150f, 900f, store, "SilverBox");
            Btn("Silver10BoxButton", boxGroup, 450f, 900f, store, "Silver10Box");
            Btn("GoldBoxButton", boxGroup, -450f, 720f, store, "GoldBox");
            Btn("Gold10BoxButton", boxGroup, -150f, 720f, store, "Gold10Box");

            var coinGroup = Kit.Ui("CoinGroup", page, 0f, 540f, Width, 150f);
            hidden.Add(coinGroup.gameObject);
            Btn("CoinSmallButton", coinGroup, -450f, 0f, store, "GoldSmall");
            Btn("CoinMiddleButton", coinGroup, -150f, 0f, store, "GoldMiddle");
            Btn("CoinLargeButton", coinGroup, 150f, 0f, store, "GoldLarge");

            var freeGroup = Kit.Ui("FreeGroup", page, 0f, 360f, Width, 150f);
            hidden.Add(freeGroup.gameObject);
            // Each free button passes its store method, the three store fields it fills, the
            // reward video its cool-down follows, and the store method run when the cool-down
            // ends.
            FreeButton(freeGroup, "FreeDiamond", -450f, "ShowADSDiamond", "freeDiaBtn", "freeDiaBtnObj", "freeDiaCoolObj",
                ERewardVideo.FREE_DIAMOND, "DiaAdButtonOn");
            FreeButton(freeGroup, "FreeWoodBox", -150f, "ShowADSGoldBox", "freeGoldBtn", "freeGoldBoxBtnObj", "freeGoldBoxCoolObj",
                ERewardVideo.FREE_GOLDBOX, "GoldBoxAdButtonOn");
            FreeButton(freeGroup, "FreeSilverBox", 150f, "ShowADSExpensiveGoldBox", "freeExpenGoldBtn", "freeExpenGoldBoxBtnObj",
                "freeExpenGoldBoxCoolObj", ERewardVideo.FREE_EXPENSIVEGOLDBOX, "ExpenGoldBoxAdButtonOn");

            var diamondGroup = Kit.Ui("DiamondGroup", page, 0f, 180f, Width, 150f);
            hidden.Add(diamondGroup.gameObject);
            Btn("DiamondSmallButton", diamondGroup, -450f, 0f, store, "BuyDiamondSmall");
            Btn("DiamondMiddleButton", diamondGroup, -150f, 0f, store, "BuyDiamondMiddle");
            Btn("DiamondLargeButton", diamondGroup, 150f, 0f, store, "BuyDiamondLarge");

            var packGroup = Kit.Ui("PackGroup", page, 0f, 0f, Width, 150f);
            hidden.Add(packGroup.gameObject);
            // The starter pack gets its own subgroup so that its button and sold-out label are
            // reachable together through starterPacks; the other packs sit straight in packGroup,
            // which also sits at y 0.
            var starter = Kit.Ui("StarterPackGroup", packGroup, -450f, 0f, 300f, 150f);
            SoldOutPair(starter, "StarterPack", 0f, "BuyStarterPack", "packStarterBtn", "packStarterSoldout");
            SoldOutPair(packGroup, "KnightPack", -150f, "BuyKnightPack", "packKnightBtn", "packKnightSoldout");
            SoldOutPair(packGroup, "RoyalPack", 150f, "BuyRoyalPack", "packRoyalBtn", "packRoyalSoldout");
            Kit.Set(store, "starterPacks", new[] { starter.gameObject });

            var etcGroup = Kit.Ui("EtcGroup", page, 0f, -180f, Width, 150f);
            hidden.Add(etcGroup.gameObject);
            SoldOutPair(etcGroup, "NoAds", -450f, "BuyNoADS", "noAdsBtn", "noAdsSoldout");
            SoldOutPair(etcGroup, "CoinDouble", -150f, "BuyCoinDouble", "coinDoubleBtn", "coinDoubleSoldout");
            Btn("RestoreButton", etcGroup, 150f, 0f, store, "Restore");

            // ToArray runs after every group has been added, so the stored array holds all six
            // entries.
            Kit.Set(ui, "tutoDisableShopObj", hidden.ToArray());

            // Field names such as "sliverBox" are used as they stand. Each call fills one
            // StoreInfo field of the store, and the prices are display text only.
            Info("woodBox", "Wood Box", "1 weapon, common to unique", "1,000 coins");
            Info("wood10Box", "Wood Box x11", "11 weapons, common to unique", "10,000 coins");
            Info("sliverBox", "Silver Box", "1 weapon, epic to legendary", "5,000 coins");
            Info("sliver10Box", "Silver Box x11", "11 weapons, epic to legendary", "50,000 coins");
            Info("goldBox", "Gold Box", "1 legendary weapon", "100 diamonds");
            Info("gold10Box", "Gold Box x11", "11 legendary weapons", "1,000 diamonds");
            Info("goldSmall", "Coins S", "5,000 coins", "10 diamonds");
            Info("goldMiddle", "Coins M", "55,000 coins", "100 diamonds");
            Info("goldLarge", "Coins L", "600,000 coins", "1,000 diamonds");
            Info("package_starter", "Starter Pack", "50,000 coins, 50 diamonds, 3 legendary weapons", "$4.99");
            Info("package_knight", "Knight Pack", "75,000 coins, 150 diamonds, 6 legendary weapons", "$9.99");
            Info("package_royal", "Royal Pack", "100,000 coins, 250 diamonds, 8 legendary weapons", "$19.99");
        }

        /// <summary>
        /// A free reward button: its "free" label, its cool-down label (off) counting down the time left and turning the
        /// button back on when it ends, and the Button the store switches off.
        /// </summary>
        static void FreeButton(Transform parent, string name, float x, string method, string buttonField, string readyField, string coolField,
            ERewardVideo video, string onMethod)
        {
            // Btn both creates the button and binds its click to the given store method.
            var button = Btn(name + "Button", parent, x, 0f, store, method);
            Kit.Set(store, buttonField, button);
            // The ready and cool-down labels are children of the button, so they move with it; the
            // cool-down label starts off.
            var ready = Label(name + "Ready", button.transform, "FREE").gameObject;
            Kit.Set(store, readyField, ready);
            var cool = Label(name + "CoolTime", button.transform, "COOL-DOWN", 0f, 0f, false);
            Kit.Set(store, coolField, cool.gameObject);
            // The cool-down component lives on the cool-down label and receives the video to
            // follow, the text to write, the ready label and an event.
            var coolTime = cool.gameObject.AddComponent<RewardVideoCoolTime>();
            Kit.Set(coolTime, "rewardVideo", video);
            Kit.Set(coolTime, "coolTimeText", cool);
            Kit.Set(coolTime, "readyObj", ready);
            // A fresh UnityEvent per button, bound to that button's own store method, so each
            // cool-down end reaches only its own button.
            var onReady = new UnityEvent();
            On(onReady, store, onMethod);
            Kit.Set(coolTime, "onReady", onReady);
        }

        /// <summary>A purchase button and its "sold out" label in the same place (off).</summary>
        static void SoldOutPair(Transform parent, string name, float x, string method, string buttonField, string soldOutField)
        {
            // The button and its sold-out label share one position; only their GameObjects are
            // stored, and the label starts off.
            Kit.Set(store, buttonField, Btn(name + "Button", parent, x, 0f, store, method).gameObject);
            Kit.Set(store, soldOutField, Label(name + "Soldout", parent, "SOLD OUT", x, 0f, false).gameObject);
        }

        static void Info(string field, string title, string description, string price)
        {
            // A new StoreInfo per call. Its icon is a 300 by 300 sprite named after the field plus
            // "Icon", for example "woodBoxIcon".
            var info = new StoreInfo();
            info.title = title;
            info.description = description;
            info.price = price;
            info.icon = Kit.Sprite(field + "Icon", 300f, 300f);
            Kit.Set(store, field, info);
        }

        /// <summary>
        /// Canvas-level shop parts, over the bottom menu: the coin and diamond effects, the gacha direction (the
        /// GachaSystem's own object, so that closing the GachaSystem closes it) and the store popup.
        /// </summary>
        static void BuildShopOverlays()
        {
            // The effects strip sits 1000 above the canvas center, with its coin label at x -330
            // and its diamond label at x 30.
            var effects = Kit.Ui("GetItemDirection", canvas, 0f, 1000f, Width, 200f);
            var direction = effects.gameObject.AddComponent<GetItemDirection>();
            Kit.Set(direction, "coinEffectObj", Label("CoinEffect", effects, "+COINS", -330f, 0f).gameObject);
            Kit.Set(direction, "diamondEffectObj", Label("DiamondEffect", effects, "+DIAMONDS", 30f, 0f).gameObject);
            Kit.Set(store, "getItemDirectionManager", direction);

            // Full-screen and created off. The GachaSystem lives on this object itself, so
            // switching the system's object off hides the blocker, chest, content and button with
            // it.
            var gacha = Kit.Ui("GachaDirection", canvas, 0f, 0f, Width, Height, false);
            var system = gacha.gameObject.AddComponent<GachaSystem>();
            // The blocker is created before the chest, content and button, so as an earlier
            // sibling it is drawn beneath them.
            var black = Kit.Blocker("GachaBlack", gacha);
            var chest = Kit.Image("ChestImage", gacha, 0f, 200f, 500f, 500f);
            var content = Kit.Ui("GachaContent", gacha, 0f, 200f, 800f, 800f);
            // NextButton calls the store's ShowNext, not a method of the GachaSystem.
            var next = Btn("NextButton", gacha, 0f, -700f, store, "ShowNext");
            // Indexing throws KeyNotFoundException unless BuildPrefabs has already stored
            // "GetItemSlot".
            Kit.Set(system, "getItemSlotSrc", prefabs["GetItemSlot"]);
            Kit.Set(system, "contentTrans", content);
            Kit.Set(system, "chestImage", chest);
            Kit.Set(system, "okButton", next.gameObject);
            Kit.Set(system, "woodBoxSprite", Kit.Sprite("WoodBox", 500f, 500f));
            Kit.Set(system, "silverBoxSprite", Kit.Sprite("SilverBox", 500f, 500f));
            Kit.Set(system, "goldBoxSprite", Kit.Sprite("GoldBox", 500f, 500f));
            // The store keeps the direction object, its blocker and the system; the system keeps
            // the chest image and the three box sprites.
            Kit.Set(store, "gachaDirectionObj", gacha.gameObject);
            Kit.Set(store, "blackImage", black);
            Kit.Set(store, "gachaSystem", system);

            RectTransform panel;
            // Popup returns the 1000 by 1200 root and hands out the inner panel through the out
            // parameter; every popup part is placed under that panel.
            var root = Popup("StorePopup", canvas, out panel, 1000f, 1200f);
            var popup = root.gameObject.AddComponent<StorePopup>();
            Kit.Set(popup, "titleText", Label("StoreTitleText", panel, "", 0f, 450f));
            Kit.Set(popup, "descriptionText", Label("StoreDescriptionText", panel, "", 0f, 330f));
            Kit.Set(popup, "iconImage", Kit.Image("StoreIcon", panel, 0f, 50f, 300f, 300f));
            Kit.Set(popup, "priceText", Label("StorePriceText", panel, "", 0f, -200f));
            // Both particle objects start off.
            Kit.Set(popup, "particleStarObj", Kit.Particle("ParticleStar", panel, false).gameObject);
            Kit.Set(popup, "particleBgPurpleObj", Kit.Particle("ParticleBgPurple", panel, false).gameObject);
            // Confirm and Close call methods on the popup, not on the store.
            Btn("StoreConfirmButton", panel, 0f, -400f, popup, "Confirm");
            Btn("StoreCloseButton", panel, 380f, 500f, popup, "Close");
            Kit.Set(store, "storePopup", popup);
        }
    }
}
