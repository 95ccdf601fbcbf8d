/*
 * Builds the costume page under the given page rect: a character preview, five worn-costume slots,
 * a scrolling area with three four-column slot grids owned by a CostumeSlotManager, a row of kind
 * buttons and a hidden buy popup with a second preview. Each built object is passed to the
 * UI_DressingRoom, the slot manager or the popup through Kit.Set under a field name. The kind
 * order Head, Clothes, Pants, Hat, Shield decides which slot, button index and Open method belong
 * together. The popup is built last, so it is the page's last child and draws over the rest.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The costume page (UI_DressingRoom): the character preview under its light bulb, the five worn-costume slots,
    /// the kind buttons (head, clothes, pants, hat, shield), the three slot grids (coins, ads, diamonds) of
    /// CostumeSlotManager, and the buy popup with its own preview.
    /// </summary>
    public static partial class MainScene
    {
        static void BuildDressingRoom(RectTransform page)
        {
            // The page's UI_DressingRoom is the target of the kind buttons' second and third calls
            // and of the popup's close button, and it holds both previews and the slot manager.
            var room = page.gameObject.AddComponent<UI_DressingRoom>();

            // Bulb, hair and preview share x -435. The hair image is created before the preview,
            // so the preview's images draw over it.
            var bulb = Kit.Image("CharacterLightBulb", page, -435f, 750f, 400f, 600f);
            Kit.Set(room, "characterLightBulbTrans", bulb.rectTransform);
            var hair = Kit.Image("Hair", page, -435f, 900f, 150f, 60f);
            room.characterCostume = CostumePreview("CharacterCostume", page, -435f, 700f);
            Kit.Set(room, "characterTransform", new[] { room.characterCostume.transform });
            // The hair is the only entry in hatDisableObjs, and characterTransform holds just the
            // page preview.
            Kit.Set(room, "hatDisableObjs", new[] { hair.gameObject });

            string[] kinds = { "Head", "Clothes", "Pants", "Hat", "Shield" };
            // Both arrays are indexed like kinds, so index 0 is Head and index 4 is Shield.
            var selected = new SelectedSlot[kinds.Length];
            var slotRects = new RectTransform[kinds.Length];
            for (int i = 0; i < kinds.Length; i++)
            {
                // Slots stack down from y 980 in steps of 140, giving 980, 840, 700, 560 and 420.
                // Each slot is 130 square and holds two 110-square images.
                var rect = Kit.Image("Selected" + kinds[i], page, 150f, 980f - i * 140f, 130f, 130f).rectTransform;
                selected[i] = rect.gameObject.AddComponent<SelectedSlot>();
                Kit.Set(selected[i], "myImage", Kit.Image("Selected" + kinds[i] + "Icon", rect, 0f, 0f, 110f, 110f));
                // The default image starts inactive and sits at the same place as the icon.
                Kit.Set(selected[i], "oriIconObj", Kit.Image("Selected" + kinds[i] + "Default", rect, 0f, 0f, 110f, 110f, false).gameObject);
                slotRects[i] = rect;
            }
            // These five assignments rely on the order of kinds above. Reordering kinds without
            // changing them would give a slot the wrong kind.
            Kit.Set(room, "headSlot", selected[0]);
            Kit.Set(room, "clothesSlot", selected[1]);
            Kit.Set(room, "pantsSlot", selected[2]);
            Kit.Set(room, "hatSlot", selected[3]);
            Kit.Set(room, "shieldSlot", selected[4]);
            Kit.Set(room, "slotRectTrans", slotRects);

            // raycastTarget is turned on so that the scroll's image receives touches for the
            // TouchCheck added next.
            var scroll = Kit.Image("CostumeScroll", page, 0f, -450f, 1200f, 1100f);
            scroll.raycastTarget = true;
            scroll.gameObject.AddComponent<TouchCheck>();
            // The content is the same 1200 by 1100 as the scroll and carries both the
            // ScrollRectUILimit and the slot manager.
            var content = Kit.Ui("CostumeContent", scroll.transform, 0f, 0f, 1200f, 1100f);
            content.gameObject.AddComponent<ScrollRectUILimit>();
            var slots = content.gameObject.AddComponent<CostumeSlotManager>();
            // prefabs must hold a CostumeSlot entry.
            Kit.Set(slots, "costumeSlotSrc", prefabs["CostumeSlot"]);
            // Each label sits at x -450, the centre of its grid's first column, since SlotGrid
            // starts at -(4 - 1) * 300 / 2 = -450. Each label is also 120 above its grid: 450 over
            // 330, 150 over 30, and -150 over -270.
            Label("CoinCostumes", content, "COINS", -450f, 450f);
            Kit.Set(slots, "gridTransGold", Grid("GoldGrid", content, 330f, 4, 300f, 240f).transform);
            Label("AdCostumes", content, "ADS", -450f, 150f);
            Kit.Set(slots, "gridTransAD", Grid("AdGrid", content, 30f, 4, 300f, 240f).transform);
            Label("DiamondCostumes", content, "DIAMONDS", -450f, -150f);
            Kit.Set(slots, "gridTransDia", Grid("DiamondGrid", content, -270f, 4, 300f, 240f).transform);
            Kit.Set(slots, "lineTemp", Kit.Image("LineTemp", content, 0f, 490f, 1100f, 6f).gameObject);
            // Each price kind gets its own outline colour, while the inside colours come out the
            // same for all three.
            slots.goldColor = Colors(new Color(1f, 0.85f, 0.3f));
            slots.adColor = Colors(new Color(0.4f, 0.9f, 0.4f));
            slots.diamondColor = Colors(new Color(0.4f, 0.7f, 1f));
            room.slotManager = slots;

            // The kind buttons come after the scroll, so that they are drawn over its top edge.
            var active = new GameObject[kinds.Length];
            // Each kind gets two buttons at one place, and only one of the pair starts active.
            var inactive = new GameObject[kinds.Length];
            for (int i = 0; i < kinds.Length; i++)
            {
                // Buttons are 248 apart and centred on the middle kind, so i from 0 to 4 gives x
                // -496, -248, 0, 248 and 496.
                float x = (i - 2) * 248f;
                // Head's active button starts shown, and so do the other kinds' inactive buttons,
                // so Head is the kind selected at first.
                active[i] = KindButton(kinds[i], page, x, i, room, slots, i == 0).gameObject;
                inactive[i] = KindButton(kinds[i], page, x, i, room, slots, i != 0).gameObject;
            }
            Kit.Set(room, "activeButtons", active);
            Kit.Set(room, "inActiveButtons", inactive);

            // Built after the kind buttons, so the popup is a later child and draws over them.
            BuildCostumeBuyPopup(page, room);
        }

        /// <summary>A kind button: shows that kind's slots and marks the button selected.</summary>
        static Button KindButton(string kind, Transform parent, float x, int index, UI_DressingRoom room, CostumeSlotManager slots, bool active)
        {
            // The first call goes to the slot manager's Open method for the kind, for example
            // OpenHat for Hat.
            var button = Btn(kind + "Button", parent, x, 250f, slots, "Open" + kind, active);
            // AllInActiveButtons is added before ActiveButton(index), and persistent calls run in
            // the order they were added. The reset therefore runs first and the chosen kind is set
            // last.
            On(button.onClick, room, "AllInActiveButtons");
            On(button.onClick, room, "ActiveButton", index);
            return button;
        }

        static SlotColor Colors(Color color)
        {
            // insideHaveColor and insideHaveNotColor are fixed to white and gray whatever colour
            // is passed.
            var colors = new SlotColor();
            colors.outlineColor = color;
            colors.insideHaveColor = Color.white;
            colors.insideHaveNotColor = Color.gray;
            return colors;
        }

        /// <summary>A character wearing the equipped costumes, one image a kind.</summary>
        static CharacterCostume CostumePreview(string name, Transform parent, float x, float y)
        {
            // A 300 by 500 holder. Later children draw over earlier ones, so pants, clothes, head,
            // hat and shield are layered in that order.
            var rect = Kit.Ui(name, parent, x, y, 300f, 500f);
            var costume = rect.gameObject.AddComponent<CharacterCostume>();
            Kit.Set(costume, "pantsImage", Kit.Image(name + "Pants", rect, 0f, -150f, 150f, 150f));
            Kit.Set(costume, "clothesImage", Kit.Image(name + "Clothes", rect, 0f, 0f, 150f, 150f));
            Kit.Set(costume, "headImage", Kit.Image(name + "Head", rect, 0f, 150f, 150f, 150f));
            // The hat sits 70 above the head and overlaps it; because it is created later, it is
            // drawn on top.
            Kit.Set(costume, "hatImage", Kit.Image(name + "Hat", rect, 0f, 220f, 150f, 150f));
            // The shield is offset 100 to the right, at the clothes' height, and is drawn over all
            // the other images.
            Kit.Set(costume, "shieldImage", Kit.Image(name + "Shield", rect, 100f, 0f, 150f, 150f));
            return costume;
        }

        /// <summary>The buy popup: the costume, its price, buy (with coins or diamonds) or watch an ad, close.</summary>
        static void BuildCostumeBuyPopup(RectTransform page, UI_DressingRoom room)
        {
            RectTransform panel;
            // The panel is 1000 by 900 and centred 500 below the page centre, and the root starts
            // inactive.
            var root = Popup("CostumeBuyPopup", page, out panel, 1000f, 900f, -500f);
            var popup = root.gameObject.AddComponent<CostumeBuyPopup>();
            Kit.Set(room, "buyPopupObj", root.gameObject);
            Kit.Set(room, "buyPopup", popup);
            Kit.Set(popup, "panelTrans", panel);

            Kit.Set(popup, "mySlotBgImage", Kit.Image("BuySlotBg", panel, 150f, 150f, 300f, 300f));
            Kit.Set(popup, "mySlotInsideBgImage", Kit.Image("BuySlotInside", panel, 150f, 150f, 280f, 280f));
            Kit.Set(popup, "costumeIconImage", Kit.Image("BuyCostumeIcon", panel, 150f, 150f, 150f, 150f));
            // Name and price texts start empty.
            Kit.Set(popup, "nameText", Label("BuyCostumeNameText", panel, "", 150f, -50f));
            Kit.Set(popup, "priceText", Label("BuyCostumePriceText", panel, "", 150f, -130f));
            // A second CostumePreview sits at x -300 in the panel, to the left of the slot images
            // at x 150, and it is separate from the page's own preview.
            room.buyPopCharCostume = CostumePreview("BuyPopCharacter", panel, -300f, 100f);
            Kit.Set(popup, "charAnim", room.buyPopCharCostume.gameObject.AddComponent<Animator>());

            // One of the three shows, in the same place: buy with coins, buy with diamonds, watch an ad.
            var coin = Btn("BuyButton", panel, 0f, -300f, popup, "Buy", false);
            Label("BuyCoinText", coin.transform, "COINS");
            Kit.Set(popup, "coinObj", coin.gameObject);
            var diamond = Btn("BuyButton", panel, 0f, -300f, popup, "Buy", false);
            Label("BuyDiamondText", diamond.transform, "DIAMONDS");
            Kit.Set(popup, "diamondObj", diamond.gameObject);
            Kit.Set(popup, "adsObj", Btn("WatchAdButton", panel, 0f, -300f, popup, "Buy", false).gameObject);
            // Close goes to the room's CloseBuyPopup, not to the popup itself.
            Btn("CostumeBuyCloseButton", panel, 400f, 370f, room, "CloseBuyPopup");
        }
    }
}
