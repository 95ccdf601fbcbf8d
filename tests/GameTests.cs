/*
 * Drives the game scene through text commands the way a player would. GameSceneTest builds on
 * HostTest's Do and Screen to enter a stage, force the next building's level, clear buildings and
 * wait for floors to come down. It reads the text screen with regular expressions to get the
 * score, the player's height, the first building line and the heart count, and it reads coins and
 * diamonds straight from the saved player data. Each GameTests fact starts from the fresh save
 * file and the seeded random state that HostTest sets up, so exact values like a score of 50 or a
 * floor HP can be compared. The helpers other than EnterGame expect the game scene to be loaded
 * already.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Plays the game scene as a player does and reads the text screen; shared by the game's job and rule tests.
    /// </summary>
    public abstract class GameSceneTest : HostTest
    {
        /// <summary>
        /// Spliced into "call Building AllHit" commands as the hit amount; the tests rely on one
        /// such call clearing the whole building on screen.
        /// </summary>
        protected const string Huge = "1000000000000000000";

        /// <summary>From the main menu into the game, as a player does (stage 0 unless another button is given).</summary>
        protected string EnterGame(string stageButton = "Stage0Button", float wait = 5f)
        {
            // The opening wait lets the loading cover go before the first click (M01 shows LOADING
            // is gone after 1.5 s), and the wait between the two clicks lets the stage popup open.
            Do("wait 2", "click GameStartButton", "wait 1", "click " + stageButton);
            // Formatted with the invariant culture so the command always reads a dot as the
            // decimal point, as in "3" or "2.5". The value returned is whatever this final wait
            // command printed.
            return Do("wait " + wait.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Sets the level, then clears the building on screen so that the next one comes at that level.</summary>
        protected void NextBuildingAtLevel(int level)
        {
            // The level must be set before the clear: the building already on screen keeps its
            // level, and only the one spawned after AllHit picks up the new value.
            Do("call BuildingManager SetBuildingLevel " + level, "call Building AllHit " + Huge);
        }

        /// <summary>Clears the buildings on screen one after another, as setup.</summary>
        protected void Clear(int buildings)
        {
            // Each AllHit clears only the building currently on screen, so the loop steps through
            // that many spawns one after another.
            for (int i = 0; i < buildings; i++)
            {
                Do("call Building AllHit " + Huge);
            }
        }

        /// <summary>
        /// Calls SkillGaugeUp directly on the equipped weapon and skips input; G05 uses 60 calls to
        /// reach the point where the slide-up label appears.
        /// </summary>
        protected static void FillSkillGauge(int hits)
        {
            for (int i = 0; i < hits; i++)
            {
                PlayerController.Instance.myWeapon.SkillGaugeUp();
            }
        }

        /// <summary>Owns the weapon at the level and equips it (before the game starts).</summary>
        protected static void Equip(EWeapon key, int level)
        {
            // The weapon is added first so that GetWeaponData returns the owned entry whose Level
            // is then set.
            InventoryManager.Instance.AddNewWeapon(key);
            InventoryManager.Instance.GetWeaponData(key).Level = level;
            InventoryManager.Instance.myData.selectWeaponKey = key;
        }

        /// <summary>The lowest floor of the first building still standing, or null.</summary>
        protected static Floor Lowest()
        {
            // Buildings destroyed by Unity compare equal to null through its overloaded ==, so the
            // filter skips both those and buildings with no floors left. The first remaining
            // building's floor 0 is returned; when none is left the result is null.
            return BuildingManager.Instance.spawnBuildingList
                .Where(b => b != null && b.floorList.Count > 0)
                .Select(b => b.floorList[0])
                .FirstOrDefault();
        }

        /// <summary>Lets time pass until the lowest floor has come down to y (the attack reaches about y 1.4).</summary>
        protected void WaitForReach(float y = 1.2f)
        {
            // Lowest is checked for null first because between buildings there may be none. The
            // 1.2 default sits just under the roughly 1.4 reach of the attack, so an attack made
            // right after this wait lands.
            WaitFor(() => Lowest() != null && Lowest().transform.position.y <= y);
        }

        /// <summary>Lets time pass (up to 10 s) until the condition holds.</summary>
        protected void WaitFor(System.Func<bool> condition)
        {
            // At most 200 steps of 0.05 s, which is 10 s of game time; the loop stops as soon as
            // the condition holds. The condition is checked again after the loop, so it also
            // passes when it only becomes true on the last step.
            for (int i = 0; i < 200 && !condition(); i++)
            {
                Do("wait 0.05");
            }
            Assert.True(condition(), "waited in vain");
        }

        protected string Slide(string button)
        {
            // Press, drag up by 300 on y, then release: the slide-up gesture that fires a skill.
            // The returned text is the output of the release.
            return Do("touch " + button + " down", "drag " + button + " 0 300", "touch " + button + " up");
        }

        /// <summary>The text an object shows on the screen, or null when it is not on screen.</summary>
        protected static string Text(string screen, string name)
        {
            // In multiline mode this matches a whole screen line: optional indent, the escaped
            // name, then a colon and a space. The rest of the line is captured and trimmed, so "
            // WaveText: WAVE 1" gives "WAVE 1". Escaping keeps names with characters such as #
            // literal. Only the first match counts, and null means the object is not on screen,
            // which tests use to assert that something is hidden.
            Match match = Regex.Match(screen, "(?m)^ *" + Regex.Escape(name) + ": (.*)$");
            return match.Success ? match.Groups[1].Value.Trim() : null;
        }

        protected static long Number(string text)
        {
            // Removes everything except digits and minus signs and then parses, so "+1,234" gives
            // 1234 and "x3" gives 3. Text with no digits at all becomes empty, and long.Parse
            // throws on that.
            return long.Parse(Regex.Replace(text, "[^0-9-]", string.Empty), CultureInfo.InvariantCulture);
        }

        protected static int Score(string screen)
        {
            // Reads the number after "score", with its commas, so "score 1,250" gives 1250. When
            // the line is missing, the group is empty and Number throws.
            return (int)Number(Regex.Match(screen, @"score ([\d,]+)").Groups[1].Value);
        }

        protected static float PlayerY(string screen)
        {
            // Takes the token after "y" in the player line, so "player at x -2.8 y -2.9" gives
            // -2.9.
            return float.Parse(Regex.Match(screen, @"player at x \S+ y (\S+)").Groups[1].Value, CultureInfo.InvariantCulture);
        }

        /// <summary>The first building line: name, y, floors, and the lowest floor's HP as "now/max".</summary>
        protected static (string name, float y, int floors, string hp) Shown(string screen)
        {
            // Only the first building line is read. The HP part is optional, so group 4 is an
            // empty string when that line has none. For example "building WoodBuilding at y 3.5:
            // 12 floors, lowest floor HP 13,440/13,440" gives ("WoodBuilding", 3.5, 12,
            // "13,440/13,440").
            Match m = Regex.Match(screen, @"building (\w+) at y (\S+): (\d+) floors(?:, lowest floor HP (\S+))?");
            Assert.True(m.Success, "no building on screen:\n" + screen);
            return (m.Groups[1].Value, float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture),
                int.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture), m.Groups[4].Value);
        }

        protected static int Hearts(string screen)
        {
            // Counts lines of the form "Heart<digit>: ", one for each heart on screen; G03 sees
            // this drop from 3 to 2 when a building lands.
            return Regex.Matches(screen, "(?m)^ *Heart\\d: ").Count;
        }

        protected static int Coins
        {
            // Read from the saved player data rather than the screen, so the value is current
            // before any counter text has caught up.
            get { return PlayerInfo.Instance.myData.coin; }
        }

        protected static int Diamonds
        {
            get { return PlayerInfo.Instance.myData.crystal; }
        }
    }

    /// <summary>One short test for each job of the game scene.</summary>
    public class GameTests : GameSceneTest
    {
        [Fact]
        public void G01_Start_ShowsStageAndWaveAndDropsPlayerIn()
        {
            // The short wait catches the stage banner while it is still up and the player while
            // still above the ground (y above 0).
            EnterGame(wait: 3f);
            string screen = Screen();
            Assert.Equal("GREEN FOREST", Text(screen, "StageNameText"));
            Assert.Equal("WAVE 1", Text(screen, "WaveText"));
            Assert.Equal(3, Hearts(screen));
            Assert.True(PlayerY(screen) > 0f, screen);

            // Three seconds later the banner is gone and the player stands at y -2.9, the same
            // resting height a landed building shows in G03.
            screen = Do("wait 3", "screen");
            Assert.Equal(-2.9f, PlayerY(screen));
            Assert.Null(Text(screen, "StageNameText"));
            // Either building type is accepted for stage 0.
            Assert.Matches("^(Wood|Slime)Building$", Shown(screen).name);
        }

        [Fact]
        public void G02_Attack_BreaksFloorsAndPaysCoins()
        {
            EnterGame();
            // Waiting until the floor is within reach before every attack keeps the floor counts
            // predictable; an attack made too early would leave the count unchanged.
            WaitForReach();
            var building = Shown(Screen());
            Do("key X", "wait 0.3");
            string screen = Screen();
            Assert.Equal(building.floors - 1, Shown(screen).floors);
            // One broken floor is worth 50 points, and the combo and hit texts both read 1.
            Assert.Equal(50, Score(screen));
            Assert.Equal("50", Text(screen, "ScoreText"));
            Assert.Equal("1 Combo", Text(screen, "ComboTextPro"));
            Assert.Equal("1", Text(screen, "Text"));
            // The coin drop varies from 11 to 15, and the CoinText popup shows the same amount
            // that was added.
            Assert.InRange(Coins, 11, 15);
            Assert.Equal("+" + Coins, Text(screen, "CoinText"));

            WaitForReach();
            // A press and release of the on-screen button breaks a floor just as key X does.
            Do("touch AttackButton down", "touch AttackButton up", "wait 0.1");
            Assert.Equal(building.floors - 2, Shown(Screen()).floors);

            // The reference becomes equal to null through Unity's == once the building is
            // destroyed, which ends the loop; ten more attacks are allowed.
            Building first = BuildingManager.Instance.spawnBuildingList[0];
            for (int i = 0; i < 10 && first != null; i++)
            {
                WaitForReach();
                Do("key X");
            }
            Assert.True(first == null, "the building was not broken");
            // At 50 points a floor, the score equals the starting floor count times 50, so 6
            // floors give 300. The wait lets the last floor's points arrive.
            Assert.Equal(building.floors * 50, Score(Do("wait 0.3", "screen")));
            // A building above y 5 is a fresh spawn, not the remains of the broken one.
            Assert.True(Shown(Screen()).y > 5f, "no new building came");
        }

        [Fact]
        public void G03_FallingBuilding_CostsHeartAndBreaksUnderAttack()
        {
            EnterGame();
            NextBuildingAtLevel(11);
            // The first check is at -2.85, just above the -2.9 where a landed building rests.
            WaitFor(() => Lowest().transform.position.y <= -2.85f);
            // Checked right after impact, before the next wait.
            Assert.True(Host.Commands.Find("BloodScreen").activeInHierarchy, "no blood screen");
            string screen = Do("wait 0.5", "screen");
            var building = Shown(screen);
            Assert.Equal(-2.9f, building.y);
            // The resting building still has its full floor HP and its y is -2.9.
            Assert.Equal("13,440/13,440", building.hp);
            Assert.Equal(2, Hearts(screen));
            // After a lost heart Hearts counts 2 and Blank3 appears on screen.
            Assert.NotNull(Text(screen, "Blank3"));

            // A building that has landed can still be attacked.
            Do("key X");
            Assert.True(Shown(Screen()).floors < building.floors, "the resting building did not break");
        }

        [Fact]
        public void G04_JumpShieldAndMove_ActOnPlayerAndBuilding()
        {
            EnterGame();
            // One press of the left arrow moves the player from the start to x -2.8.
            Do("key LeftArrow", "wait 0.3");
            Assert.Contains("player at x -2.8 y -2.9", Screen());
            // Read 0.15 s into the jump, while the player is still well above the ground; the
            // one-second wait lets the player land again.
            Do("key UpArrow", "wait 0.15");
            Assert.True(PlayerY(Screen()) > -2f, "the player did not jump");
            Do("wait 1");

            // The clear and the shield press are sent in one Do, so the new building falls onto a
            // raised shield. The heart count is taken before contact, and the WaitFor reads
            // HostTest's growing log for the shield sound.
            Do("call Building AllHit " + Huge, "key DownArrow down");
            int hearts = Hearts(Screen());
            WaitFor(() => log.Contains("player_shield"));
            float bounced = Shown(Screen()).y;
            // The screen is read with the key still held; only then is it released.
            string screen = Do("wait 0.1", "screen");
            Do("key DownArrow up");
            // A building that is higher 0.1 s after contact has been pushed back up by the shield.
            // The cooldown label and the unchanged heart count show the shield took the hit.
            Assert.True(Shown(screen).y > bounced, "the shield did not bounce the building");
            Assert.Equal("COOL-DOWN", Text(screen, "ShieldCooltimeLabel"));
            Assert.Equal(hearts, Hearts(screen));
        }

        [Fact]
        public void G05_WeaponSkill_SlideFiresCriticalBuff()
        {
            EnterGame();
            // Level 11 gives a floor with enough HP to survive the buffed hit, so the damage can
            // be read from what is left.
            NextBuildingAtLevel(11);
            Assert.Null(Text(Screen(), "AttackButtonSlideArrowLabel"));
            FillSkillGauge(60);
            // The short wait lets the label show up once the gauge is full.
            Assert.Equal("SLIDE UP", Text(Do("wait 0.02", "screen"), "AttackButtonSlideArrowLabel"));

            WaitForReach();
            Slide("AttackButton");
            // The output of the wait reports time x0, meaning time has stopped after the skill
            // fired.
            Assert.Contains("time x0", Do("wait 0.1"));
            // After 1.5 s one attack lands with the buff: 13,440 minus 13,436 is 4 damage, and the
            // label is gone because the gauge has been spent.
            string screen = Do("wait 1.5", "key X", "screen");
            Assert.Null(Text(screen, "AttackButtonSlideArrowLabel"));
            Assert.Contains("CriticalDamageText", screen);
            Assert.Equal("13,436/13,440", Shown(screen).hp);
        }

        [Fact]
        public void G06_SlideJump_SlashBreaksFloors()
        {
            EnterGame();
            // Three jumps, each with 1.2 s to land, fill the jump skill gauge.
            for (int i = 0; i < 3; i++)
            {
                Do("touch JumpButton down", "touch JumpButton up", "wait 1.2");
            }
            string screen = Screen();
            Assert.Equal("SLIDE UP", Text(screen, "JumpButtonSlideArrowLabel"));
            int floors = Shown(screen).floors;

            Slide("JumpButton");
            screen = Do("wait 1", "screen");
            Assert.Null(Text(screen, "JumpButtonSlideArrowLabel"));
            // The slash must take off at least four floors, and it logs the player_skill_left
            // sound.
            Assert.True(Shown(screen).floors <= floors - 4, screen);
            Assert.Contains("player_skill_left", log);
        }

        [Fact]
        public void G07_Waves_BossClearSavesStageAndOpensNextStage()
        {
            EnterGame();
            // With level 9 set, three clears bring up WAVE 10 and the BOSS message.
            Do("call BuildingManager SetBuildingLevel 9");
            Clear(3);
            string screen = Do("wait 0.5", "screen");
            Assert.Equal("WAVE 10", Text(screen, "WaveNumText"));
            Assert.Equal("BOSS", Text(screen, "BossMessage"));
            WaitFor(() => Lowest() != null);
            // Lowering the boss HP to 1 lets a single attack finish it.
            Do("call BuildingRoseBoss AllSetHp 1");
            Assert.Equal("RoseBoss", Shown(Screen()).name);

            WaitForReach();
            Do("key X");
            // The boss reward is 25 to 34 diamonds, and clearStageList gains 1 right away.
            Assert.InRange(Diamonds, 25, 34);
            Assert.Contains(1, PlayerInfo.Instance.myData.clearStageList);

            // The next stage starts without leaving the scene, and the wave count goes on from 11.
            screen = Do("wait 3", "screen");
            Assert.Equal("AQUA MARIN", Text(screen, "StageNameText"));
            Assert.Equal("WAVE 11", Text(screen, "WaveText"));
            screen = Do("wait 2", "screen");
            Assert.Equal("WAVE 11", Text(screen, "WaveNumText"));
            Assert.Equal(11, (int)PlayerInfo.Instance.myData.myBestWave);
            Assert.Matches("^(Fish0[123]|Fugu|Squid|Whale)Building$", Shown(screen).name);
            // The new stage's first building has the same full floor HP seen at level 11 in G03.
            Assert.Equal("13,440/13,440", Shown(screen).hp);

            int diamonds = Diamonds;
            // Restart reopens the same save file, so the stage list, the best wave and the diamond
            // count must have been saved.
            Restart();
            Assert.Contains(1, PlayerInfo.Instance.myData.clearStageList);
            Assert.Equal(11, (int)PlayerInfo.Instance.myData.myBestWave);
            Assert.Equal(diamonds, Diamonds);
        }

        [Fact]
        public void G08_GameOver_ScoreScreenPaysAdReward()
        {
            EnterGame();
            WaitForReach();
            Do("key X");
            int earned = Coins;
            // Three hits spaced 0.3 s apart take away all three hearts and end the game.
            Do("call GameCanvas HitCharacter", "wait 0.3", "call GameCanvas HitCharacter", "wait 0.3", "call GameCanvas HitCharacter");
            string screen = Do("wait 2", "screen");
            Assert.Equal("GAME OVER", Text(screen, "GameOverText"));
            Assert.Equal("50", Text(screen, "EndScoreText"));
            Assert.Equal("+" + earned, Text(screen, "GetCoinTotalText"));
            // The single 50-point floor is both the end score and the score reported in the log.
            Assert.Contains("report score 50 to", log);
            // The ad offer multiplies the earned coins by 2 to 4, and AdsValueText shows only the
            // extra. For ratio 3 with 12 coins earned it shows "+24", and after the click the
            // total is 3 × 12 = 36.
            int ratio = (int)Number(Text(screen, "AdsRatioText"));
            Assert.InRange(ratio, 2, 4);
            Assert.Equal("+" + (ratio - 1) * earned, Text(screen, "AdsValueText"));

            screen = Do("click GetAdsCoinButton", "screen");
            Assert.Equal(ratio * earned, Coins);
            // Bracketed names on the screen are buttons: once the ad coins are paid, the Get
            // button is replaced by the Got button.
            Assert.Contains("[GotAdsCoinButton]", screen);
            Assert.DoesNotContain("[GetAdsCoinButton]", screen);

            screen = Do("click MainMenuButton", "wait 2", "screen");
            Assert.Contains("== MainUI ==", screen);
            // Restart shows that the ad coins were saved.
            Restart();
            Assert.Equal(ratio * earned, Coins);
        }

        [Fact]
        public void G09_Pause_StopsTimeAndSwitchesSound()
        {
            EnterGame();
            // Pausing sets time to x0, so the building's y stays the same across a 1 s wait.
            string screen = Do("click PauseButton", "screen");
            Assert.Contains("time x0", screen);
            Assert.Equal("PAUSE", Text(screen, "PauseTitle"));
            float y = Shown(screen).y;
            Assert.Equal(y, Shown(Do("wait 1", "screen")).y);

            // The output of the music click reports music off, and both sound flags are saved as
            // false.
            Assert.Contains("music off", Do("click SoundOffButton", "click MusicOffButton"));
            Assert.False(PlayerInfo.Instance.myData.isSoundOn);
            Assert.False(PlayerInfo.Instance.myData.isMusicOn);
            Do("click LeaderboardButton", "click AchievementButton");
            Assert.Contains("GameServices: show leaderboard", log);
            Assert.Contains("GameServices: show achievements", log);
            Assert.Equal("CREDITS", Text(Do("click CreditButton", "screen"), "CreditText"));
            Do("click CreditCloseButton");
            // Turning music back on inside the game plays horror_01_loop.
            Assert.Contains("music horror_01_loop", Do("click MusicOnButton", "click SoundOnButton"));
            Assert.True(PlayerInfo.Instance.myData.isSoundOn);

            screen = Do("click ResumeButton", "wait 0.2", "screen");
            // Once resumed, the screen no longer shows a time scale, and the building keeps
            // falling.
            Assert.DoesNotContain("time x", screen);
            Assert.Null(Text(screen, "PauseTitle"));
            Assert.True(Shown(screen).y < y, "the building did not fall after resuming");
        }

        [Fact]
        public void G10_Tutorial_CompletionPaysCoinsAndSetsFlags()
        {
            // The six-second wait lets the tutorial scene load before its first button is looked
            // for.
            Do("wait 2", "click TutorialButton", "wait 6");
            Assert.Contains("[Tutorial01Button]", Screen());
            Do("click Tutorial01Button", "wait 0.5", "click Tutorial02Button");
            // Four attacks clear the practice step between the second and third tutorial buttons.
            for (int i = 0; i < 4; i++)
            {
                Do("key X");
            }
            Do("wait 3", "click Tutorial03Button", "wait 1.2", "click Tutorial04Button", "key X");
            // The coin count is taken before the final wait, so the difference is the completion
            // reward of exactly 2000.
            int before = Coins;
            string screen = Do("wait 1.5", "screen");
            Assert.Contains("[TutorialCompleteButton]", screen);
            Assert.Equal(before + 2000, Coins);
            Assert.True(PlayerInfo.Instance.myData.isShowTutorials);
            Assert.True(PlayerInfo.Instance.myData.isShowSecondTutorialsGoShop);

            // Back on the main menu, the shop tutorial button is shown, matching the GoShop flag
            // that completion set.
            screen = Do("click TutorialCompleteButton", "wait 3", "screen");
            Assert.Contains("== MainUI ==", screen);
            Assert.Contains("[TutorialShopButton]", screen);
        }
    }
}
