/*
 * Builds the main menu's five UI prefabs once and keeps them in a name-keyed dictionary that the
 * rest of MainScene reads; for example, BuildShopOverlays takes "GetItemSlot" from it for the
 * gacha system. BuildPrefabs is the single entry point. It does nothing while the "Message" entry
 * is still alive. Otherwise it clears the dictionary and runs every builder inside the scope that
 * EngineLoop.BuildAssets returns. Each builder creates a root with Kit, adds the game component,
 * fills that component's fields by name with the children it lays out, and stores the root under
 * its own key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The main menu's prefab assets that src/ instantiates: the center message, the character's jump dust, the
    /// gacha result card, the weapon slot and the costume slot. Built once; built again after a reset destroyed them.
    /// </summary>
    public static partial class MainScene
    {
        /// <summary>
        /// Keyed by prefab name and shared by all builders here and by readers elsewhere in
        /// MainScene, so it must be filled before those readers run.
        /// </summary>
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        static void BuildPrefabs()
        {
            GameObject probe;
            // "Message" stands for the whole set. A destroyed GameObject compares equal to null
            // through Unity's overloaded operator, so a reset that destroyed the prefabs makes
            // this check fail and forces a full rebuild.
            if (prefabs.TryGetValue("Message", out probe) && probe != null)
            {
                return;
            }
            // Clearing drops entries that point at destroyed objects before the builders write
            // fresh ones under the same keys.
            prefabs.Clear();
            // All five builders run within this scope, which is disposed after the last one.
            using (EngineLoop.BuildAssets())
            {
                MessagePrefab();
                JumpParticlePrefab();
                GetItemSlotPrefab();
                EquipmentSlotPrefab();
                CostumeSlotPrefab();
            }
        }

        /// <summary>UIMainManager.CenterMessage: a text that shows for a while, as its clip does.</summary>
        static void MessagePrefab()
        {
            var text = Kit.Text("Message", null);
            text.rectTransform.sizeDelta = new Vector2(1000f, 150f);
            // The Message component gets this same Text as its myText field, so the component and
            // the label live on one object.
            Kit.Set(text.gameObject.AddComponent<Message>(), "myText", text);
            text.gameObject.AddComponent<Lifetime>().seconds = 2f;
            prefabs["Message"] = text.gameObject;
        }

        static void JumpParticlePrefab()
        {
            var particle = Kit.Particle("JumpParticle", null);
            // The jump dust carries a 1 second Lifetime, half the message's 2 seconds.
            particle.gameObject.AddComponent<Lifetime>().seconds = 1f;
            prefabs["JumpParticle"] = particle.gameObject;
        }

        /// <summary>GachaSystem's result card: weapon image, name and class.</summary>
        static void GetItemSlotPrefab()
        {
            var root = Kit.Ui("GetItemSlot", null, 0f, 0f, 600f, 700f);
            // The GetItemSlot component sits on the 600 by 700 root. Its image sits 100 above the
            // center, and the two texts sit below at -200 and -290, so the name and class stack
            // under the picture.
            var slot = root.gameObject.AddComponent<GetItemSlot>();
            Kit.Set(slot, "weaponImage", Kit.Image("GetWeaponImage", root, 0f, 100f, 400f, 400f));
            Kit.Set(slot, "nameText", Kit.Text("GetWeaponNameText", root, "", 0f, -200f));
            Kit.Set(slot, "classText", Kit.Text("GetWeaponClassText", root, "", 0f, -290f));
            prefabs["GetItemSlot"] = root.gameObject;
        }

        /// <summary>A weapon slot of the inventory (EquipmentSlot wires its own Button in Awake).</summary>
        static void EquipmentSlotPrefab()
        {
            var image = Kit.Image("EquipmentSlot", null, 0f, 0f, 260f, 220f);
            // raycastTarget must be on for the slot image to catch touches for the Button added
            // next; no listener is bound here.
            image.raycastTarget = true;
            image.gameObject.AddComponent<Button>();
            var slot = image.gameObject.AddComponent<EquipmentSlot>();
            // Every visual part hangs under this full-size panel, which the slot also receives as
            // panelTransform, rather than directly under the root image.
            var panel = Kit.Ui("Panel", image.transform, 0f, 0f, 260f, 220f);
            Kit.Set(slot, "panelTransform", panel);
            Kit.Set(slot, "bgSlotBoxImage", Kit.Image("SlotBg", panel, 0f, 0f, 260f, 220f));
            Kit.Set(slot, "equipmentImage", Kit.Image("WeaponImage", panel, 0f, 20f, 150f, 150f));
            Kit.Set(slot, "skillIconImage", Kit.Image("SkillIcon", panel, 95f, 75f, 50f, 50f));
            Kit.Set(slot, "equipmentNameText", Kit.Text("NameText", panel, "", 0f, 85f));
            Kit.Set(slot, "equipmentLevelText", Kit.Text("LevelTopText", panel, "", -80f, 85f));
            Kit.Set(slot, "tierText", Kit.Text("TierText", panel, "", -100f, 40f));
            Kit.Set(slot, "levelText", Kit.Text("LevelText", panel, "", 0f, -50f));
            // The gauge image and the count text are children of the exp bar, so switching
            // expBarObj off hides both.
            var expBar = Kit.Image("ExpBar", panel, 0f, -90f, 220f, 30f);
            Kit.Set(slot, "expBarObj", expBar.gameObject);
            Kit.Set(slot, "expImage", Kit.Image("ExpGauge", expBar.transform, 0f, 0f, 220f, 30f));
            Kit.Set(slot, "haveCount", Kit.Text("CountText", expBar.transform, ""));
            // The MAX, EQUIPPED, lock and NEW overlays are created switched off by the trailing
            // false; the lock image covers the whole 260 by 220 panel.
            Kit.Set(slot, "expFullObj", Kit.Text("ExpFull", panel, "MAX", 90f, -90f, false).gameObject);
            Kit.Set(slot, "equippedObj", Kit.Text("Equipped", panel, "EQUIPPED", 0f, -10f, false).gameObject);
            Kit.Set(slot, "lockBlackObj", Kit.Image("Lock", panel, 0f, 0f, 260f, 220f, false).gameObject);
            Kit.Set(slot, "isNewObj", Kit.Text("New", panel, "NEW", 100f, 100f, false).gameObject);
            // Four background sprites, named by rarity, each at the slot's full 260 by 220 size.
            Kit.Set(slot, "bgCommonSprite", Kit.Sprite("SlotCommon", 260f, 220f));
            Kit.Set(slot, "bgRareSprite", Kit.Sprite("SlotRare", 260f, 220f));
            Kit.Set(slot, "bgUniqueSprite", Kit.Sprite("SlotUnique", 260f, 220f));
            Kit.Set(slot, "bgLegendarySprite", Kit.Sprite("SlotLegendary", 260f, 220f));
            prefabs["EquipmentSlot"] = image.gameObject;
        }

        /// <summary>A costume slot of the dressing room; its Button runs the slot's SelectThis.</summary>
        static void CostumeSlotPrefab()
        {
            var image = Kit.Image("CostumeSlot", null, 0f, 0f, 260f, 200f);
            image.raycastTarget = true;
            var button = image.gameObject.AddComponent<Button>();
            var slot = image.gameObject.AddComponent<CostumeSlot>();
            // The click is bound to SelectThis by method name, so renaming that method on
            // CostumeSlot unbinds the button.
            button.onClick.AddPersistentListener(slot, "SelectThis");
            // These four parts are assigned straight to the slot's fields, unlike the rest, which
            // go through Kit.Set by name.
            slot.mySlotBgImage = Kit.Image("SlotBg", image.transform, 0f, 0f, 260f, 200f);
            slot.myInsideImage = Kit.Image("Inside", image.transform, 0f, 0f, 240f, 180f);
            slot.myImage = Kit.Image("Icon", image.transform, 0f, 20f, 120f, 120f);
            slot.myNameText = Kit.Text("NameText", image.transform, "", 0f, -60f);
            // The price row sits at -60, the same height as the name text, and is 240 wide.
            var price = Kit.Ui("Price", image.transform, 0f, -60f, 240f, 60f);
            Kit.Set(slot, "priceTextObj", price.gameObject);
            Kit.Set(slot, "priceText", Kit.Text("PriceText", price, "", 20f, 0f));
            // The coin, diamond and ads icons share one spot at x -90, to the left of the price
            // text at +20.
            Kit.Set(slot, "coinObj", Kit.Image("CoinIcon", price, -90f, 0f, 50f, 50f).gameObject);
            Kit.Set(slot, "diamondObj", Kit.Image("DiamondIcon", price, -90f, 0f, 50f, 50f).gameObject);
            Kit.Set(slot, "adsObj", Kit.Image("AdsIcon", price, -90f, 0f, 50f, 50f).gameObject);
            // EQUIPPED starts off and sits 70 above the center, over the icon.
            Kit.Set(slot, "equippedTextObj", Kit.Text("Equipped", image.transform, "EQUIPPED", 0f, 70f, false).gameObject);
            prefabs["CostumeSlot"] = image.gameObject;
        }
    }
}
