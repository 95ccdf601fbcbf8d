/*
 * Builds the game scene in code and hands its pieces to one another, mostly through Kit.Set on
 * named fields. Build runs in a fixed order: prefabs, camera rig, EventSystem, GameManager,
 * player, UI canvas, backgrounds, then BuildingManager. Several links cross that order. The rig
 * gets the player as its target only after the player exists, and the EventSystem made early goes
 * to UIGameManager. The tutorial panels and buttons come out of BuildUI so that BuildingManager,
 * made last, can hold them and take their clicks through persistent listeners. Interface positions
 * are canvas units on a Width by Height canvas; the rest are world units.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The game scene (build index 2) as the Unity scene holds it: the camera, the managers, the player, the four
    /// stage backgrounds and the game UI, with their serialized fields. The persistent managers come from MainUI.
    /// Objects wake in creation order after Build: UIGameManager before BuildingManager, and BuildingManager shows
    /// the chosen background, whose StageInfo then wakes.
    /// </summary>
    public static class GameScene
    {
        const float Width = HostGame.Width;
        const float Height = HostGame.Height;
        /// <summary>
        /// World y of the ground, where the player's transform is placed.
        /// </summary>
        const float GroundY = -2.9f;

        /// <summary>
        /// Made anew by each Build and shared by every sprite renderer of the player.
        /// </summary>
        static Material flashMaterial;

        public static void Build()
        {
            // Prefabs come first because GameManager, the player and the HUD all take prefabs into
            // their fields.
            GamePrefabs.BuildOnce();
            flashMaterial = new Material(Shader.Find("Sprites/DefaultColorFlash"));

            Transform cameraModel;
            CameraFollow follow = BuildCamera(out cameraModel);
            var events = Root("EventSystem").AddComponent<EventSystem>();
            BuildGameManager(follow.transform, cameraModel);
            PlayerController player = BuildPlayer();
            // The rig is built before the player exists, so its target can only be set here.
            follow.targetTrans = player.transform;

            GameObject[] tutorials;
            Button[] tutorialButtons;
            GameObject tutorialComplete;
            UIGameManager ui = BuildUI(events, player, out tutorials, out tutorialButtons, out tutorialComplete);

            GameObject[] backgrounds = BuildBackgrounds();
            var manager = Root("BuildingManager").AddComponent<BuildingManager>();
            Kit.Set(manager, "backGroundObjs", backgrounds);
            Kit.Set(manager, "tutorialBuildingSrc", GamePrefabs.Get("TutorialBuilding"));
            Kit.Set(manager, "itemSrc", GamePrefabs.Get("ItemBox"));
            // Panel i goes to field tutorial0 followed by i + 1, and its button calls the method
            // with the same number, so i = 0 wires Tutorial01 to Tutorial01Progress. BuildUI
            // returns four panels and four buttons in matching order.
            for (int i = 0; i < tutorials.Length; i++)
            {
                Kit.Set(manager, "tutorial0" + (i + 1), tutorials[i]);
                tutorialButtons[i].onClick.AddPersistentListener(manager, "Tutorial0" + (i + 1) + "Progress");
            }
            Kit.Set(manager, "tutorialCompletePopup", tutorialComplete);

        }

        static GameObject Root(string name, bool active = true)
        {
            return Kit.Go(name, null, active);
        }

        static SpriteRenderer Renderer(string name, Transform parent, Vector3 localPosition, float width, float height, bool active = true)
        {
            var renderer = Kit.Add<SpriteRenderer>(name, parent, active);
            renderer.transform.localPosition = localPosition;
            renderer.sprite = Kit.Sprite(name, width, height, 0f);
            return renderer;
        }

        /// <summary>The follow rig (CameraFollow, rotation shakes) with the orthographic camera as its child (position shakes).</summary>
        static CameraFollow BuildCamera(out Transform model)
        {
            var rig = Root("CameraRig");
            // The rig sits at z -10, in front of the player at z 0 and the backgrounds at z 10.
            rig.transform.position = new Vector3(0f, 4f, -10f);
            var follow = rig.AddComponent<CameraFollow>();
            var cameraObj = Kit.Go("Main Camera", rig.transform);
            cameraObj.tag = "MainCamera";
            var camera = cameraObj.AddComponent<Camera>();
            camera.orthographic = true;
            // The orthographic size is half the view's height, so the camera shows 20 world units
            // from the bottom of the screen to the top.
            camera.orthographicSize = 10f;
            model = cameraObj.transform;
            // CameraFollow gets the camera child as modelTrans. GameManager later gets the rig as
            // cameraTrans and the same child as cameraModelTrans.
            Kit.Set(follow, "modelTrans", model);
            return follow;
        }

        static void BuildGameManager(Transform cameraTrans, Transform cameraModel)
        {
            var go = Root("GameManager");
            var manager = go.AddComponent<GameManager>();
            Kit.Set(manager, "cameraTrans", cameraTrans);
            Kit.Set(manager, "cameraModelTrans", cameraModel);
            // The coin, diamond, floor-broken and red-glow particles are made under GameManager's
            // transform; the red glow goes into a public field directly.
            Kit.Set(manager, "coinEffect", Kit.Particle("CoinEffect", go.transform));
            Kit.Set(manager, "diamondEffect", Kit.Particle("DiamondEffect", go.transform));
            Kit.Set(manager, "floorBrokenEffect", Kit.Particle("FloorBrokenEffect", go.transform));
            manager.tempRedGlowParticle = Kit.Particle("TempRedGlowParticle", go.transform);
            manager.SkillOverWaitTime = 0.5f;
            GamePrefabs.FillGameManager(manager);

            // The skill backdrops sit in front of the camera, behind the world.
            var white = Renderer("WhiteBG", cameraModel, new Vector3(0f, -13.44f, 20f), Width, Height, false);
            // Both backdrops are created with active set to false and share one spot under the
            // camera, so they move with it. Only BlackBG is tinted, to black at 80% opacity.
            var black = Renderer("BlackBG", cameraModel, new Vector3(0f, -13.44f, 20f), Width, Height, false);
            black.color = new Color(0f, 0f, 0f, 0.8f);
            Kit.Set(manager, "whiteBGObj", white.gameObject);
            Kit.Set(manager, "blackBGObj", black.gameObject);
        }

        /// <summary>The player standing on the ground: body, model with sprites, weapon and shield.</summary>
        static PlayerController BuildPlayer()
        {
            var go = Root("Player");
            go.transform.position = new Vector3(0f, GroundY, 0f);
            // A gravity scale of 3 makes the player fall three times as fast as plain project
            // gravity.
            go.AddComponent<Rigidbody2D>().gravityScale = 3f;
            var box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(1.2f, 1.6f);
            // An offset of 0.8 on a 1.6 high box puts the box's bottom edge at the transform, so
            // the player's feet rest at GroundY.
            box.offset = new Vector2(0f, 0.8f);
            var controller = go.AddComponent<PlayerController>();
            go.AddComponent<Character>();

            var model = Kit.Go("Model", go.transform);
            model.AddComponent<Animator>();
            var renderers = new List<SpriteRenderer>();
            renderers.Add(Renderer("Body", model.transform, Vector3.zero, 120f, 110f));
            // Body and Head sit on the Model child with its Animator; the head is 1.1 above the
            // body.
            renderers.Add(Renderer("Head", model.transform, new Vector3(0f, 1.1f, 0f), 100f, 60f));

            // The weapon is 0.5 right of the model and the shield 0.45 left; both are half a unit
            // up.
            var weaponObj = Kit.Go("Weapon", model.transform, new Vector3(0.5f, 0.5f, 0f));
            var weaponSprite = weaponObj.AddComponent<SpriteRenderer>();
            renderers.Add(weaponSprite);
            var weapon = weaponObj.AddComponent<WeaponBase>();
            weapon.spriteRenderer = weaponSprite;
            // The weapon's single SpriteRenderer goes both to WeaponBase and to CharacterWeapon's
            // field.
            Kit.Set(weaponObj.AddComponent<CharacterWeapon>(), "weaponSpriteRenderer", weaponSprite);

            var shieldObj = Kit.Go("Shield", model.transform, new Vector3(-0.45f, 0.5f, 0f));
            var shield = shieldObj.AddComponent<ShieldBase>();
            shield.spriteRenderer = Renderer("ShieldSprite", shieldObj.transform, Vector3.zero, 60f, 90f);
            renderers.Add(shield.spriteRenderer);
            // Body, head, weapon and shield sprites all share flashMaterial, so one change to that
            // material shows on all four together.
            foreach (var renderer in renderers)
            {
                renderer.sharedMaterial = flashMaterial;
            }

            // ghostMaterials holds a single material on the plain Sprites/Default shader.
            Kit.Set(controller, "ghostMaterials", new[] { new Material(Shader.Find("Sprites/Default")) });
            Kit.Set(controller, "lightningPaGicPaGicObj", Kit.Particle("Lightning", go.transform, false).gameObject);
            controller.spearChangeParticle = Kit.Particle("SpearChangeParticle", go.transform, false);
            Kit.Set(controller, "shieldInvincibleProtecter", Kit.Go("ShieldInvincibleProtecter", go.transform, false));
            controller.buffParticle = Kit.Particle("BuffParticle", go.transform);
            // FillPlayer adds the hit sparks and the slash prefab to the controller and the skill
            // prefabs to this weapon.
            GamePrefabs.FillPlayer(controller, weapon);
            return controller;
        }

        static T Background<T>(string name, Color color, out GameObject go) where T : StageInfo
        {
            // Each background root stands at (0, 4, 10) with its sprite 13.44 below. The sprite's
            // sorting order of -100 keeps it behind sprites of higher order in the same layer.
            go = Root(name, false);
            go.transform.position = new Vector3(0f, 4f, 10f);
            Renderer("Sprite", go.transform, new Vector3(0f, -13.44f, 0f), Width, Height).sortingOrder = -100;
            var stage = go.AddComponent<T>();
            stage.bgColor = color;
            return stage;
        }

        static void Particles(Component target, params string[] fields)
        {
            foreach (var field in fields)
            {
                // Each field name gives a child particle named with its first letter upper-cased,
                // stored back in that field: woodParticle becomes WoodParticle.
                Kit.Set(target, field, Kit.Particle(char.ToUpperInvariant(field[0]) + field.Substring(1), target.transform));
            }
        }

        /// <summary>The four stage backgrounds, all hidden; BuildingManager shows the chosen one.</summary>
        static GameObject[] BuildBackgrounds()
        {
            var backgrounds = new GameObject[4];

            // The array index follows the building order: 0 forest, 1 deep sea, 2 sky, 3 desert,
            // which is the order BuildingManager receives in backGroundObjs.
            var forest = Background<StageForestInfo>("ForestBackground", new Color(0.55f, 0.8f, 0.5f), out backgrounds[0]);
            Particles(forest, "woodParticle", "woodParticle2", "woodParticle3", "mushroomParticle", "ironMushroomParticle",
                "slimeBigParticle", "slimeSmallParticle", "flowerParticle", "flowerBigParticle", "flowerBossParticle", "vineLeafEffectParticle");
            // Field and prefab names alternate in pairs, e.g. woodBuildingSrc with WoodBuilding;
            // each stage's boss prefab is the last pair.
            StagePrefabs.Fill(forest, "woodBuildingSrc", "WoodBuilding", "wood2BuildingSrc", "Wood2Building", "wood3BuildingSrc", "Wood3Building",
                "mushroomSrc", "MushroomBuilding", "slimeSrc", "SlimeBuilding", "flowerSrc", "FlowerBuilding", "bossRoseSrc", "RoseBoss");

            var deepSea = Background<StageDeepSeatInfo>("DeepSeaBackground", new Color(0.2f, 0.35f, 0.7f), out backgrounds[1]);
            Particles(deepSea, "fugu01", "fugu02", "fish01", "fish02", "fish03", "whale01", "whale02", "squid01", "squid02", "boss");
            StagePrefabs.Fill(deepSea, "fish01Src", "Fish01Building", "fish02Src", "Fish02Building", "fish03Src", "Fish03Building",
                "fuguSrc", "FuguBuilding", "squidSrc", "SquidBuilding", "whaleSrc", "WhaleBuilding", "bossSrc", "SubmarineBoss");

            var sky = Background<StageSkyInfo>("SkyBackground", new Color(0.55f, 0.8f, 1f), out backgrounds[2]);
            Particles(sky, "bird01", "bird02", "wingSlime01", "wingSlime02", "rocket01", "rocket02", "cloud01", "cloud02", "cloud03", "boss");
            StagePrefabs.Fill(sky, "cloud01Src", "Cloud01Building", "cloud02Src", "Cloud02Building", "cloud03Src", "Cloud03Building",
                "birdSrc", "BirdBuilding", "wingSlimeSrc", "WingSlimeBuilding", "rocketSrc", "RocketBuilding", "bossSrc", "EagleBoss");
            // Only the sky has a Cloud mover. Its two clouds are Cloud1 at (-4, 3) moving at 0.4
            // and Cloud2 at (4, 8) moving at 0.7.
            var clouds = backgrounds[2].AddComponent<Cloud>();
            clouds.clouds = new CloudInfo[2];
            for (int i = 0; i < clouds.clouds.Length; i++)
            {
                var cloud = Renderer("Cloud" + (i + 1), backgrounds[2].transform, new Vector3(-4f + 8f * i, 3f + 5f * i, 0f), 300f, 150f);
                clouds.clouds[i] = new CloudInfo { moveSpeed = 0.4f + 0.3f * i, myTrans = cloud.transform };
            }

            var desert = Background<StageDesertInfo>("DesertBackground", new Color(0.95f, 0.85f, 0.5f), out backgrounds[3]);
            Particles(desert, "ammo01", "ammo02", "cobra01", "cobra02", "scorpion01", "scorpion02", "cactus01", "cactus02", "cactus03", "boss");
            StagePrefabs.Fill(desert, "cactus01Src", "Cactus01Building", "cactus02Src", "Cactus02Building", "cactus03Src", "Cactus03Building",
                "ammoSrc", "AmmoniteBuilding", "cobraSrc", "CobraBuilding", "scorpionSrc", "ScorpionBuilding", "bossSrc", "SphinxBoss");
            return backgrounds;
        }

        /// <summary>
        /// A touch button of the game (CustomButton): icon, slide bar, glow, arrow and the sliding skill image, its three
        /// events (filled with persistent listeners by the caller) and a label standing in for its icon on the text screen.
        /// </summary>
        static CustomButton GameButton(string name, Transform parent, float x, float y, string label)
        {
            var image = Kit.Image(name, parent, x, y, 260f, 260f);
            // The 260 by 260 root image takes raycasts, so touches on the button reach
            // CustomButton.
            image.raycastTarget = true;
            var button = image.gameObject.AddComponent<CustomButton>();
            button.type = ButtonType.Color;
            button.targetImage = Kit.Image(name + "Icon", image.transform, 0f, 0f, 220f, 220f);
            // Child images: a 220 icon, a 160 by 616 swipe bar 178 above the centre, a 300 glow,
            // and a slide arrow 420 above the centre.
            button.swipeImage = Kit.Image(name + "SwipeBar", image.transform, 0f, 178f, 160f, 616f);
            button.glowImage = Kit.Image(name + "Glow", image.transform, 0f, 0f, 300f, 300f);
            button.slideArrowImage = Kit.Image(name + "SlideArrow", image.transform, 0f, 420f, 100f, 100f, false).gameObject;
            Kit.Text(name + "SlideArrowLabel", button.slideArrowImage.transform, "SLIDE UP");
            var slide = Kit.Ui(name + "Slide", image.transform, 0f, 0f, 220f, 220f);
            button.targetSlideImage = Kit.Image(name + "SlideImage", slide, 0f, 0f, 220f, 220f);
            // The skill fill starts empty, at fill amount 0.
            button.targetSlideImage.fillAmount = 0f;
            // Up and down share the root's sprite, so a press changes no sprite.
            button.onUpSprite = image.sprite;
            button.onDownSprite = image.sprite;
            Kit.Set(button, "slideRectransform", slide);
            Kit.Set(button, "slideImageSprite", button.targetSlideImage.sprite);
            // Each of the three events is a new, empty UnityEvent; BuildHud adds listeners through
            // Listen.
            Kit.Set(button, "onDownEvent", new UnityEvent());
            Kit.Set(button, "onUpEvent", new UnityEvent());
            Kit.Set(button, "onSlideEvent", new UnityEvent());
            Kit.Text(name + "Label", image.transform, label);
            return button;
        }

        /// <summary>
        /// Reads the event back by field name, so GameButton must already have put a UnityEvent
        /// into that field.
        /// </summary>
        static void Listen(CustomButton button, string eventField, Object target, string method)
        {
            ((UnityEvent)Kit.Get(button, eventField)).AddPersistentListener(target, method);
        }

        static CanvasGroup Panel(string name, Transform parent, float y, float height, out RectTransform rect)
        {
            // A strip 1000 units wide, centred at the given y, with a CanvasGroup; rect returns
            // the strip so children can go into it.
            rect = Kit.Ui(name, parent, 0f, y, 1000f, height);
            return Kit.Group(rect.gameObject);
        }

        static UIGameManager BuildUI(EventSystem events, PlayerController player, out GameObject[] tutorials, out Button[] tutorialButtons,
            out GameObject tutorialComplete)
        {
            var canvasRect = Kit.Ui("GameCanvas", null, 0f, 0f, Width, Height);
            // An overlay canvas sized Width by Height; every UI piece below hangs from it.
            canvasRect.gameObject.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
            var ui = canvasRect.gameObject.AddComponent<UIGameManager>();
            Kit.Set(ui, "eventSystem", events);
            BuildHud(ui, canvasRect, player);

            var touchBlock = Kit.Blocker("TouchBlock", canvasRect, false);
            // Its alpha is 0, so it never shows on screen; it is stored as touchblockObj.
            touchBlock.color = new Color(0f, 0f, 0f, 0f);
            Kit.Set(ui, "touchblockObj", touchBlock.gameObject);

            // Built after the HUD and the touch blocker; as later children of the canvas, the
            // score screen and popups draw above them.
            BuildScore(ui, canvasRect);
            BuildPopups(ui, canvasRect);

            // The coin and diamond effect plays over the HUD and over the score screen alike.
            var direction = Kit.Ui("GetItemDirection", canvasRect, 0f, 0f, Width, Height).gameObject.AddComponent<GetItemDirection>();
            // The two effects start at the same spots as CoinUI and DiamondUI in the HUD, (-400,
            // 1150) and (-400, 1060).
            Kit.Set(direction, "coinEffectObj", Kit.Image("CoinEffect", direction.transform, -400f, 1150f, 200f, 200f).gameObject);
            Kit.Set(direction, "diamondEffectObj", Kit.Image("DiamondEffect", direction.transform, -400f, 1060f, 200f, 200f).gameObject);
            ui.getItemDirectionManager = direction;

            tutorials = new GameObject[4];
            tutorialButtons = new Button[4];
            // Panels Tutorial01 to Tutorial04 are dark overlays at 30% opacity, each with a button
            // 300 below the centre. The buttons get no listener here; Build adds them.
            for (int i = 0; i < tutorials.Length; i++)
            {
                string name = "Tutorial0" + (i + 1);
                var panel = Kit.Blocker(name, canvasRect, false);
                panel.color = new Color(0f, 0f, 0f, 0.3f);
                tutorials[i] = panel.gameObject;
                tutorialButtons[i] = Kit.Button(name + "Button", panel.transform, null, null, 0f, -300f);
            }
            var complete = Kit.Blocker("TutorialCompletePopup", canvasRect, false);
            // The completion script gets the popup's CanvasGroup and its 900 by 900 content, and
            // the content's button calls GoMainUI.
            var completeScript = complete.gameObject.AddComponent<TutorialIngameComplete>();
            var content = Kit.Ui("Content", complete.transform, 0f, 0f, 900f, 900f);
            Kit.Set(completeScript, "canvasGroup", Kit.Group(complete.gameObject));
            Kit.Set(completeScript, "contentTrans", content);
            Kit.Button("TutorialCompleteButton", content, ui, "GoMainUI", 0f, -250f);
            tutorialComplete = complete.gameObject;

            var clear = Kit.Ui("GameClear", canvasRect, 0f, 0f, Width, Height, false);
            Kit.Set(ui, "gameclearCanvasGroup", Kit.Group(clear.gameObject));
            Kit.Set(ui, "fireworksParticleObj", Kit.Particle("Fireworks", clear, false).gameObject);
            // The credit roll starts 1000 below the centre of the GameClear screen.
            var credit = Kit.Ui("CreditRoll", clear, 0f, -1000f, 1000f, 1600f);
            Kit.Text("CreditRollText", credit, "CREDITS");
            Kit.Set(ui, "creditTrans", credit);
            Kit.Set(ui, "clearCharSprite", Kit.Sprite("ClearCharacter", 400f, 400f));

            // The blood, white and black screens are created last, so they draw over the rest of
            // the canvas. Blood is red at 30% opacity and black is fully opaque.
            var blood = Kit.Image("BloodScreen", canvasRect, 0f, 0f, Width, Height);
            blood.color = new Color(1f, 0f, 0f, 0.3f);
            Kit.Set(ui, "bloodScreenImage", blood);
            Kit.Set(ui, "whiteScreenImage", Kit.Image("WhiteScreen", canvasRect, 0f, 0f, Width, Height));
            var black = Kit.Image("BlackScreen", canvasRect, 0f, 0f, Width, Height);
            black.color = Color.black;
            Kit.Set(ui, "blackScreenImage", black);
            return ui;
        }

        /// <summary>The in-game HUD (mainObj): score, wave and progress, hearts, floor HP, combo, stage name, the controls.</summary>
        static void BuildHud(UIGameManager ui, Transform canvas, PlayerController player)
        {
            var main = Kit.Ui("Main", canvas, 0f, 0f, Width, Height);
            // Main is the whole HUD; it is stored both as mainObj and, through its CanvasGroup, as
            // mainCanvasGroup.
            Kit.Set(ui, "mainObj", main.gameObject);
            Kit.Set(ui, "mainCanvasGroup", Kit.Group(main.gameObject));

            Kit.Set(ui, "scoreText", Kit.Text("ScoreText", main, "0", 0f, 1180f));
            Kit.Set(ui, "waveNumText", Kit.Text("WaveNumText", main, "WAVE 1", 0f, 1090f));
            var progress = Kit.Image("Progress", main, 0f, 1010f, 1134f, 40f);
            var progressTop = Kit.Image("ProgressTop", progress.transform, 0f, 0f, 1134f, 40f);
            progressTop.fillAmount = 0f;
            Kit.Set(ui, "gameProgressTopImage", progressTop);
            Kit.Set(ui, "waveArrowRectTransform", Kit.Image("WaveArrow", progress.transform, 0f, 40f, 60f, 60f).rectTransform);
            var killIcons = new GameObject[4];
            for (int i = 0; i < killIcons.Length; i++)
            {
                // The four boss icons spread along the 1134-wide bar at x = -425 + 283.5 × (i +
                // 1), giving -141.5, 142, 425.5 and 709, each 50 below the bar.
                killIcons[i] = Kit.Image("BossKillIcon" + (i + 1), progress.transform, -425f + 283.5f * (i + 1), -50f, 60f, 60f).gameObject;
            }
            Kit.Set(ui, "bossKillIconObj", killIcons);

            // Hearts and their blanks, shown as glyphs on the text screen.
            var hearts = new GameObject[3];
            var blanks = new GameObject[3];
            for (int i = 0; i < hearts.Length; i++)
            {
                // Heart i and blank i share one spot, x = -520 + 100 × i, giving -520, -420 and
                // -320, all at y 1250.
                hearts[i] = Kit.Text("Heart" + (i + 1), main, "\u2665", -520f + 100f * i, 1250f).gameObject;
                blanks[i] = Kit.Text("Blank" + (i + 1), main, "\u2661", -520f + 100f * i, 1250f, false).gameObject;
            }
            Kit.Set(ui, "hearts", hearts);
            Kit.Set(ui, "blanks", blanks);
            // This button and the pause popup's resume button both call GamePause.
            Kit.Button("PauseButton", main, ui, "GamePause", 540f, 1250f);

            var floorHp = Kit.Ui("FloorHp", main, 0f, 880f, 800f, 80f);
            // The floor HP bar and its top image are both 800 by 60, with the top image laid over
            // the bar.
            var floorHpBar = Kit.Image("FloorHpBar", floorHp, 0f, 0f, 800f, 60f);
            Kit.Set(ui, "floorHpObj", floorHp.gameObject);
            Kit.Set(ui, "floorHpBarTrans", floorHpBar.transform);
            Kit.Set(ui, "floorHpTopImage", Kit.Image("FloorHpTop", floorHpBar.transform, 0f, 0f, 800f, 60f));
            Kit.Set(ui, "floorHpText", Kit.Text("FloorHpText", floorHpBar.transform));

            var combo = Kit.Ui("Combo", main, 0f, 450f, 600f, 150f);
            var comboGroup = Kit.Group(combo.gameObject);
            // The combo group starts at alpha 0, so the combo is invisible at first.
            comboGroup.alpha = 0f;
            var comboPro = Kit.Ui("ComboTextPro", combo, 0f, 0f, 600f, 150f).gameObject.AddComponent<TextMeshProUGUI>();
            comboPro.raycastTarget = false;
            // The combo text gets a TMP_ColorGradient asset of its own.
            comboPro.colorGradientPreset = ScriptableObject.CreateInstance<TMP_ColorGradient>();
            Kit.Set(ui, "comboCanvas", comboGroup);
            Kit.Set(ui, "comboTrans", combo);
            Kit.Set(ui, "comboTextPro", comboPro);
            Kit.Set(ui, "comboText", Kit.Text("ComboText", combo));
            // The three colour arrays have four entries each and match by index: entry 0 runs
            // white to yellow with a black outline, and entry 3 runs red to magenta with a dark
            // purple outline.
            Kit.Set(ui, "gradientLeftColor", new[] { Color.white, Color.yellow, new Color(1f, 0.5f, 0f), Color.red });
            Kit.Set(ui, "gradientRightColor", new[] { Color.yellow, new Color(1f, 0.5f, 0f), Color.red, Color.magenta });
            Kit.Set(ui, "outlineColor", new[] { Color.black, new Color(0.4f, 0.2f, 0f), new Color(0.5f, 0f, 0f), new Color(0.3f, 0f, 0.3f) });

            Kit.Set(ui, "coinUITrans", Kit.Ui("CoinUI", main, -400f, 1150f, 300f, 80f));
            Kit.Set(ui, "diamondUITrans", Kit.Ui("DiamondUI", main, -400f, 1060f, 300f, 80f));
            Kit.Set(ui, "getCoinMsgObjSrc", GamePrefabs.Get("GetCoinMsg"));
            Kit.Set(ui, "damageTextSrc", GamePrefabs.Get("DamageText"));
            Kit.Set(ui, "damageCriticalTextSrc", GamePrefabs.Get("CriticalDamageText"));

            // The stage name, the wave text and the start image share one CanvasGroup, given to
            // stageNameCanvasGroup.
            var stageName = Kit.Ui("StageName", main, 0f, 300f, 1000f, 400f, false);
            Kit.Set(ui, "stageNameTrans", stageName);
            Kit.Set(ui, "stageNameCanvasGroup", Kit.Group(stageName.gameObject));
            Kit.Set(ui, "stageNameText", Kit.Text("StageNameText", stageName, "", 0f, 60f));
            Kit.Set(ui, "waveTextText", Kit.Text("WaveText", stageName, "", 0f, -40f));
            Kit.Set(ui, "gameStartTextTrans", Kit.Image("GameStartText", stageName, 0f, -150f, 600f, 120f).rectTransform);
            // The boss text and its 1242 by 300 shadow share a spot 550 below the centre.
            Kit.Set(ui, "bossMessageTrans", Kit.Text("BossMessage", main, "BOSS", 0f, -550f, false).rectTransform);
            Kit.Set(ui, "bossMessageShadowTrans", Kit.Image("BossMessageShadow", main, 0f, -550f, 1242f, 300f, false).rectTransform);

            Kit.Set(ui, "criticalSkillColor", Color.cyan);
            Kit.Set(ui, "onePunchSkillColor", Color.red);
            Kit.Set(ui, "giganTicSkillColor", new Color(1f, 0.5f, 0f));
            Kit.Set(ui, "magicSpellSkillColor", Color.magenta);
            // Each skill name fills two sprite fields, e.g. criticalSkillSliderSprite at 160 by
            // 616 and criticalSkillSprite at 220 by 220, the sizes of a game button's swipe bar
            // and icon.
            foreach (var skill in new[] { "criticalSkill", "onePunchSkill", "giganTicSkill", "magicSpellSkill" })
            {
                Kit.Set(ui, skill + "SliderSprite", Kit.Sprite(skill + "Slider", 160f, 616f));
                Kit.Set(ui, skill + "Sprite", Kit.Sprite(skill, 220f, 220f));
            }
            // The attack and skill sprites are 260 by 260, the size of a game button's root image.
            Kit.Set(ui, "attackOriginalSprite", Kit.Sprite("AttackButton", 260f, 260f));
            Kit.Set(ui, "skillSprite", Kit.Sprite("SkillButton", 260f, 260f));

            // Most listeners call UIGameManager, but the jump slide and both move buttons call
            // PlayerController directly.
            var attack = GameButton("AttackButton", main, 400f, -1000f, "ATTACK");
            Listen(attack, "onDownEvent", ui, "Attack");
            Listen(attack, "onSlideEvent", ui, "SkillOn");
            var jump = GameButton("JumpButton", main, -400f, -1000f, "JUMP");
            Listen(jump, "onDownEvent", ui, "JumpReady");
            Listen(jump, "onUpEvent", ui, "Jump");
            Listen(jump, "onSlideEvent", player, "SlideJumpSkill");
            var shield = GameButton("ShieldButton", main, 0f, -1150f, "SHIELD");
            Listen(shield, "onDownEvent", ui, "ShieldOn");
            Listen(shield, "onUpEvent", ui, "ShieldOff");
            // The cool-down image is a child of the shield button and covers its full 260 by 260.
            var cooltime = Kit.Image("ShieldCooltime", shield.transform, 0f, 0f, 260f, 260f);
            Kit.Text("ShieldCooltimeLabel", cooltime.transform, "COOL-DOWN");
            Kit.Set(ui, "shieldCooltimeImage", cooltime);
            // The shield button fills both shieldSlideCustomButton and shieldCustomButton.
            Kit.Set(ui, "attackSlideCustomButton", attack);
            Kit.Set(ui, "jumpSlideCustomButton", jump);
            Kit.Set(ui, "shieldSlideCustomButton", shield);
            Kit.Set(ui, "shieldCustomButton", shield);
            // The move buttons sit at the screen sides, x -520 and 520, at y -450.
            var left = GameButton("LeftMoveButton", main, -520f, -450f, "LEFT");
            Listen(left, "onDownEvent", player, "MoveLeft");
            var right = GameButton("RightMoveButton", main, 520f, -450f, "RIGHT");
            Listen(right, "onDownEvent", player, "MoveRight");
            Kit.Set(ui, "leftMoveBtnTrans", left.transform);
            Kit.Set(ui, "rightMoveBtnTrans", right.transform);

            // Damage numbers are placed from the canvas's lower left corner.
            Kit.Set(ui, "damagePosTrans", Kit.Ui("DamagePos", main, -Width / 2f, -Height / 2f, 0f, 0f));
        }

        /// <summary>The score screen (scoreObj) with its fading groups, the ad multiplier and the exits.</summary>
        static void BuildScore(UIGameManager ui, Transform canvas)
        {
            var score = Kit.Ui("Score", canvas, 0f, 0f, Width, Height, false);
            // The score screen is stored as scoreObj and carries ScoreScene, which drives the
            // panels below.
            Kit.Set(ui, "scoreObj", score.gameObject);
            var scene = score.gameObject.AddComponent<ScoreScene>();
            Kit.Set(ui, "gameoverText", Kit.Text("GameOverText", score, "GAME OVER", 0f, 1000f));
            var character = Kit.Image("Otl", score, 0f, 650f, 400f, 400f);
            Kit.Set(ui, "otlImage", character);

            RectTransform scorePanel, coinPanel, adsPanel, buttons;
            var groups = new[]
            {
                Panel("ScorePanel", score, 250f, 200f, out scorePanel),
                Panel("CoinPanel", score, 0f, 200f, out coinPanel),
                Panel("AdsPanel", score, -350f, 400f, out adsPanel),
                Panel("ScoreButtons", score, -800f, 200f, out buttons),
            };
            // The four groups go to ScoreScene top to bottom, at y 250, 0, -350 and -800.
            Kit.Set(scene, "canvasGroups", groups);
            Kit.Set(scene, "characterTrans", Kit.Group(character.gameObject));

            Kit.Set(ui, "endScoreText", Kit.Text("EndScoreText", scorePanel, "0"));
            Kit.Set(ui, "getCoinTotalText", Kit.Text("GetCoinTotalText", coinPanel, "+0"));
            Kit.Set(ui, "getCoinDouble", Kit.Image("CoinDouble", coinPanel, 350f, 0f, 150f, 80f, false).gameObject);
            Kit.Set(ui, "getCoinNotDouble", Kit.Image("CoinNotDouble", coinPanel, 350f, 0f, 150f, 80f).gameObject);

            // The three ad buttons share one spot. Both ad buttons call ShowADSGetCoin, and the
            // got-coin button has no listener.
            var ads = Kit.Button("GetAdsCoinButton", adsPanel, ui, "ShowADSGetCoin", 0f, 50f);
            Kit.Set(ui, "getAdsCoinBtnObj", ads.gameObject);
            Kit.Set(ui, "getCoinADSRatioText", Kit.Text("AdsRatioText", ads.transform, "x2"));
            var noAds = Kit.Button("GetAdsCoinNoAdsButton", adsPanel, ui, "ShowADSGetCoin", 0f, 50f, false);
            Kit.Set(ui, "getAdsCoinBtnObjNoAds", noAds.gameObject);
            Kit.Set(ui, "getCoinADSRatioText2", Kit.Text("AdsRatioText2", noAds.transform, "x2"));
            Kit.Set(ui, "gotAdsCoinBtnObj", Kit.Button("GotAdsCoinButton", adsPanel, null, null, 0f, 50f, false).gameObject);
            Kit.Set(ui, "getCoinADSValueText", Kit.Text("AdsValueText", adsPanel, "+0", 0f, -100f));

            // Restart and main menu sit side by side, 250 left and right of the centre.
            Kit.Button("RestartButton", buttons, ui, "GameRestart", -250f, 0f);
            Kit.Button("MainMenuButton", buttons, ui, "GoMainUI", 250f, 0f);
        }

        /// <summary>The pause popup with its switches, the credit popup and the one-more popup.</summary>
        static void BuildPopups(UIGameManager ui, Transform canvas)
        {
            var pause = Kit.Blocker("PausePopup", canvas, false).transform;
            Kit.Set(ui, "pausePopupObj", pause.gameObject);
            Kit.Text("PauseTitle", pause, "PAUSE", 0f, 700f);
            Kit.Button("ResumeButton", pause, ui, "GamePause", 0f, 400f);
            // The sound and music switches come in on and off pairs sharing a spot, sound at x
            // -200 and music at x 200.
            Kit.Set(ui, "soundOn", Kit.Button("SoundOnButton", pause, ui, "SoundOn", -200f, 150f).gameObject);
            Kit.Set(ui, "soundOff", Kit.Button("SoundOffButton", pause, ui, "SoundOff", -200f, 150f).gameObject);
            Kit.Set(ui, "musicOn", Kit.Button("MusicOnButton", pause, ui, "MusicOn", 200f, 150f).gameObject);
            Kit.Set(ui, "musicOff", Kit.Button("MusicOffButton", pause, ui, "MusicOff", 200f, 150f).gameObject);
            Kit.Button("LeaderboardButton", pause, ui, "SocialLeaderBoard", -200f, -100f);
            Kit.Button("AchievementButton", pause, ui, "SocialAchievement", 200f, -100f);
            Kit.Button("CreditButton", pause, ui, "Credit", 0f, -350f);

            var credit = Kit.Blocker("CreditPopup", canvas, false).transform;
            // The credit popup's close button calls CreditOff.
            Kit.Set(ui, "CreditObj", credit.gameObject);
            Kit.Text("CreditText", credit, "CREDITS", 0f, 300f);
            Kit.Button("CreditCloseButton", credit, ui, "CreditOff", 0f, -600f);

            var oneMore = Kit.Blocker("OneMorePopup", canvas, false).transform;
            Kit.Set(ui, "onemorePopup", oneMore.gameObject);
            // The popup's CanvasGroup and its time-limit bar, 600 by 60, go to UIGameManager.
            Kit.Set(ui, "onemorePopupCanvasGroup", Kit.Group(oneMore.gameObject));
            Kit.Set(ui, "onemoreTimeLimitImage", Kit.Image("TimeLimit", oneMore, 0f, 200f, 600f, 60f));
            Kit.Button("OneMoreYesButton", oneMore, ui, "OneMoreYes", 0f, -100f);
            // NoThanks has its own CanvasGroup, stored as noThanksGroup and separate from the
            // popup's.
            var noThanks = Kit.Ui("NoThanks", oneMore, 0f, -400f, 600f, 150f, false);
            Kit.Set(ui, "noThanksGroup", Kit.Group(noThanks.gameObject));
            Kit.Button("NoThanksButton", noThanks, ui, "OneMoreNoThanks");
        }
    }
}
