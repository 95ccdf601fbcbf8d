/*
 * Drives the main menu through HostTest's command host. MenuTest adds clicks that must reach their
 * button, visibility and text lookups on live scene objects, per-weapon copy counts, and a JSON
 * snapshot of the saved player and inventory data. MainMenuTests walks through each menu job:
 * pages, settings, links, stage select, shop boxes and coin packs, free rewards, in-app purchases,
 * tutorials, inventory, costumes, the pet page and saving. Many tests end with Restart, which
 * reopens the game on the same save file, so a value read afterwards shows what was saved. The
 * count helpers are compared within one test as before and after snapshots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>What the main menu tests share: clicks that must reach their button, what is shown, and the saved data.</summary>
    public abstract class MenuTest : HostTest
    {
        /// <summary>
        /// Read through Instance on every use rather than cached, so after Restart it gives the
        /// reloaded player data.
        /// </summary>
        protected static PlayerData Data
        {
            get { return PlayerInfo.Instance.myData; }
        }

        protected static MyWeaponData Weapon(EWeapon key)
        {
            return InventoryManager.Instance.GetWeaponData(key);
        }

        /// <summary>Clicks each button in turn (each must take the click) and returns what the game logged meanwhile.</summary>
        protected string Click(params string[] targets)
        {
            // The log length is marked first, so the substring returned holds only what these
            // clicks logged. A click that reaches its button answers with text starting with
            // "coins"; anything else, such as "does not respond", fails with the target named.
            int mark = log.Length;
            foreach (var target in targets)
            {
                string output = Do("click " + target);
                Assert.True(output.StartsWith("coins"), target + ": " + output);
            }
            return log.Substring(mark);
        }

        protected void Shop()
        {
            // The first wait lets the loading cover fade before the click, and the second lets the
            // shop page slide in.
            Do("wait 2");
            Click("ShopButton");
            Do("wait 1");
        }

        /// <summary>Reveals the gacha's weapons one by one until the direction closes; returns the revealed names.</summary>
        protected List<string> CloseGacha()
        {
            // Each NextButton click reveals the next weapon, and the name is read only while the
            // direction is still shown, because the last click closes it. A caller that has
            // already clicked past the chest must read the first name itself, as M06 does. More
            // than 20 reveals fails the test instead of looping forever.
            var names = new List<string>();
            while (Shown("GachaDirection"))
            {
                Assert.True(names.Count < 20, "the gacha does not close");
                Click("NextButton");
                if (Shown("GachaDirection"))
                {
                    names.Add(TextOf("GetWeaponNameText"));
                }
            }
            return names;
        }

        /// <summary>
        /// Any exception from the lookup counts as not shown, so a missing name and a hidden object
        /// both give false.
        /// </summary>
        protected static bool Shown(string target)
        {
            try
            {
                return Commands.Find(target).activeInHierarchy;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected static GameObject Child(string target, string child)
        {
            // Inactive children are searched too (the true argument), so hidden markers such as
            // Equipped can be checked; First throws when no child has that name.
            return Commands.Find(target).GetComponentsInChildren<Transform>(true).First(t => t.name == child).gameObject;
        }

        protected static string TextOf(string target, string child = null)
        {
            var go = child == null ? Commands.Find(target) : Child(target, child);
            // Reads the UnityEngine.UI.Text component of the object or of the named child.
            return go.GetComponent<Text>().text;
        }

        protected static string SpriteOf(string target)
        {
            return Commands.Find(target).GetComponent<Image>().sprite.name;
        }

        protected static List<string> Messages()
        {
            // Gathers the text of every active scene object that has a Message component.
            return EngineLoop.SceneObjects().Where(go => go != null && go.activeInHierarchy && go.GetComponent<Message>() != null)
                .Select(go => go.GetComponent<Text>().text).ToList();
        }

        /// <summary>Copies owned of each weapon.</summary>
        protected static Dictionary<EWeapon, int> Counts()
        {
            // Covers keys 0 to 15 cast to EWeapon. A weapon not owned counts as 0 whatever its
            // HaveCount holds.
            return Enumerable.Range(0, 16).Select(i => (EWeapon)i).ToDictionary(k => k, k => Weapon(k).IsHave ? Weapon(k).HaveCount : 0);
        }

        /// <summary>The weapons gained since the counts were taken, one entry a copy.</summary>
        protected static List<EWeapon> Gained(Dictionary<EWeapon, int> before)
        {
            // Repeats each key by how much its count rose, so SWORD_01 going from 1 to 3 adds two
            // SWORD_01 entries. A count that fell makes Enumerable.Repeat throw.
            return Counts().SelectMany(c => Enumerable.Repeat(c.Key, c.Value - before[c.Key])).ToList();
        }

        protected static string Saved()
        {
            // Both save objects are turned into JSON and joined, so a single string compare shows
            // whether any saved field changed.
            return JsonUtility.ToJson(PlayerInfo.Instance.myData) + JsonUtility.ToJson(InventoryManager.Instance.myData);
        }
    }

    public class MainMenuTests : MenuTest
    {
        [Fact]
        public void M01_Open_ShowsTitleCountersMusicAndTutorialOnceTheCoverFades()
        {
            // Before any wait the loading cover still shows LOADING.
            Assert.Contains("GameStartLoadingText: LOADING", Screen());
            string screen = Do("wait 1.5", "screen");
            Assert.DoesNotContain("LOADING", screen);
            Assert.Contains("TopSceneName: Main", screen);
            Assert.Contains("CoinText: 0", screen);
            Assert.Contains("DiamondText: 0", screen);
            Assert.True(Shown("TutorialButton"));
            // The music line comes last on the screen; the fresh save plays promotion_001.
            Assert.EndsWith("music promotion_001", screen);

            // These flags and the 1,234 coins are set directly, then Restart shows the coins with
            // a thousands separator, the tutorial hidden and music off.
            Data.isMusicOn = false;
            Data.isShowTutorials = true;
            PlayerInfo.Instance.AddCoin(1234, true);
            Restart();
            screen = Do("wait 1.5", "screen");
            Assert.Contains("CoinText: 1,234", screen);
            Assert.False(Shown("TutorialObjs"));
            Assert.EndsWith("music off", screen);
        }

        [Fact]
        public void M02_BottomMenu_ShowsEachPageWithItsTitleAndMusic()
        {
            // The page index in each tuple points into pages, and only that one page may be shown.
            // Main (index 2) plays promotion_001 and the other pages play rpg_16_loop. The loop
            // ends on Main so the drag below starts there.
            string[] pages = { "WeaponPage", "CostumePage", "MainPage", "PetPage", "ShopPage" };
            Do("wait 2");
            foreach (var (button, page, title) in new[] { ("WeaponButton", 0, "Weapon"), ("CostumeButton", 1, "Costume"),
                ("PetButton", 3, "Pet"), ("ShopButton", 4, "Shop"), ("MainButton", 2, "Main") })
            {
                Click(button);
                string screen = Do("wait 1", "screen");
                Assert.Contains("TopSceneName: " + title, screen);
                Assert.Equal(new[] { pages[page] }, pages.Where(Shown));
                Assert.EndsWith(page == 2 ? "music promotion_001" : "music rpg_16_loop", screen);
            }

            // A drag of 300 to the left moves from Main to the next page, Pet.
            Do("touch MainPageBackground down", "drag MainPageBackground -300 0", "touch MainPageBackground up", "wait 1");
            Assert.Equal(new[] { "PetPage" }, pages.Where(Shown));
            Assert.Equal("Pet", TextOf("TopSceneName"));
        }

        [Fact]
        public void M03_Settings_SwitchSoundAndMusicSavedShowCreditAndSignIn()
        {
            Do("wait 2");
            Click("SettingButton", "SoundOffButton");
            Assert.False(Data.isSoundOn);
            Assert.True(Shown("SoundOnButton") && !Shown("SoundOffButton"));
            // With sound off, opening the credits logs no audio.
            Assert.DoesNotContain("[audio]", Click("CreditButton"));
            Assert.Equal("CREDITS", TextOf("CreditText"));
            Click("CreditCloseButton", "MusicOffButton");
            Assert.False(Shown("Credit"));
            Assert.False(Data.isMusicOn);
            Assert.True(Shown("MusicOnButton") && !Shown("MusicOffButton"));
            // The music line reads off as soon as the music flag is cleared.
            Assert.EndsWith("music off", Screen());
            string logged = Click("LeaderboardButton", "AchievementsButton", "SettingCloseButton");
            Assert.Contains("GameServices: show leaderboard", logged);
            Assert.Contains("GameServices: show achievements", logged);
            Assert.False(Shown("SettingPopup"));

            Restart();
            Do("wait 2");
            Click("SettingButton");
            // After Restart both On buttons are showing, which means both off settings were saved.
            Assert.True(Shown("SoundOnButton") && Shown("MusicOnButton"));
            Click("SoundOnButton", "MusicOnButton");
            Assert.True(Data.isSoundOn && Data.isMusicOn);
            Assert.EndsWith("music promotion_001", Screen());
            // With sound back on, closing the popup plays ui_popup_close, unlike the earlier close
            // made with sound off.
            Assert.Contains("[audio] one-shot ui_popup_close", Click("SettingCloseButton"));
        }

        [Fact]
        public void M04_Links_OpenFacebookYoutubeAndMoreGames()
        {
            Do("wait 2");
            // MoreGamesButton sits inside the settings popup, so settings is opened first. Each of
            // the three external links is logged with a [url] prefix.
            string logged = Click("YoutubeButton", "FacebookButton", "SettingButton", "MoreGamesButton");
            Assert.Contains("[url] https://www.youtube.com/", logged);
            Assert.Contains("[url] https://facebook.com/", logged);
            Assert.Contains("[url] https://play.google.com/", logged);
        }

        [Fact]
        public void M05_GameStart_PicksTheOpenStageAndLoadsTheGameScene()
        {
            Do("wait 2");
            Click("GameStartButton");
            // A fresh save has only stage 0 open; stage 1 shows its lock and has no button.
            Assert.True(Shown("Stage0Button"));
            Assert.True(Shown("Stage1Locked") && !Shown("Stage1Button"));
            Click("Stage0Button");
            // Choosing the stage sets selectStageNum to 0, and TouchBlock stays up during the load
            // until the game scene appears.
            Assert.Equal(0, PlayerInfo.Instance.selectStageNum);
            Assert.True(Shown("TouchBlock"));
            Assert.False(Shown("GameStartPopup"));
            Assert.StartsWith("== Game ==", Do("wait 4", "screen"));
        }

        [Fact]
        public void M06_WoodBox_TakesCoinsAndRevealsEachWeapon()
        {
            // Starting from the fresh save's 0 coins, 10,000 coins leaves 0 after the ten-plus-one
            // box, so that box costs exactly 10,000.
            PlayerInfo.Instance.AddCoin(10000, true);
            Shop();
            var before = Counts();
            Click("Wood10BoxButton");
            Assert.Equal("Wood Box x11", TextOf("StoreTitleText"));
            Click("StoreConfirmButton");
            Assert.Equal(0, Data.coin);
            Assert.True(Shown("ChestImage"));
            var gained = Gained(before);
            Assert.Equal(11, gained.Count);

            // The first NextButton opens the chest and shows the first weapon. CloseGacha reveals
            // the other ten, and both name lists are sorted before the compare so their order does
            // not matter.
            Click("NextButton");
            Assert.False(Shown("ChestImage"));
            var revealed = new List<string> { TextOf("GetWeaponNameText") };
            revealed.AddRange(CloseGacha());
            Assert.Equal(gained.Select(k => Weapon(k).baseData.weaponName).OrderBy(n => n), revealed.OrderBy(n => n));
        }

        [Fact]
        public void M07_GoldBox_TakesDiamondsAndGivesALegendaryWeapon()
        {
            // The gold box uses all 100 diamonds, gives exactly one weapon and unlocks the
            // legendary weapon achievement.
            PlayerInfo.Instance.AddDiamond(100, true);
            Shop();
            var before = Counts();
            string logged = Click("GoldBoxButton", "StoreConfirmButton");
            Assert.Equal(0, Data.crystal);
            Assert.Contains("unlock achievement achievement_legendary_weapon", logged);
            var gained = Gained(before);
            Assert.Single(gained);
            Click("NextButton");
            Assert.Equal("Legendary", TextOf("GetWeaponClassText"));
            Assert.Equal(Weapon(gained[0]).baseData.weaponName, TextOf("GetWeaponNameText"));
        }

        [Fact]
        public void M08_CoinPacks_TurnDiamondsIntoCoins()
        {
            // 1,110 diamonds is 10 + 100 + 1,000, so all three packs together leave 0 diamonds and
            // add 5,000 + 55,000 + 600,000 = 660,000 coins. The wait gives the counter text time
            // to catch up.
            PlayerInfo.Instance.AddDiamond(1110, true);
            Shop();
            foreach (var (button, diamonds, coins) in new[] { ("CoinSmallButton", 10, 5000), ("CoinMiddleButton", 100, 55000),
                ("CoinLargeButton", 1000, 600000) })
            {
                int coinBefore = Data.coin, diamondBefore = Data.crystal;
                Click(button, "StoreConfirmButton");
                Assert.Equal(coinBefore + coins, Data.coin);
                Assert.Equal(diamondBefore - diamonds, Data.crystal);
            }
            string screen = Do("wait 2.5", "screen");
            Assert.Contains("CoinText: 660,000", screen);
            Assert.Contains("DiamondText: 0", screen);
        }

        [Fact]
        public void M09_FreeRewards_GiveDiamondsAndBoxesThenCountDownTheirCoolDowns()
        {
            // The free diamonds give 10, the free wood box 8 weapons and the free silver box 2,
            // for 10 weapons gained in all.
            Shop();
            var before = Counts();
            Click("FreeDiamondButton");
            Assert.Equal(10, Data.crystal);
            Click("FreeWoodBoxButton");
            Assert.Equal(8, CloseGacha().Count);
            Click("FreeSilverBoxButton");
            Assert.Equal(2, CloseGacha().Count);
            Assert.Equal(10, Gained(before).Count);

            // Each pattern allows the first second of the cooldown to tick by. While a cooldown
            // runs, its button does not respond, and the free diamonds are ready again at once,
            // bringing the total to 20.
            foreach (var (free, left) in new[] { ("FreeWoodBox", "(10:00|09:59)"), ("FreeSilverBox", "(30:00|29:59)") })
            {
                Assert.True(Shown(free + "CoolTime") && !Shown(free + "Ready"), free);
                Assert.Matches("^" + left + "$", TextOf(free + "CoolTime"));
                Assert.EndsWith("does not respond", Do("click " + free + "Button"));
            }
            Assert.Equal(10, Gained(before).Count);
            Assert.True(Shown("FreeDiamondReady") && !Shown("FreeDiamondCoolTime"));
            Click("FreeDiamondButton");
            Assert.Equal(20, Data.crystal);
        }

        /// <summary>
        /// The click sequence for each store product; packs also need the confirm button.
        /// M10_InAppPurchases_PaidGrantEach picks these rows by index, and RestoreButton is last.
        /// </summary>
        static readonly string[][] Purchases =
        {
            new[] { "DiamondSmallButton" }, new[] { "DiamondMiddleButton" }, new[] { "DiamondLargeButton" },
            new[] { "StarterPackButton", "StoreConfirmButton" }, new[] { "KnightPackButton", "StoreConfirmButton" },
            new[] { "RoyalPackButton", "StoreConfirmButton" }, new[] { "NoAdsButton" }, new[] { "CoinDoubleButton" }, new[] { "RestoreButton" },
        };

        [Fact]
        public void M10_InAppPurchases_UnpaidGrantNothingAndLiftTheBlock()
        {
            Shop();
            // A purchase that is not answered as paid still logs a Billing line and removes the
            // loading overlay, but the saved data must stay the same.
            string saved = Saved();
            foreach (var purchase in Purchases)
            {
                Assert.Contains("Billing: ", Click(purchase));
                Assert.False(Shown("InappLoading"), purchase[0]);
            }
            Do("wait 2.5");
            Assert.Equal(saved, Saved());
            Assert.False(Shown("GachaDirection"));
            Assert.True(Shown("NoAdsButton") && Shown("CoinDoubleButton") && Shown("StarterPackButton"));
        }

        [Fact]
        public void M10_InAppPurchases_PaidGrantEach()
        {
            Shop();
            // Each row gives the Purchases index, the coins, the diamonds and the legendary
            // weapons it must grant, and the sold-out marker to show, or "" for none.
            BillingService.AnswerPaid = true;
            foreach (var (purchase, coins, diamonds, legendaries, soldOut) in new[] {
                (0, 0, 250, 0, ""), (1, 0, 550, 0, ""), (2, 0, 1200, 0, ""),
                (3, 50000, 50, 3, "StarterPackSoldout"), (4, 75000, 150, 6, "KnightPackSoldout"), (5, 100000, 250, 8, "RoyalPackSoldout"),
                (6, 0, 0, 0, "NoAdsSoldout"), (7, 0, 0, 0, "CoinDoubleSoldout") })
            {
                int coinBefore = Data.coin, diamondBefore = Data.crystal;
                var before = Counts();
                // SetWoodBox is called before every purchase so that a GoldBox chest seen
                // afterwards comes from that purchase. The 2.1 s wait lets the gacha open when
                // weapons are granted, and every weapon gained must be class S.
                Do("call GachaSystem SetWoodBox");
                Click(Purchases[purchase]);
                Assert.False(Shown("InappLoading"));
                Do(legendaries > 0 ? "wait 2.1" : "wait 0");
                Assert.True(legendaries == 0 || SpriteOf("ChestImage") == "GoldBox", soldOut);
                Assert.Equal(legendaries, CloseGacha().Count);
                Assert.Equal(coinBefore + coins, Data.coin);
                Assert.Equal(diamondBefore + diamonds, Data.crystal);
                Assert.All(Gained(before), k => Assert.Equal(EObjectClass.S, Weapon(k).baseData.weaponClass));
                Assert.Equal(legendaries, Gained(before).Count);
                Assert.True(soldOut == "" || Shown(soldOut), soldOut);
            }
            Assert.True(Data.isRemoveADS && Data.isDoubleCoin);
            Assert.False(Shown("NoAdsButton") || Shown("KnightPackButton"));

            // Both flags are cleared directly, so only RestoreButton can set them again.
            Data.isRemoveADS = false;
            Data.isDoubleCoin = false;
            Click("RestoreButton");
            Assert.True(Data.isRemoveADS && Data.isDoubleCoin);

            // AnswerPaid is false again after Restart. With every pack bought, the starter pack
            // group is hidden, and an unpaid diamond purchase leaves the diamonds kept.
            Restart();
            Assert.False(BillingService.AnswerPaid);
            Shop();
            Assert.False(Shown("StarterPackGroup"));
            Assert.True(Shown("NoAdsSoldout") && Shown("CoinDoubleSoldout"));
            int diamondsKept = Data.crystal;
            Click("DiamondSmallButton");
            Assert.Equal(diamondsKept, Data.crystal);
        }

        [Fact]
        public void M11_Tutorials_EnterTheGameTutorialThenGuideShopGachaInventoryUpgrade()
        {
            Do("wait 2");
            // The tutorial sets selectStageNum to -1 and blocks touch while the scene loads.
            Click("TutorialButton");
            Assert.Equal(-1, PlayerInfo.Instance.selectStageNum);
            Assert.True(Shown("TouchBlock"));

            // Flags set as if the game tutorial was done, plus the 2,000 coins the next two steps
            // cost.
            Data.isShowTutorials = true;
            Data.isShowSecondTutorialsGoShop = true;
            PlayerInfo.Instance.AddCoin(2000, true);
            Restart();
            Do("wait 2");
            Assert.False(Shown("TutorialObjs"));
            Click("TutorialShopButton");
            Do("wait 1");
            Assert.True(Shown("ShopPage") && Shown("Tutorial2GaCha") && !Shown("Tutorial2GoShop"));
            Assert.False(Shown("Wood10BoxButton"));

            // The tutorial gacha costs 1,000 coins and gives one Wooden Sword, raising its copies
            // to 2.
            Click("TutorialGachaButton");
            Assert.Equal(1000, Data.coin);
            Assert.Equal(2, Weapon(EWeapon.SWORD_01).HaveCount);
            Assert.True(Shown("Wood10BoxButton") && !Shown("Tutorial2GaCha"));
            Assert.Equal(new[] { "Wooden Sword" }, CloseGacha());
            Assert.True(Shown("Tutorial2GoInven"));

            Click("TutorialInventoryButton");
            Do("wait 1");
            Assert.True(Shown("WeaponPage") && Shown("Tutorial2Upgrade") && !Shown("Tutorial2GoInven"));
            // The upgrade spends the other 1,000 coins and lifts the sword to level 2, and every
            // second-tutorial flag ends up cleared.
            Click("TutorialUpgradeButton");
            Assert.Equal(2, Weapon(EWeapon.SWORD_01).Level);
            Assert.Equal(0, Data.coin);
            Assert.False(Shown("Tutorial2Upgrade"));
            Assert.Equal("LV.2", TextOf("InfoLevelText"));
            Assert.False(Data.isShowSecondTutorialsGoShop || Data.isShowSecondTutorialsGacha
                || Data.isShowSecondTutorialsGoInventory || Data.isShowSecondTutorialsUpgrade);
        }

        [Fact]
        public void M12_Inventory_SelectEquipAndUpgradeAWeapon()
        {
            Do("wait 2");
            // Two spear copies fill the slot's count ("2 / 2") and show ExpFull. The third slot is
            // locked and does not respond.
            InventoryManager.Instance.AddNewWeapon(EWeapon.SPEAR_01, 2);
            PlayerInfo.Instance.AddCoin(1000, true);
            Click("WeaponButton");
            Do("wait 1");
            Assert.True(Shown("EquipmentSlot#1") && Child("EquipmentSlot#1", "Equipped").activeInHierarchy);
            Assert.Equal("2 / 2", TextOf("EquipmentSlot#2", "CountText"));
            Assert.True(Child("EquipmentSlot#2", "New").activeInHierarchy && Child("EquipmentSlot#2", "ExpFull").activeInHierarchy);
            Assert.True(Child("EquipmentSlot#3", "Lock").activeInHierarchy);
            Assert.EndsWith("does not respond", Do("click EquipmentSlot#3"));

            Click("EquipmentSlot#2");
            Assert.Equal("Wooden Spear", TextOf("InfoPopupNameText"));
            Assert.Equal("ATK 1", TextOf("InfoPopupAtkText"));
            Assert.Equal("ATK 2", TextOf("InfoPopupNextAtkText"));
            Assert.False(Child("EquipmentSlot#2", "New").activeInHierarchy);
            // The upgrade uses both copies and all 1,000 coins, so the upgrade button is swapped
            // for its disabled form.
            Click("UpgradeWeaponButton");
            Assert.Equal(2, Weapon(EWeapon.SPEAR_01).Level);
            Assert.Equal(0, Weapon(EWeapon.SPEAR_01).HaveCount);
            Assert.Equal(0, Data.coin);
            Assert.Equal("Lv.2", TextOf("InfoPopupLevelText"));
            Assert.True(Shown("UpgradeWeaponDisabled") && !Shown("UpgradeWeaponButton"));

            // Equipping closes the popup, moves the Equipped marker to slot 2 and shows a +3%
            // royal bonus.
            Click("EquipButton");
            Assert.Equal(EWeapon.SPEAR_01, InventoryManager.Instance.myData.selectWeaponKey);
            Assert.False(Shown("WeaponInfoPopup"));
            Assert.True(Child("EquipmentSlot#2", "Equipped").activeInHierarchy && !Child("EquipmentSlot#1", "Equipped").activeInHierarchy);
            Assert.Equal("Wooden Spear", TextOf("InfoNameText"));
            Assert.Equal("+3%", TextOf("RoyalPowerText"));

            Click("EquipmentSlot#1");
            Assert.True(Shown("EquipButton"));
            Click("WeaponInfoCloseButton", "RoyalInfoButton");
            Assert.False(Shown("WeaponInfoPopup"));
            Assert.True(Shown("RoyalInfo"));
            Click("RoyalInfoCloseButton", "MainButton");
            Assert.False(Shown("RoyalInfo"));
            Do("wait 1");
            // The mini panel on the main page shows the equipped spear at damage 2 and the same
            // +3% bonus.
            Assert.Equal("Wooden Spear", TextOf("MiniWeaponNameText"));
            Assert.Equal("2", TextOf("MiniWeaponDamageText"));
            Assert.Equal("+3%", TextOf("MiniTotalBonusText"));

            // Restart shows that the equipped weapon was saved.
            Restart();
            Assert.Equal(EWeapon.SPEAR_01, InventoryManager.Instance.myData.selectWeaponKey);
        }

        [Fact]
        public void M13_DressingRoom_BuyWithCoinsOrDiamondsAndEquip()
        {
            // The coins and diamonds match the two prices used below, so both balances must end at
            // 0.
            PlayerInfo.Instance.AddCoin(3000, true);
            PlayerInfo.Instance.AddDiamond(100, true);
            Do("wait 2");
            Click("CostumeButton");
            Do("wait 1");
            // The gold outline color marks a coin-priced item, and the character previews HEAD_02
            // before it is bought.
            Click("CostumeSlot#2");
            var slots = Commands.Find("CostumeContent").GetComponent<CostumeSlotManager>();
            Assert.Equal(slots.goldColor.outlineColor, Child("CostumeSlot#2", "SlotBg").GetComponent<Image>().color);
            Assert.Equal(slots.goldColor.outlineColor, Commands.Find("BuySlotBg").GetComponent<Image>().color);
            Assert.Equal("Spiky Hair", TextOf("BuyCostumeNameText"));
            Assert.Equal("3,000", TextOf("BuyCostumePriceText"));
            Assert.True(Shown("BuyCoinText"));
            Assert.Equal("Costume_HEAD_02", SpriteOf("CharacterCostumeHead"));
            Click("BuyButton");
            Assert.False(Shown("CostumeBuyPopup"));
            Assert.Equal(0, Data.coin);
            Assert.Equal(ECostumeHead.HEAD_02, Data.myCostumeHead);
            Assert.True(Child("CostumeSlot#2", "Equipped").activeInHierarchy);
            Assert.Equal("Costume_HEAD_02", SpriteOf("SelectedHeadIcon"));

            // A slot already owned is equipped directly, without the buy popup.
            Click("CostumeSlot#1");
            Assert.Equal(ECostumeHead.HEAD_01, Data.myCostumeHead);
            Assert.Equal("Costume_HEAD_01", SpriteOf("CharacterCostumeHead"));

            // The shield in slot 5 is priced in diamonds. After buying it, clicking slot 6
            // previews SHIELD_06 without buying, and closing the popup puts the owned SHIELD_05
            // back.
            Click("ShieldButton", "CostumeSlot#5");
            Assert.Equal("Royal Shield", TextOf("BuyCostumeNameText"));
            Assert.Equal(slots.diamondColor.outlineColor, Commands.Find("BuySlotBg").GetComponent<Image>().color);
            Assert.True(Shown("BuyDiamondText"));
            Click("BuyButton", "CostumeSlot#6");
            Assert.Equal(0, Data.crystal);
            Assert.Equal(ECostumeShield.SHIELD_05, Data.myCostumeShield);
            Assert.Equal("Costume_SHIELD_06", SpriteOf("CharacterCostumeShield"));
            Click("CostumeBuyCloseButton");
            Assert.False(Shown("CostumeBuyPopup"));
            Assert.Equal("Costume_SHIELD_05", SpriteOf("CharacterCostumeShield"));

            // Restart keeps the equipped head and shield and the bought HEAD_02.
            Restart();
            Assert.Equal(ECostumeHead.HEAD_01, Data.myCostumeHead);
            Assert.Equal(ECostumeShield.SHIELD_05, Data.myCostumeShield);
            Assert.True(PlayerInfo.Instance.IsHaveCostume(ECostumeHead.HEAD_02));
        }

        [Fact]
        public void M14_PetPage_FarmerEarnsCoinsAndTheClockShowsTheTime()
        {
            Do("wait 2");
            Click("PetButton");
            // Ten seconds on the pet page earn coins, and the counter text leaves 0.
            Do("wait 10");
            Assert.True(Data.coin > 0);
            Assert.NotEqual("0", TextOf("CoinText"));

            var now = DateTime.Now;
            foreach (var (hand, angle) in new[] { ("SecondHand", now.Second * 6f), ("MinuteHand", now.Minute * 6f), ("HourHand", now.Hour * 30f) })
            {
                float shown = Commands.Find(hand).transform.localEulerAngles.z;
                // Seconds and minutes turn 6 degrees each, and hours 30 degrees. The sum is taken
                // modulo 360 into 0 to 360, which is 0 when the hand's z equals minus the expected
                // angle. For example minute 15 gives 90, and a z of 270 gives 0. A hand passes
                // when it is within 6 degrees either way.
                float off = ((shown + angle) % 360f + 360f) % 360f;
                Assert.True(Math.Min(off, 360f - off) <= 6f, hand + " at " + shown);
            }
        }

        [Fact]
        public void M15_Saving_KeepsPlayerAndInventoryAcrossRestartAndResetClears()
        {
            PlayerInfo.Instance.AddCoin(1500, true);
            PlayerInfo.Instance.AddDiamond(7, true);
            Shop();
            // The wood box costs 1,000, leaving 500 coins, and adds one weapon to the one the
            // fresh save holds.
            Click("WoodBoxButton", "StoreConfirmButton");
            CloseGacha();
            Click("SettingButton", "SoundOffButton", "SettingCloseButton");
            string saved = Saved();

            Restart();
            string screen = Do("wait 2", "screen");
            // The snapshot compare after Restart shows every saved field came back; the execute2
            // call must also leave it unchanged.
            Assert.Equal(saved, Saved());
            Assert.Contains("CoinText: 500", screen);
            Assert.Contains("DiamondText: 7", screen);
            Assert.Equal(2, Counts().Values.Sum());
            Do("call InventoryManager execute2");
            Assert.Equal(saved, Saved());

            // Reset followed by Restart returns to a fresh save: 0 coins, sound on and a single
            // weapon.
            Do("call MainCanvas Reset");
            Restart();
            Do("wait 2");
            Assert.Equal(0, Data.coin);
            Assert.True(Data.isSoundOn);
            Assert.Equal(1, Counts().Values.Sum());
        }
    }
}
