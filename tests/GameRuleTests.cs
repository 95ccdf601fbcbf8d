/*
 * Tests that drive the game scene through text commands given to Do, such as "key X", "wait 0.3",
 * "click …" and "call …". Each test calls EnterGame, sets up a state by forcing building levels or
 * writing singleton fields, then checks three things: the rendered screen text, the log the run
 * writes, and the data on BuildingManager, PlayerInfo and PlayerController. LoseAllHearts and
 * Count are the local helpers. Screen, Shown, Clear, WaitForReach and the other helpers come from
 * the GameSceneTest base.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>The rules and branches the game scene's jobs rest on.</summary>
    public class GameRuleTests : GameSceneTest
    {
        /// <summary>
        /// Calls GameCanvas HitCharacter and waits 0.3 s after each call until the screen shows no
        /// hearts, then returns that last screen so callers see what shows right when the last
        /// heart goes.
        /// </summary>
        string LoseAllHearts()
        {
            while (Hearts(Screen()) > 0)
            {
                Do("call GameCanvas HitCharacter", "wait 0.3");
            }
            return Screen();
        }

        /// <summary>
        /// Regex.Escape makes every character literal, so the count is the number of
        /// non-overlapping places the exact text occurs in the whole log so far.
        /// </summary>
        int Count(string text)
        {
            return Regex.Matches(log, Regex.Escape(text)).Count;
        }

        [Fact]
        public void Waves_LevelEveryFourSpawns_HpByLevel_BonusBoxThenBossOnTenth()
        {
            EnterGame();
            // Two clears still show WAVE 1 and the third shows WAVE 2 with a building at 2/2, and
            // 2 is stored as the best wave.
            Clear(2);
            Assert.Equal("WAVE 1", Text(Screen(), "WaveNumText"));
            Clear(1);
            string screen = Screen();
            Assert.Equal("WAVE 2", Text(screen, "WaveNumText"));
            Assert.Equal("2/2", Shown(screen).hp);
            Assert.Equal(2, (int)PlayerInfo.Instance.myData.myBestWave);

            // BUILDINGHP follows the level: 1 gives 1, 3 gives 5, 4 gives 13, and from 11 on each
            // level doubles it, 13440 to 26880 to 53760.
            foreach (var (level, hp) in new[] { (1, 1L), (3, 5L), (4, 13L), (11, 13440L), (12, 26880L), (13, 53760L) })
            {
                BuildingManager.Instance.SetBuildingLevel(level);
                Assert.Equal(hp, BuildingManager.Instance.BUILDINGHP);
            }

            // Levels 4 to 6 send the second tier: the wood building, or now and then the mushroom building.
            string name = "Wood2Building";
            // Up to 20 level-5 spawns are drawn, skipping the wood building and any box, and the
            // first other one must be the mushroom building.
            for (int i = 0; i < 20 && (name == "Wood2Building" || name == "ItemBox"); i++)
            {
                NextBuildingAtLevel(5);
                name = Shown(Do("wait 0.5", "screen")).name;
            }
            Assert.Equal("MushroomBuilding", name);

            // The bonus box chance opens after the third level-up; a box landing costs no heart and goes.
            Do("call BuildingManager SetBuildingLevel 11");
            // At most 40 clears at level 11 until a box is the shown building, which must come at
            // wave 13 or later; the box is then left to go on its own and hearts stay at 3.
            for (int i = 0; i < 40 && Shown(Screen()).name != "ItemBox"; i++)
            {
                Clear(1);
            }
            screen = Screen();
            Assert.Equal("ItemBox", Shown(screen).name);
            Assert.True(Number(Text(screen, "WaveNumText")) >= 13, screen);
            Building box = BuildingManager.Instance.spawnBuildingList[0];
            WaitFor(() => box == null);
            screen = Screen();
            Assert.Equal(3, Hearts(screen));
            Assert.NotEqual("ItemBox", Shown(screen).name);

            // After level 9 is set, clears go on, at most four, while WAVE 9 shows; wave 10 shows
            // BOSS first, and the boss is read only once Lowest returns it.
            Do("call BuildingManager SetBuildingLevel 9");
            for (int i = 0; i < 4 && Text(Screen(), "WaveNumText") == "WAVE 9"; i++)
            {
                Clear(1);
            }
            screen = Do("wait 0.5", "screen");
            Assert.Equal("WAVE 10", Text(screen, "WaveNumText"));
            Assert.Equal("BOSS", Text(screen, "BossMessage"));
            WaitFor(() => Lowest() != null);
            screen = Screen();
            Assert.Equal(("RoseBoss", "99,560/99,560"), (Shown(screen).name, Shown(screen).hp));
        }

        [Fact]
        public void LastBoss_ClearsGameWithCredits()
        {
            // ClearStage(3) unlocks Stage3Button, which starts at wave 31; level 39 and three
            // clears bring the SphinxBoss, and AllSetHp 1 lets one hit end it.
            PlayerInfo.Instance.ClearStage(3);
            EnterGame("Stage3Button");
            string screen = Screen();
            Assert.Equal("WAVE 31", Text(screen, "WaveNumText"));
            Assert.Matches("^(Cactus0[123]|Ammonite|Cobra|Scorpion)Building$", Shown(screen).name);

            Do("call BuildingManager SetBuildingLevel 39");
            Clear(3);
            WaitFor(() => Lowest() != null);
            Assert.Equal("SphinxBoss", Shown(Screen()).name);
            Do("call BuildingBossSphinx AllSetHp 1");
            WaitForReach();
            Do("key X");

            // Credits and the clear music follow the last boss with the wave label gone and 40
            // saved as best wave, but stage 4 is not added to clearStageList; GAME CLEAR and the
            // score report come 24 s later.
            screen = Do("wait 1", "screen");
            Assert.Equal("CREDITS", Text(screen, "CreditRollText"));
            Assert.Contains("music clear", screen);
            Assert.Null(Text(screen, "WaveNumText"));
            Assert.Equal(40, (int)PlayerInfo.Instance.myData.myBestWave);
            Assert.DoesNotContain(4, PlayerInfo.Instance.myData.clearStageList);

            screen = Do("wait 24", "screen");
            Assert.Equal("GAME CLEAR", Text(screen, "GameOverText"));
            Assert.Contains("report score " + Score(screen) + " to", log);
        }

        [Fact]
        public void FloorHit_DamageScoreCoinsAndFloorTypes()
        {
            PlayerInfo.Instance.myData.isDoubleCoin = true;
            EnterGame();
            NextBuildingAtLevel(4);
            WaitForReach();
            string screen = Screen();
            int score = Score(screen);
            int coins = Coins;
            int floors = Shown(screen).floors;

            screen = Do("key X", "screen");
            Assert.Equal("12/13", Shown(screen).hp);
            Assert.Equal("12/13", Text(Do("wait 0.02", "screen"), "FloorHpText"));
            // A NEVERBREAK floor takes a hit with no change to hp, floor count, score or coins.
            Lowest().myType = EFloorType.NEVERBREAK;
            screen = Do("key X", "wait 0.3", "screen");
            Assert.Equal("12/13", Shown(screen).hp);
            Assert.Equal(floors, Shown(screen).floors);
            Assert.Equal((score, coins), (Score(screen), Coins));

            WaitFor(() => Lowest().transform.position.y <= -2.85f);
            Lowest().myType = EFloorType.ITEM;
            screen = Do("wait 0.3", "key X", "wait 0.3", "screen");
            int broken = floors - Shown(screen).floors;
            Assert.True(broken > 0, screen);
            // Per broken floor: score 50 × level 4, coins 11 to 15 × 4 × 2 for double coins; with
            // 2 floors broken that is +400 score and +176 to +240 coins.
            Assert.Equal(score + broken * 50 * 4, Score(screen));
            Assert.InRange(Coins - coins, broken * 4 * 11 * 2, broken * 4 * 15 * 2);
            Assert.InRange(Diamonds, 8, 12);
        }

        [Fact]
        public void EquippedWeapon_DamageWithRoyalBonusReachesWeaponBase()
        {
            Equip(EWeapon.SWORD_03, 3);
            InventoryManager.Instance.AddNewWeapon(EWeapon.AXE_04);
            InventoryManager.Instance.GetWeaponData(EWeapon.AXE_04).Level = 2;
            EnterGame();
            // Class A level 3: 20, 54, 145; bonus: wooden sword 1% + class A 3% x 3 + class S 4% x 2 = 18%.
            long damage = 145 + 145 * 18 / 100;
            Assert.Equal(damage, PlayerController.Instance.myWeapon.MyDamage);

            NextBuildingAtLevel(11);
            WaitForReach();
            string screen = Do("key X", "screen");
            // A hit on the 13440 hp floor must remove 80% to 120% of the damage, in integer math
            // 136 to 205 for 171.
            Assert.InRange(13440 - Number(Shown(screen).hp.Split('/')[0]), damage * 8 / 10, damage * 12 / 10);

            // After that hit, 38 more gauge units leave the slide arrow hidden and one more shows
            // SLIDE UP.
            FillSkillGauge(38);
            Assert.Null(Text(Do("wait 0.02", "screen"), "AttackButtonSlideArrowLabel"));
            FillSkillGauge(1);
            Assert.Equal("SLIDE UP", Text(Do("wait 0.02", "screen"), "AttackButtonSlideArrowLabel"));
        }

        [Fact]
        public void SkillGauge_FillsFasterWithCombo()
        {
            EnterGame();
            NextBuildingAtLevel(11);
            WaitForReach();
            // With 56 units, a hit at combo 1 does not arm the skill; after 49 AddCombo calls lift
            // the combo to 50, the hit at combo 51 does.
            FillSkillGauge(56);
            string screen = Do("key X", "screen");
            Assert.Equal("1 Combo", Text(screen, "ComboTextPro"));
            Assert.Null(Text(screen, "AttackButtonSlideArrowLabel"));
            for (int i = 1; i < 50; i++)
            {
                GameManager.Instance.AddCombo();
            }
            screen = Do("key X", "screen");
            Assert.Equal("51 Combo", Text(screen, "ComboTextPro"));
            Assert.Equal("SLIDE UP", Text(screen, "AttackButtonSlideArrowLabel"));
        }

        [Theory]
        [InlineData(EWeapon.SPEAR_01, 3, 6f, true, "13,434/13,440")]
        [InlineData(EWeapon.AXE_01, 1, 1.2f, false, "13,418/13,440")]
        [InlineData(EWeapon.STAFF_01, 1, 1.2f, false, "13,423/13,440")]
        public void WeaponSkills_DragonOnePunchAndFlame(EWeapon weapon, int level, float slideAtY, bool attack, string hp)
        {
            Equip(weapon, level);
            EnterGame();
            NextBuildingAtLevel(11);
            FillSkillGauge(60);
            WaitForReach(slideAtY);
            Slide("AttackButton");
            Do("wait 0.8");
            if (attack)
            {
                Do("key X");
            }
            string screen = Do("wait 5.5", "screen");
            Assert.Equal(hp, Shown(screen).hp);
            Assert.DoesNotContain("time x", screen);
        }

        [Fact]
        public void JumpGauge_ThreeJumpsArmTheSlash_SlashStopsAtStrongFloor()
        {
            EnterGame();
            // Spawning is paused so the jumps meet no building; two jumps leave the arrow hidden
            // and the third, done by sliding, arms the slash without firing it.
            BuildingManager.Instance.buildingSpawnPause = true;
            Clear(1);
            for (int i = 0; i < 2; i++)
            {
                Do("touch JumpButton down", "touch JumpButton up", "wait 1.2");
            }
            Assert.Null(Text(Screen(), "JumpButtonSlideArrowLabel"));
            Slide("JumpButton");
            Do("wait 1.2");
            Assert.Equal(3, Count("player_jump"));
            Assert.Equal(0, Count("player_skill_left"));
            Assert.Equal("SLIDE UP", Text(Screen(), "JumpButtonSlideArrowLabel"));

            // Fired at a level-4 building, the slash breaks no floor and leaves the lowest at
            // 4/13, so it dealt 9 there.
            Do("call BuildingManager SetBuildingLevel 4");
            BuildingManager.Instance.buildingSpawnPause = false;
            WaitForReach();
            int floors = Shown(Screen()).floors;
            Slide("JumpButton");
            string screen = Do("wait 1", "screen");
            Assert.Equal(1, Count("player_skill_left"));
            Assert.Null(Text(screen, "JumpButtonSlideArrowLabel"));
            Assert.Equal(floors, Shown(screen).floors);
            Assert.Equal("4/13", Shown(screen).hp);
        }

        [Fact]
        public void Shield_BounceResetsCombo_CoolDownBlocksThenFrees()
        {
            EnterGame();
            WaitForReach();
            Assert.Contains("combo 1", Do("key X", "screen"));

            Do("key DownArrow down");
            WaitFor(() => log.Contains("player_shield"));
            string screen = Do("key DownArrow up", "screen");
            Assert.Contains("combo 0", screen);
            Assert.Equal("COOL-DOWN", Text(screen, "ShieldCooltimeLabel"));

            // During the cool-down both shield inputs do nothing: the building comes to rest, no
            // second shield is logged and a heart is lost.
            Do("touch ShieldButton down", "key DownArrow down");
            WaitFor(() => Lowest().transform.position.y <= -2.85f);
            Do("touch ShieldButton up", "key DownArrow up", "wait 0.1");
            Assert.Equal(1, Count("player_shield"));
            Assert.Equal(2, Hearts(Screen()));

            // After 1.3 s more the cool-down label is gone and the shield pushes the resting
            // building up.
            screen = Do("wait 1.3", "screen");
            Assert.Null(Text(screen, "ShieldCooltimeLabel"));
            Do("touch ShieldButton down", "wait 0.1");
            Assert.Equal(2, Count("player_shield"));
            Assert.True(Shown(Screen()).y > Shown(screen).y, "the resting building did not bounce");
        }

        [Fact]
        public void GameOver_BossWaveOffersOneMore_ReviveOnceOrNoThanks()
        {
            EnterGame();
            Do("call BuildingManager SetBuildingLevel 9");
            Clear(3);
            WaitFor(() => Lowest() != null);
            WaitForReach();
            Do("key X");
            long bossHp = Lowest().nowHp;
            string screen = LoseAllHearts();
            Assert.Null(Text(screen, "GameOverText"));
            screen = Do("wait 1", "screen");
            Assert.Contains("[OneMoreYesButton]", screen);
            Assert.DoesNotContain("[NoThanksButton]", screen);
            Assert.Contains("time x0", screen);

            // Yes plays a rewarded video and revives with one heart, the boss showing the hp read
            // after the first hit as both current and maximum; the next lost heart ends the game
            // with no second offer.
            screen = Do("click OneMoreYesButton", "screen");
            Assert.Contains("Ad: rewarded video played", log);
            Assert.Equal(1, Hearts(screen));
            Assert.Equal(("RoseBoss", bossHp + "/" + bossHp), (Shown(screen).name, Shown(screen).hp.Replace(",", "")));
            screen = Do("wait 1.2", "call GameCanvas HitCharacter", "wait 2", "screen");
            Assert.Equal("GAME OVER", Text(screen, "GameOverText"));
            Assert.DoesNotContain("[OneMoreYesButton]", screen);
            Assert.Contains("report score " + Score(screen) + " to", log);

            // On a restarted run No thanks shows by 3 s after the last heart and ends the game,
            // and Restart keeps the coins earned before.
            Do("click RestartButton", "wait 3", "call BuildingManager SetBuildingLevel 10");
            Assert.Equal(3, Hearts(Screen()));
            WaitForReach();
            int coins = Coins;
            Do("key X");
            Assert.True(Coins > coins, "no coins for the broken floor");
            coins = Coins;
            LoseAllHearts();
            screen = Do("wait 3", "screen");
            Assert.Contains("[NoThanksButton]", screen);
            screen = Do("click NoThanksButton", "wait 2", "screen");
            Assert.DoesNotContain("[OneMoreYesButton]", screen);
            Assert.Equal("GAME OVER", Text(screen, "GameOverText"));
            Restart();
            Assert.Equal(coins, Coins);
        }
    }
}
