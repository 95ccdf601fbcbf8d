/*
 * Builds the weapon page under the given page rect and stores its UI_Inventory in the static
 * inventory field. The page has an info panel for the equipped weapon with the upgrade button
 * pair, a scrolling area of four four-column weapon rows owned by an EquipmentSlotManager, a
 * hidden royal power help and a weapon info popup. Parts reach their components through Kit.Set
 * under field names. The inventory field must be set before BuildWeaponInfoPopup runs, because
 * that popup's equip and upgrade buttons target it. A button's enabled and disabled looks are
 * built in pairs at one place, with one of them starting active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The weapon page (UI_Inventory): the equipped weapon's info panel with the upgrade button and the royal power
    /// help, the weapon scroll with four rows of slots (EquipmentSlotManager), and the weapon info popup.
    /// </summary>
    public static partial class MainScene
    {
        // Where the info panel's upgrade button is on screen when the weapon page is shown (the upgrade tutorial's button sits there).
        static readonly Vector2 UpgradePosition = new Vector2(380f, 620f);

        static void BuildInventoryPage(RectTransform page)
        {
            // Assigned first because BuildWeaponInfoPopup, called further down, wires its equip
            // and upgrade buttons to this field.
            inventory = page.gameObject.AddComponent<UI_Inventory>();

            // The panel, centred at y 800, is the parent of the weapon figures, the texts and the
            // upgrade buttons placed below.
            var info = Kit.Image("InfoPanel", page, 0f, 800f, 1100f, 500f);
            Kit.Set(inventory, "infoBgImage", info);
            Kit.Set(inventory, "upgradeSlotTrans", info.transform);
            // A character holding the weapon sits on the panel's left at x -380, and its weapon
            // image is offset 60 to the right within it.
            var character = Kit.Ui("CharacterWeapon", info.transform, -380f, 30f, 250f, 350f).gameObject.AddComponent<CharacterWeapon>();
            Kit.Set(character, "weaponImage", Kit.Image("CharacterWeaponImage", character.transform, 60f, 0f, 150f, 150f));
            Kit.Set(inventory, "charWeapon", character);
            Kit.Set(inventory, "weaponImage", Kit.Image("InfoWeaponImage", info.transform, -150f, 100f, 150f, 150f));
            Kit.Set(inventory, "skillIconImage", Kit.Image("InfoSkillIcon", info.transform, -150f, -50f, 80f, 80f));
            // All info texts start empty and stand in a column at x 150, 70 apart, from y 200 down
            // to -80. royalAtkValueText sits beside the royal text at x 0.
            Kit.Set(inventory, "infoNameText", Label("InfoNameText", info.transform, "", 150f, 200f));
            Kit.Set(inventory, "classText", Label("InfoClassText", info.transform, "", 150f, 130f));
            Kit.Set(inventory, "levelText", Label("InfoLevelText", info.transform, "", 150f, 60f));
            Kit.Set(inventory, "atkValueText", Label("InfoAtkText", info.transform, "", 150f, -10f));
            Kit.Set(inventory, "royalPowerText", Label("RoyalPowerText", info.transform, "", 150f, -80f));
            Kit.Set(inventory, "royalAtkValueText", Label("RoyalAtkText", info.transform, "", 0f, -80f));
            // The exp text is a child of the gauge, and the MAX label at x 50 on the same row
            // starts inactive.
            var exp = Kit.Image("InfoExpGauge", info.transform, -150f, -200f, 300f, 40f);
            Kit.Set(inventory, "nowExpImage", exp);
            Kit.Set(inventory, "expText", Label("InfoExpText", exp.transform, ""));
            Kit.Set(inventory, "expFullObj", Label("InfoExpFull", info.transform, "MAX", 50f, -200f, false).gameObject);

            // The button is a child of the info panel, which is centred at y 800, so the panel's
            // offset is taken off to reach UpgradePosition: (380, 620) - (0, 800) = (380, -180).
            // Moving the panel's y needs this 800 changed with it.
            Vector2 upgrade = UpgradePosition - new Vector2(0f, 800f);
            // The working button starts inactive, and the inactive image at the same spot starts
            // shown. Each has its own price text.
            var upgradeButton = Btn("UpgradeButton", info.transform, upgrade.x, upgrade.y, inventory, "UpgradeMyWeapon", false);
            Kit.Set(inventory, "upgradeBtn", upgradeButton.gameObject);
            Kit.Set(inventory, "upgradePrice", Label("UpgradePriceText", upgradeButton.transform, ""));
            var upgradeInactive = Kit.Image("UpgradeButtonInactive", info.transform, upgrade.x, upgrade.y, 240f, 120f);
            Kit.Set(inventory, "upgradeBtnInactive", upgradeInactive.gameObject);
            Kit.Set(inventory, "upgradeInactivePrice", Label("UpgradeInactivePriceText", upgradeInactive.transform, ""));
            // This button and the help's close button both call RoyalInfoToggle.
            Btn("RoyalInfoButton", info.transform, 420f, 180f, inventory, "RoyalInfoToggle");
            // The flash image covers the whole 1100 by 500 panel and starts inactive.
            Kit.Set(inventory, "upgradeFlashImage", Kit.Image("UpgradeFlash", info.transform, 0f, 0f, 1100f, 500f, false));
            Kit.Set(inventory, "upgradeParticle", Kit.Particle("UpgradeParticle", info.transform));

            var scroll = Kit.Image("WeaponScroll", page, 0f, -350f, 1200f, 1300f);
            // raycastTarget is turned on so that the scroll's image receives touches for its
            // TouchCheck.
            scroll.raycastTarget = true;
            scroll.gameObject.AddComponent<TouchCheck>();
            Kit.Set(inventory, "weaponScrollObj", scroll.gameObject);
            var content = Kit.Ui("WeaponContent", scroll.transform, 0f, 0f, 1200f, 1300f);
            content.gameObject.AddComponent<ScrollRectUILimit>();
            var slots = content.gameObject.AddComponent<EquipmentSlotManager>();
            // Four rows, 240 apart, at y 480, 240, 0 and -240. Each is a 1200-wide SlotGrid of
            // four 300-wide cells centred at x -450, -150, 150 and 450.
            var rows = new Transform[4];
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i] = Grid("WeaponRow" + i, content, 480f - i * 240f, 4, 300f, 240f).transform;
            }
            Kit.Set(slots, "gridTrans", rows);
            // prefabs must hold an EquipmentSlot entry.
            Kit.Set(slots, "equipmentSlotSrc", prefabs["EquipmentSlot"]);
            inventory.weaponSlotManager = slots;

            // The help is built after the scroll, so it draws over it, and it starts inactive.
            var royalInfo = Kit.Blocker("RoyalInfo", page, false);
            Label("RoyalInfoText", royalInfo.transform, "ROYAL POWER: each weapon you own adds to your damage", 0f, 200f);
            Btn("RoyalInfoCloseButton", royalInfo.transform, 0f, -200f, inventory, "RoyalInfoToggle");
            Kit.Set(inventory, "royalInfoObj", royalInfo.gameObject);

            inventory.weaponInfoPopup = BuildWeaponInfoPopup(page);
            // The four rarity sprites are 1100 by 500, the size of the info panel they are meant
            // for.
            Kit.Set(inventory, "infoSpriteCommon", Kit.Sprite("InfoCommon", 1100f, 500f));
            Kit.Set(inventory, "infoSpriteEpic", Kit.Sprite("InfoEpic", 1100f, 500f));
            Kit.Set(inventory, "infoSpriteUnique", Kit.Sprite("InfoUnique", 1100f, 500f));
            Kit.Set(inventory, "infoSpriteLegendary", Kit.Sprite("InfoLegendary", 1100f, 500f));
        }

        /// <summary>The selected weapon's popup: figures, equip and upgrade buttons (with their disabled looks), close.</summary>
        static WeaponInfoPopup BuildWeaponInfoPopup(RectTransform page)
        {
            RectTransform panel;
            // The panel takes Popup's default y of 0, so the 1000 by 1500 panel is centred on the
            // page.
            var root = Popup("WeaponInfoPopup", page, out panel, 1000f, 1500f);
            var popup = root.gameObject.AddComponent<WeaponInfoPopup>();
            Kit.Set(popup, "canvasGroup", Kit.Group(root.gameObject));
            Kit.Set(popup, "panelRectTransform", panel);

            // The 400-square slot at y 450 holds the weapon, skill icon, flash and particle. The
            // box sprites at the end are also 400 square, matching its background.
            var slot = Kit.Ui("InfoPopupSlot", panel, 0f, 450f, 400f, 400f);
            Kit.Set(popup, "upgradeSlotTrans", slot);
            Kit.Set(popup, "slotBgImage", Kit.Image("InfoPopupSlotBg", slot, 0f, 0f, 400f, 400f));
            Kit.Set(popup, "weaponImage", Kit.Image("InfoPopupWeaponImage", slot, 0f, 0f, 250f, 250f));
            Kit.Set(popup, "skillIcon", Kit.Image("InfoPopupSkillIcon", slot, 150f, 150f, 80f, 80f));
            Kit.Set(popup, "upgradeFlashImage", Kit.Image("InfoPopupUpgradeFlash", slot, 0f, 0f, 400f, 400f));
            Kit.Set(popup, "upgradeParticle", Kit.Particle("InfoPopupUpgradeParticle", slot));

            Kit.Set(popup, "nameText", Label("InfoPopupNameText", panel, "", 0f, 200f));
            // Class, name and level share y 200, at x -300, 0 and 300.
            Kit.Set(popup, "classText", Label("InfoPopupClassText", panel, "", -300f, 200f));
            Kit.Set(popup, "weaponLevelText", Label("InfoPopupLevelText", panel, "", 300f, 200f));
            var exp = Kit.Image("InfoPopupExpGauge", panel, 0f, 120f, 600f, 40f);
            Kit.Set(popup, "expImageTop", exp);
            Kit.Set(popup, "expText", Label("InfoPopupExpText", exp.transform, ""));

            var stats = Kit.Ui("InfoPopupStats", panel, 0f, -100f, 900f, 200f);
            // Current values sit at y -15 and next-level values 20 lower, on either side of the up
            // arrow at x 0. The next-level texts and the arrow start inactive.
            Kit.Set(popup, "weaponAtkText", Label("InfoPopupAtkText", stats, "", -220f, -15f));
            Kit.Set(popup, "weaponRoyalPowerText", Label("InfoPopupRoyalPowerText", stats, "", 220f, -15f));
            Kit.Set(popup, "weaponNextAtkText", Label("InfoPopupNextAtkText", stats, "", -220f, -35f, false));
            Kit.Set(popup, "weaponNextRoyalPowerText", Label("InfoPopupNextRoyalPowerText", stats, "", 220f, -35f, false));
            Kit.Set(popup, "arrowUpImageTrans", Kit.Image("InfoPopupArrowUp", stats, 0f, -35f, 60f, 60f, false).rectTransform);

            // Equip starts shown and its EQUIPPED look hidden. Both equip and upgrade call methods
            // on the page's inventory, not on the popup.
            var equip = Btn("EquipButton", panel, -250f, -450f, inventory, "EquipSelectedEquipment");
            Kit.Set(popup, "equipButtonObj", equip.gameObject);
            var equipped = Kit.Image("EquipDisabled", panel, -250f, -450f, 240f, 120f, false);
            Label("EquipDisabledText", equipped.transform, "EQUIPPED");
            Kit.Set(popup, "equipDisableButtonObj", equipped.gameObject);

            // Upgrade starts the other way round from equip: the button is hidden and its disabled
            // look, at the same spot, is shown.
            var upgrade = Btn("UpgradeWeaponButton", panel, 250f, -450f, inventory, "UpgradeSelectWeapon", false);
            Kit.Set(popup, "upgradeButtonObj", upgrade.gameObject);
            Kit.Set(popup, "priceText", Label("InfoPopupPriceText", upgrade.transform, ""));
            var upgradeDisabled = Kit.Image("UpgradeWeaponDisabled", panel, 250f, -450f, 240f, 120f);
            Kit.Set(popup, "upgradeDisableButtonObj", upgradeDisabled.gameObject);
            // Each upgrade look carries its own price text, priceText on the button and priceText2
            // on the disabled look.
            Kit.Set(popup, "priceText2", Label("InfoPopupPriceText2", upgradeDisabled.transform, ""));

            // Close first calls the popup's Close and then, as a second persistent call,
            // deactivates the root.
            var close = Btn("WeaponInfoCloseButton", panel, 400f, 650f, popup, "Close");
            On(close.onClick, root.gameObject, "SetActive", false);

            // One slot background sprite per rarity.
            Kit.Set(popup, "uiBoxCommonSprite", Kit.Sprite("BoxCommon", 400f, 400f));
            Kit.Set(popup, "uiBoxEpicSprite", Kit.Sprite("BoxEpic", 400f, 400f));
            Kit.Set(popup, "uiBoxUniqueSprite", Kit.Sprite("BoxUnique", 400f, 400f));
            Kit.Set(popup, "uiBoxLegendarySprite", Kit.Sprite("BoxLegendary", 400f, 400f));
            return popup;
        }
    }
}
