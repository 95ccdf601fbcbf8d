/*
 * Tests of the main menu, built on the inherited MenuTest helpers. Each test sets game state
 * through PlayerInfo.Instance, Data or InventoryManager.Instance, then clicks named UI objects and
 * checks the texts, the message list and the stored data. Where a test calls SaveData and then
 * Restart, it is checking that the state survives a reload and is shown again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>The rules, branches and error paths that the main menu jobs rest on.</summary>
    public class MenuRuleTests : MenuTest
    {
        /// <summary>
        /// Each row is compared as one tuple, so a failing assert shows the weapon and level of the
        /// row. The last expected value is derived, not tabled: (weaponClass + 1) * (level + 1).
        /// For example, a class whose enum value is 0 at level 4 gives 1 * 5 = 5.
        /// </summary>
        [Fact]
        public void WeaponFigures_DamageUpgradeCoinsAndCounts_ByClassAndLevel()
        {
            Do("wait 2");
            // weapon, level: damage, next damage, upgrade coins, copies needed, royal power %
            foreach (var (key, level, damage, next, coins, count, bonus) in new[] {
                (EWeapon.SWORD_01, 0, 1L, 1L, 0, 1, 0), (EWeapon.SWORD_01, 4, 8L, 16L, 4500, 3, 4), (EWeapon.SWORD_01, 9, 256L, 512L, 7500, 5, 9),
                (EWeapon.SWORD_02, 3, 25L, 57L, 5000, 3, 6), (EWeapon.SWORD_02, 8, 1591L, 3659L, 10000, 5, 16),
                (EWeapon.SWORD_03, 2, 54L, 145L, 7500, 2, 6), (EWeapon.SWORD_03, 7, 7689L, 20760L, 20000, 5, 21),
                (EWeapon.SWORD_04, 1, 100L, 490L, 10000, 2, 4), (EWeapon.SWORD_04, 5, 57643L, 282450L, 30000, 4, 20),
                (EWeapon.SWORD_04, 6, 282450L, 1384005L, 30000, 4, 24) })
            {
                var weapon = Weapon(key);
                weapon.Level = level;
                int unit = (int)weapon.baseData.weaponClass + 1;
                Assert.Equal((key, level, damage, next, coins, count, bonus, unit * (level + 1)),
                    (key, level, weapon.Damage, weapon.NextDamage, weapon.needCoin, weapon.NextNeedCount, weapon.BonusPercent, weapon.NextBonusPercent));
            }
        }

        /// <summary>
        /// The first AddNewWeapon marks the axe as owned and new, at level 1 with one copy. The
        /// call with 2 adds copies only, so the count reaches 3 and the level stays 1.
        /// </summary>
        [Fact]
        public void Inventory_AddsCopiesAndUpgradesTakingCountAndCoins_RefusedWhenShort()
        {
            var axe = Weapon(EWeapon.AXE_02);
            InventoryManager.Instance.AddNewWeapon(EWeapon.AXE_02);
            Assert.True(axe.IsHave && axe.isNew && axe.Level == 1 && axe.HaveCount == 1);
            InventoryManager.Instance.AddNewWeapon(EWeapon.AXE_02, 2);
            Assert.True(axe.Level == 1 && axe.HaveCount == 3);

            // Setting this flag, saving and restarting starts the tutorial path into the
            // inventory. With no coins, the tutorial upgrade shows the coin message and leaves
            // SWORD_01 at level 1 with one copy.
            Data.isShowSecondTutorialsGoInventory = true;
            PlayerInfo.Instance.SaveData();
            Restart();
            Do("wait 2");
            Click("TutorialInventoryButton", "TutorialUpgradeButton");
            Assert.Equal(new[] { "Not enough coins." }, Messages());
            Assert.Equal(1, Weapon(EWeapon.SWORD_01).Level);
            Assert.Equal(1, Weapon(EWeapon.SWORD_01).HaveCount);

            // The axe is fetched again because the earlier reference was taken before Restart.
            axe = Weapon(EWeapon.AXE_02);
            // 2999 coins leave the upgrade disabled, and one more coin enables it. The upgrade
            // then leaves exactly 0, so it costs 3000 coins.
            PlayerInfo.Instance.AddCoin(2999, true);
            Click("WeaponButton");
            Do("wait 1");
            // "3 / 2" means 3 copies owned and 2 needed. Upgrading takes the 2 copies, which
            // leaves 1 of the 2 needed for the next level, shown as "1/2".
            Assert.Equal("3 / 2", TextOf("EquipmentSlot#7", "CountText"));
            Click("EquipmentSlot#7");
            Assert.True(Shown("UpgradeWeaponDisabled") && !Shown("UpgradeWeaponButton"));
            PlayerInfo.Instance.AddCoin(1, true);
            Click("WeaponInfoCloseButton", "EquipmentSlot#7", "UpgradeWeaponButton");
            Assert.True(axe.Level == 2 && axe.HaveCount == 1);
            Assert.Equal(0, Data.coin);
            Assert.Equal("1/2", TextOf("InfoPopupExpText"));

            // Even with 100000 coins the button stays disabled, because one copy is short of the
            // two now needed.
            PlayerInfo.Instance.AddCoin(100000, true);
            Click("WeaponInfoCloseButton", "EquipmentSlot#7");
            Assert.True(Shown("UpgradeWeaponDisabled") && !Shown("UpgradeWeaponButton"));
        }

        /// <summary>
        /// The small coin pack takes the 10 diamonds and adds 5000 coins to the data at once. The
        /// counters lag behind: they still read "0" after 1 s, show a value partway through at 1.9
        /// s, and reach "5,000" by 2.4 s.
        /// </summary>
        [Fact]
        public void Counters_ShowCoinsAndDiamondsAfterTheirDelay()
        {
            PlayerInfo.Instance.AddDiamond(10, true);
            Shop();
            Click("CoinSmallButton", "StoreConfirmButton");
            Assert.Equal(5000, Data.coin);
            Assert.Equal(0, Data.crystal);
            Do("wait 1");
            Assert.Equal("0", TextOf("CoinText"));
            Assert.Equal("0", TextOf("DiamondText"));
            Do("wait 0.9");
            // Thousands separators are removed before parsing, as the final "5,000" shows the
            // counter uses them.
            int halfway = int.Parse(TextOf("CoinText").Replace(",", ""));
            Assert.InRange(halfway, 1, 4999);
            Do("wait 0.5");
            Assert.Equal("5,000", TextOf("CoinText"));
        }

        /// <summary>
        /// HEAD_03 sits in slot 4 and needs three watched ads. The count is stored, so after
        /// Restart it is still 2 left. The third ad unlocks the costume, equips it, closes the buy
        /// popup and shows its name on the slot.
        /// </summary>
        [Fact]
        public void CostumeAds_UnlockOnceTheWatchedCountReachesThePrice()
        {
            Do("wait 2");
            Click("CostumeButton");
            Do("wait 1");
            Click("CostumeSlot#4");
            Assert.Equal("3 LEFT", TextOf("BuyCostumePriceText"));
            Click("WatchAdButton");
            Assert.Equal("2 LEFT", TextOf("BuyCostumePriceText"));
            Assert.Equal(1, PlayerInfo.Instance.GetShowCostumeADCount(ECostumeHead.HEAD_03));

            Restart();
            Do("wait 2");
            Click("CostumeButton");
            Do("wait 1");
            Assert.Equal("2 LEFT", TextOf("CostumeSlot#4", "PriceText"));
            Click("CostumeSlot#4", "WatchAdButton");
            Assert.False(PlayerInfo.Instance.IsHaveCostume(ECostumeHead.HEAD_03));
            Assert.Equal("1 LEFT", TextOf("BuyCostumePriceText"));
            Click("WatchAdButton");
            Assert.True(PlayerInfo.Instance.IsHaveCostume(ECostumeHead.HEAD_03));
            Assert.Equal(ECostumeHead.HEAD_03, Data.myCostumeHead);
            Assert.False(Shown("CostumeBuyPopup"));
            Assert.Equal("Ponytail", TextOf("CostumeSlot#4", "NameText"));
        }

        /// <summary>
        /// All three cooldowns start at 00:00. After one use each, the wood box uses FREE_GOLDBOX
        /// at 10 minutes and the silver box uses FREE_EXPENSIVEGOLDBOX at 30 minutes, while the
        /// free diamond sets no cooldown.
        /// </summary>
        [Fact]
        public void RewardVideoCoolDowns_CountDownInMinutesAndSecondsAndEndInTheShop()
        {
            var player = PlayerInfo.Instance;
            Func<ERewardVideo, string> left = player.GetRewardVideoLeftCoolTime;
            Assert.All(new[] { ERewardVideo.FREE_DIAMOND, ERewardVideo.FREE_GOLDBOX, ERewardVideo.FREE_EXPENSIVEGOLDBOX },
                video => Assert.Equal("00:00", left(video)));
            Shop();
            Click("FreeWoodBoxButton");
            CloseGacha();
            Click("FreeSilverBoxButton");
            CloseGacha();
            Click("FreeDiamondButton");
            Assert.Equal("10:00", left(ERewardVideo.FREE_GOLDBOX));
            Assert.Equal("30:00", left(ERewardVideo.FREE_EXPENSIVEGOLDBOX));
            Assert.Equal("00:00", left(ERewardVideo.FREE_DIAMOND));

            // Ready times are stored as UTC ticks. A time 75 s ahead reads "01:15", and a time one
            // second in the past counts as ready.
            Data.rewardVideoReadyTimeList[(int)ERewardVideo.FREE_GOLDBOX] = DateTime.UtcNow.AddSeconds(75).Ticks;
            Data.rewardVideoReadyTimeList[(int)ERewardVideo.FREE_EXPENSIVEGOLDBOX] = DateTime.UtcNow.AddSeconds(-1).Ticks;
            player.SaveData();
            Restart();
            Assert.Equal("01:15", PlayerInfo.Instance.GetRewardVideoLeftCoolTime(ERewardVideo.FREE_GOLDBOX));
            Shop();
            Assert.True(Shown("FreeWoodBoxCoolTime") && !Shown("FreeWoodBoxReady"));
            // 01:14 is also accepted because a second may pass before the shop text is read.
            Assert.Matches("^01:1[45]$", TextOf("FreeWoodBoxCoolTime"));
            Assert.EndsWith("does not respond", Do("click FreeWoodBoxButton"));
            Assert.True(Shown("FreeSilverBoxReady") && Shown("FreeDiamondReady"));
            Click("FreeSilverBoxButton");
            // A free silver box yields 2 items, and the free wood box below yields 8.
            Assert.Equal(2, CloseGacha().Count);

            // This time the ready time is changed without a restart. After 0.1 s the shop already
            // shows the button as ready, so the shop rechecks the time while it is open.
            Data.rewardVideoReadyTimeList[(int)ERewardVideo.FREE_GOLDBOX] = DateTime.UtcNow.AddSeconds(-1).Ticks;
            Do("wait 0.1");
            Assert.True(Shown("FreeWoodBoxReady") && !Shown("FreeWoodBoxCoolTime"));
            Click("FreeWoodBoxButton");
            Assert.Equal(8, CloseGacha().Count);
        }

        /// <summary>
        /// Each box is bought three times as a 10-pack, and 33 items come back, so every 10-pack
        /// yields 11. Every class drawn must lie within the box's range, and the lowest class must
        /// appear at least once among the 33.
        /// </summary>
        [Fact]
        public void Gacha_DrawsByRank_WoodCtoA_SilverBtoS_GoldOnlyS()
        {
            PlayerInfo.Instance.AddCoin(300000, true);
            PlayerInfo.Instance.AddDiamond(3000, true);
            Shop();
            foreach (var (box, lowest, highest) in new[] { ("Wood10BoxButton", EObjectClass.C, EObjectClass.A),
                ("Silver10BoxButton", EObjectClass.B, EObjectClass.S), ("Gold10BoxButton", EObjectClass.S, EObjectClass.S) })
            {
                var before = Counts();
                for (int i = 0; i < 3; i++)
                {
                    Click(box, "StoreConfirmButton");
                    CloseGacha();
                }
                var classes = Gained(before).Select(k => Weapon(k).baseData.weaponClass).ToList();
                Assert.Equal(33, classes.Count);
                Assert.All(classes, c => Assert.InRange(c, lowest, highest));
                Assert.Contains(lowest, classes);
            }
            // Across the three boxes the purchases spend exactly 180000 coins and all 3000
            // diamonds.
            Assert.Equal(300000 - 30000 - 150000, Data.coin);
            Assert.Equal(0, Data.crystal);
        }

        /// <summary>
        /// 999 coins and 9 diamonds are below every price here. Each refused purchase adds its
        /// message to the list and starts no gacha, and the saved data is compared with the
        /// snapshot at the end to show that nothing was taken.
        /// </summary>
        [Fact]
        public void ShortOfCoinsOrDiamonds_ShowsTheMessageAndTakesNothing()
        {
            PlayerInfo.Instance.AddCoin(999, true);
            PlayerInfo.Instance.AddDiamond(9, true);
            Shop();
            string saved = Saved();
            var shown = new List<string>();
            foreach (var (box, message) in new[] { ("WoodBoxButton", "Not enough coins."), ("Wood10BoxButton", "Not enough coins."),
                ("SilverBoxButton", "Not enough coins."), ("Silver10BoxButton", "Not enough coins."), ("GoldBoxButton", "Not enough diamonds."),
                ("Gold10BoxButton", "Not enough diamonds."), ("CoinSmallButton", "Not enough diamonds."),
                ("CoinMiddleButton", "Not enough diamonds."), ("CoinLargeButton", "Not enough diamonds.") })
            {
                Click(box, "StoreConfirmButton");
                shown.Add(message);
                Assert.Equal(shown, Messages());
                Assert.False(Shown("GachaDirection"), box);
            }

            Click("CostumeButton");
            Do("wait 2.5");
            // The message list is empty again after the wait on the costume screen, so earlier
            // messages are no longer listed by then.
            Assert.Empty(Messages());
            Click("CostumeSlot#2", "BuyButton");
            Assert.Equal(new[] { "Not enough coins." }, Messages());
            // Slot 2 is refused for coins and slot 5 for diamonds. The buy popup stays open after
            // the refusal.
            Click("CostumeBuyCloseButton", "CostumeSlot#5", "BuyButton");
            Assert.Equal(new[] { "Not enough coins.", "Not enough diamonds." }, Messages());
            Assert.True(Shown("CostumeBuyPopup"));
            Assert.Equal(saved, Saved());
        }

        [Fact]
        public void StageSelect_OpensTheStagesWhoseBossIsBeaten()
        {
            // Clearing stage 3 twice leaves one entry in the list. On the stage select, each
            // cleared index shows its button, stage 0 is open without a clear, and stage 2, which
            // is not in the list, stays locked.
            PlayerInfo.Instance.ClearStage(1);
            PlayerInfo.Instance.ClearStage(3);
            PlayerInfo.Instance.ClearStage(3);
            Assert.Equal(new[] { 1, 3 }, Data.clearStageList);
            Restart();
            Do("wait 2");
            Click("GameStartButton");
            Assert.True(Shown("Stage0Button") && Shown("Stage1Button") && Shown("Stage2Locked") && Shown("Stage3Button"));
            Assert.False(Shown("Stage1Locked") || Shown("Stage2Button") || Shown("Stage3Locked"));
            Click("GameStartCloseButton");
            Assert.False(Shown("GameStartPopup"));
        }

        [Fact]
        public void PaidPacks_BoughtBackToBack_GrantEachWeaponOnce()
        {
            Shop();
            // AnswerPaid makes the billing service report success. The two packs are bought back
            // to back and the test waits 2.1 s for both to finish; 9 gained weapons in total shows
            // that each pack's weapons are granted once.
            BillingService.AnswerPaid = true;
            var before = Counts();
            Click("StarterPackButton", "StoreConfirmButton", "KnightPackButton", "StoreConfirmButton");
            Do("wait 2.1");
            CloseGacha();
            Assert.Equal(9, Gained(before).Count);
        }
    }
}
