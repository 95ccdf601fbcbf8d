using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The main menu scene "MainUI" (build index 1) as the Unity scene holds it: the game data, the persistent
    /// managers, the front canvas (loading covers and touch blocks) and the main canvas with UIMainManager, the top
    /// bar, the five pages under the scroll, the bottom menu, the popups and the tutorial overlays.
    /// Objects wake in creation order after Build: DataManager, LanguageManager and GoogleAnalyticsV3 first, then
    /// FrontUI, then UIMainManager before its pages. Coming back from the game scene builds it again; the
    /// persistent managers' own Awake removes the new copies.
    /// </summary>
    public static partial class MainScene
    {

        static UIMainManager ui;
        static RectTransform canvas;
        static UI_Store store;
        static UI_Inventory inventory;

        public static void Build()
        {
            BuildPrefabs();

            BuildDataManager();
            var language = Root("LanguageManager").AddComponent<LanguageManager>();
            Kit.Set(language, "languageFont", Kit.Font);
            Root("GoogleAnalytics").AddComponent<GoogleAnalyticsV3>();
            BuildFrontUI();
            var events = Root("EventSystem").AddComponent<EventSystem>();
            BuildMainCanvas(events);

        }

        static GameObject Root(string name)
        {
            return Kit.Go(name);
        }

        /// <summary>DataManager with the game's data file, and a blank sprite for each weapon, costume and skill.</summary>
        static void BuildDataManager()
        {
            var data = Root("DataManager").AddComponent<DataManager>();
            JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("GameData").text, data);
            foreach (var weapon in data.weaponDataList)
            {
                weapon.weaponSprite = Kit.Sprite("Weapon_" + weapon.weaponKey, 200f, 200f);
            }
            foreach (var costume in data.costumeHeadDataList)
            {
                costume.icon = Kit.Sprite("Costume_" + costume.key, 150f, 150f);
            }
            foreach (var costume in data.costumeClothesDataList)
            {
                costume.icon = Kit.Sprite("Costume_" + costume.key, 150f, 150f);
            }
            foreach (var costume in data.costumePantsDataList)
            {
                costume.icon = Kit.Sprite("Costume_" + costume.key, 150f, 150f);
            }
            foreach (var costume in data.costumeHatDataList)
            {
                costume.icon = Kit.Sprite("Costume_" + costume.key, 150f, 150f);
            }
            foreach (var costume in data.costumeShieldDataList)
            {
                costume.icon = Kit.Sprite("Costume_" + costume.key, 150f, 150f);
            }
            foreach (var skill in data.skillDataList)
            {
                skill.skillIcon = Kit.Sprite("Skill_" + skill.skillType, 100f, 100f);
            }
        }

        /// <summary>The front canvas (drawn over everything): loading covers, touch block and the purchase block.</summary>
        static void BuildFrontUI()
        {
            var front = Kit.Ui("FrontUI", null, 0f, 0f, Width, Height);
            var frontCanvas = front.gameObject.AddComponent<Canvas>();
            frontCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
            frontCanvas.sortingOrder = 100;
            var frontUi = front.gameObject.AddComponent<FrontUI>();

            var startLoading = Kit.Image("GameStartLoading", front, 0f, 0f, Width, Height);
            startLoading.color = Color.black;
            startLoading.raycastTarget = true;
            Label("GameStartLoadingText", startLoading.transform, "LOADING");
            Kit.Set(frontUi, "gamestartLoadingGroup", Kit.Group(startLoading.gameObject));

            var loading = Kit.Image("Loading", front, 0f, 0f, Width, Height);
            loading.color = Color.black;
            loading.raycastTarget = true;
            Label("LoadingText", loading.transform, "LOADING");
            Kit.Set(frontUi, "loadingGroup", Kit.Group(loading.gameObject));

            var touchBlock = Kit.Blocker("FrontTouchBlock", front, false);
            touchBlock.color = Color.clear;
            Kit.Set(frontUi, "touchBlockObj", touchBlock.gameObject);

            var inappLoading = Kit.Blocker("InappLoading", front, false);
            Label("InappLoadingText", inappLoading.transform, "PLEASE WAIT");
            Kit.Set(frontUi, "inappLoadingObj", inappLoading.gameObject);
        }

        static void BuildMainCanvas(EventSystem events)
        {
            canvas = Kit.Ui("MainCanvas", null, 0f, 0f, Width, Height);
            canvas.gameObject.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
            ui = canvas.gameObject.AddComponent<UIMainManager>();
            ui.eventSystem = events;
            ui.myCanvasRect = canvas;
            Kit.Set(ui, "scrollAnimCurve", AnimationCurve.EaseInOut(0f, 0f, 1f, 1f));
            Kit.Set(ui, "messageSrc", prefabs["Message"]);
            Kit.Set(ui, "downButtonColors", new[] { Color.white, Color.gray });

            var scroll = Kit.Ui("Scroll", canvas, 0f, 0f, Width, Height);
            Kit.Set(ui, "scrollTrans", scroll);
            string[] pageNames = { "WeaponPage", "CostumePage", "MainPage", "PetPage", "ShopPage" };
            var pages = new RectTransform[pageNames.Length];
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i] = Kit.Ui(pageNames[i], scroll, (i - 2) * Width * 1.3333f, 0f, Width, Height);
                PageSwipe(pages[i], i);
            }
            Kit.Set(ui, "scrollListTrans", pages);

            BuildInventoryPage(pages[0]);
            BuildDressingRoom(pages[1]);
            Button tutorialButton = BuildMainPage(pages[2]);
            BuildPetPage(pages[3]);
            BuildShopPage(pages[4]);

            BuildTopBar();
            BuildBottomMenu();
            BuildShopOverlays();
            GameStartPopup gameStartPopup = BuildGameStartPopup();
            On(tutorialButton.onClick, gameStartPopup, "SetStage", -1);
            BuildSettingPopup();
            BuildTutorials();

            var blackOutRoot = Kit.Ui("BlackOut", canvas, 0f, 0f, Width, Height);
            var blackOut = blackOutRoot.gameObject.AddComponent<BlackOut>();
            var blackOutImage = Kit.Image("BlackOutImage", blackOutRoot, 0f, 0f, 0f, 0f);
            blackOutImage.color = Color.black;
            Kit.Set(blackOut, "blackOut", blackOutImage.rectTransform);
            Kit.Set(blackOut, "myCanvasRect", canvas);

            var touchBlock = Kit.Blocker("TouchBlock", canvas, false);
            touchBlock.color = Color.clear;
            Kit.Set(ui, "touchBlockObj", touchBlock.gameObject);
        }

        /// <summary>A page's background takes swipes: left goes to the next page, right to the previous one.</summary>
        static void PageSwipe(RectTransform page, int index)
        {
            var background = Kit.Image(page.name + "Background", page, 0f, 0f, Width, Height);
            background.raycastTarget = true;
            var swipe = background.gameObject.AddComponent<Swipe>();
            swipe.swipeLeft = new UnityEngine.Events.UnityEvent();
            swipe.swipeRight = new UnityEngine.Events.UnityEvent();
            swipe.swipeUp = new UnityEngine.Events.UnityEvent();
            swipe.swipeDown = new UnityEngine.Events.UnityEvent();
            if (index < 4)
            {
                On(swipe.swipeLeft, ui, "ScrollMoveIndex", index + 1);
            }
            if (index > 0)
            {
                On(swipe.swipeRight, ui, "ScrollMoveIndex", index - 1);
            }
        }

        /// <summary>Top bar: coin and diamond counters, the page title and the settings button.</summary>
        static void BuildTopBar()
        {
            var top = Kit.Ui("TopBar", canvas, 0f, 1220f, Width, 250f);
            var info = top.gameObject.AddComponent<MainTopInfoUI>();
            Kit.Set(info, "coinText", Label("CoinText", top, "0", -330f, 40f));
            Kit.Set(info, "crystalText", Label("DiamondText", top, "0", 30f, 40f));
            Btn("SettingButton", top, 480f, 40f, ui, "SettingOn");
            Kit.Set(ui, "topSceneName", Label("TopSceneName", top, "", 0f, -70f));
        }

        /// <summary>Bottom menu: one pair of buttons (selected / not selected) for each page, both going to the page.</summary>
        static void BuildBottomMenu()
        {
            var bottom = Kit.Ui("BottomMenu", canvas, 0f, -1250f, Width, 188f);
            var bar = Kit.Image("DownMoveBar", bottom, 0f, 80f, 248f, 12f);
            Kit.Set(ui, "downMoveBarImage", bar);
            Kit.Set(ui, "downMoveBar", bar.rectTransform);
            string[] names = { "WeaponButton", "CostumeButton", "MainButton", "PetButton", "ShopButton" };
            var active = new GameObject[names.Length];
            var inactive = new GameObject[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                float x = (i - 2) * 248f;
                var on = Btn(names[i], bottom, x, 0f, null, null, i == 2);
                On(on.onClick, ui, "ScrollMoveIndex", i);
                active[i] = on.gameObject;
                var off = Btn(names[i], bottom, x, 0f, null, null, i != 2);
                On(off.onClick, ui, "ScrollMoveIndex", i);
                inactive[i] = off.gameObject;
            }
            Kit.Set(ui, "activeDownButtons", active);
            Kit.Set(ui, "inactiveDownButtons", inactive);
        }

        /// <summary>Main page: logo, character, equipped weapon, game start, links and the first-run tutorial entry.</summary>
        static Button BuildMainPage(RectTransform page)
        {
            Kit.Set(ui, "logoTrans", Kit.Image("Logo", page, 0f, 800f, 900f, 400f).rectTransform);

            var miniSlot = Kit.Ui("SelectedWeaponMiniSlot", page, 0f, 450f, 900f, 200f).gameObject.AddComponent<SelectedWeaponMiniSlot>();
            Kit.Set(miniSlot, "weaponImage", Kit.Image("MiniWeaponImage", miniSlot.transform, -350f, 0f, 150f, 150f));
            Kit.Set(miniSlot, "weaponNameText", Label("MiniWeaponNameText", miniSlot.transform, "", 0f, 60f));
            Kit.Set(miniSlot, "weaponDamageText", Label("MiniWeaponDamageText", miniSlot.transform, "", 0f, 0f));
            Kit.Set(miniSlot, "weaponBonusDamageText", Label("MiniWeaponBonusDamageText", miniSlot.transform, "", 0f, -60f));
            Kit.Set(miniSlot, "totalBonusText", Label("MiniTotalBonusText", miniSlot.transform, "", 300f, 0f));

            var character = Kit.Image("MainCharacter", page, 0f, 50f, 400f, 500f);
            Kit.Set(ui, "mainCharAnim", character.gameObject.AddComponent<Animator>());
            Kit.Set(character.gameObject.AddComponent<MainUICharacter>(), "jumpParticle", prefabs["JumpParticle"]);

            var tutorial = Kit.Ui("TutorialObjs", page, 0f, -300f, 600f, 150f);
            Kit.Set(ui, "tutorialObjs", tutorial.gameObject);
            var tutorialButton = Kit.Button("TutorialButton", tutorial, null, null);

            Kit.Set(ui, "gameStartBtnTrans", Btn("GameStartButton", page, 0f, -500f, ui, "GameStart").transform);
            Kit.Set(ui, "youtubeBtnTrans", Btn("YoutubeButton", page, -400f, -800f, ui, "OpenURLYoutube").transform);
            Kit.Set(ui, "facebookBtnTrans", Btn("FacebookButton", page, 400f, -800f, ui, "OpenURLFaceBook").transform);
            return tutorialButton;
        }

        /// <summary>Pet page: the farming character with its scarecrow, and the clock.</summary>
        static void BuildPetPage(RectTransform page)
        {
            var clock = Kit.Image("Clock", page, 0f, 700f, 400f, 400f);
            var clockScript = clock.gameObject.AddComponent<Clock>();
            Kit.Set(clockScript, "hourTrans", Kit.Image("HourHand", clock.transform, 0f, 0f, 20f, 120f).transform);
            Kit.Set(clockScript, "minuteTrans", Kit.Image("MinuteHand", clock.transform, 0f, 0f, 14f, 170f).transform);
            Kit.Set(clockScript, "secondsTrans", Kit.Image("SecondHand", clock.transform, 0f, 0f, 6f, 180f).transform);

            var farmer = Kit.Image("Farmer", page, -200f, 0f, 300f, 400f);
            var farming = farmer.gameObject.AddComponent<CharacterFarming>();
            Kit.Set(farming, "anim", farmer.gameObject.AddComponent<Animator>());
            Kit.Set(farming, "scarecrowTrans", Kit.Image("Scarecrow", page, 200f, 0f, 200f, 400f).transform);
        }

        /// <summary>Stage select: stage 0 always open, stages 1..3 open once their boss is beaten; close.</summary>
        static GameStartPopup BuildGameStartPopup()
        {
            RectTransform panel;
            var root = Popup("GameStartPopup", canvas, out panel);
            var popup = root.gameObject.AddComponent<GameStartPopup>();
            Kit.Set(popup, "gameStartPopupTrans", panel);
            Kit.Set(popup, "canvasGroup", Kit.Group(root.gameObject));
            Kit.Set(ui, "gameStartPopupObj", popup);

            var stage0 = Btn("Stage0Button", panel, 0f, 450f, null, null);
            On(stage0.onClick, popup, "SetStage", 0);
            var active = new GameObject[3];
            var inactive = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                int stage = i + 1;
                float y = 450f - stage * 220f;
                var button = Btn("Stage" + stage + "Button", panel, 0f, y, null, null, false);
                On(button.onClick, popup, "SetStage", stage);
                active[i] = button.gameObject;
                var locked = Kit.Image("Stage" + stage + "Locked", panel, 0f, y, 240f, 120f);
                Label("Stage" + stage + "LockedText", locked.transform, "LOCKED");
                inactive[i] = locked.gameObject;
            }
            Kit.Set(popup, "activeBtnObjs", active);
            Kit.Set(popup, "inActiveBtnObjs", inactive);
            Btn("GameStartCloseButton", panel, 0f, -550f, popup, "Close");
            return popup;
        }

        /// <summary>Settings: sound and music switches (on / off buttons in one place), links, sign-in, credit, close.</summary>
        static void BuildSettingPopup()
        {
            RectTransform panel;
            var root = Popup("SettingPopup", canvas, out panel);
            var popup = root.gameObject.AddComponent<SettingPopup>();
            Kit.Set(popup, "panelRectTransform", panel);
            Kit.Set(popup, "canvasGroup", Kit.Group(root.gameObject));
            Kit.Set(ui, "settingPopupObj", root.gameObject);

            Kit.Set(ui, "soundOn", Btn("SoundOnButton", panel, -250f, 450f, ui, "SoundOn", false).gameObject);
            Kit.Set(ui, "soundOff", Btn("SoundOffButton", panel, -250f, 450f, ui, "SoundOff").gameObject);
            Kit.Set(ui, "musicOn", Btn("MusicOnButton", panel, 250f, 450f, ui, "MusicOn", false).gameObject);
            Kit.Set(ui, "musicOff", Btn("MusicOffButton", panel, 250f, 450f, ui, "MusicOff").gameObject);
            Btn("LeaderboardButton", panel, -250f, 250f, popup, "LeaderBoard");
            Btn("AchievementsButton", panel, 250f, 250f, popup, "Achievement");
            Btn("CreditButton", panel, -250f, 50f, popup, "Credit");
            Btn("MoreGamesButton", panel, 250f, 50f, ui, "OpenURLMoreGames");
            Btn("SettingCloseButton", panel, 0f, -550f, popup, "Close");

            var credit = Kit.Blocker("Credit", root, false);
            Label("CreditText", credit.transform, "CREDITS", 0f, 300f);
            Btn("CreditCloseButton", credit.transform, 0f, -900f, popup, "CreditOff");
            Kit.Set(popup, "creditObj", credit.gameObject);
        }

        /// <summary>
        /// The second tutorial's overlays: each dims the screen and leaves one button where the guided button is:
        /// the shop tab, the tutorial wood box, the weapon tab, the upgrade button.
        /// </summary>
        static void BuildTutorials()
        {
            var goShop = Kit.Blocker("Tutorial2GoShop", canvas, false);
            var shopButton = Btn("TutorialShopButton", goShop.transform, 2f * 248f, -1250f, null, null);
            On(shopButton.onClick, ui, "ScrollMoveIndex", 4);
            On(shopButton.onClick, ui, "TutorialGoShopComplete");
            Kit.Set(ui, "tutorial2GoShop", goShop.gameObject);

            var gacha = Kit.Blocker("Tutorial2GaCha", canvas, false);
            var gachaButton = Btn("TutorialGachaButton", gacha.transform, WoodBoxPosition.x, WoodBoxPosition.y, store, "WoodBoxTutorial");
            On(gachaButton.onClick, ui, "TutorialGaChaComplete");
            Kit.Set(ui, "tutorial2GaCha", gacha.gameObject);

            var goInventory = Kit.Blocker("Tutorial2GoInven", canvas, false);
            var inventoryButton = Btn("TutorialInventoryButton", goInventory.transform, -2f * 248f, -1250f, null, null);
            On(inventoryButton.onClick, ui, "ScrollMoveIndex", 0);
            On(inventoryButton.onClick, ui, "TutorialGoInventoryComplete");
            Kit.Set(ui, "tutorial2GoInven", goInventory.gameObject);

            var upgrade = Kit.Blocker("Tutorial2Upgrade", canvas, false);
            var upgradeButton = Btn("TutorialUpgradeButton", upgrade.transform, UpgradePosition.x, UpgradePosition.y, inventory, "UpgradeMyWeapon");
            On(upgradeButton.onClick, ui, "TutorialUpgradeComplete");
            Kit.Set(ui, "tutorial2Upgrade", upgrade.gameObject);
        }
    }
}
