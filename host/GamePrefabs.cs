/*
 * Builds the game's prefab assets in code and keeps them by name in one dictionary. BuildOnce
 * fills the dictionary in a fixed order: texts, effects, skills, the stage prefabs, then the two
 * buildings that need a floor prefab already present. Get calls BuildOnce before every lookup, and
 * the Fill methods use Get to hand the prefabs to the player, its weapon and GameManager. Many of
 * the prefabs carry a Lifetime, so each copy destroys itself after a set number of unscaled
 * seconds.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Removes a short-lived effect, text or particle burst once it has played, as the end of its clip does in the game's prefabs.
    /// </summary>
    public class Lifetime : MonoBehaviour
    {
        /// <summary>
        /// Set per prefab, from 0.5 for the hit sparks and shield bounce to 1.5 for Warning,
        /// DragonHead and ThunderParticle.
        /// </summary>
        public float seconds = 1f;

        float age;

        void Update()
        {
            // Unscaled delta time keeps an effect expiring on schedule even while Time.timeScale
            // is 0, as when a tutorial step freezes time.
            age += Time.unscaledDeltaTime;
            if (age >= seconds)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// The game scene's prefab assets that src/ instantiates: texts, particles, skill effects, the tutorial building,
    /// the bonus box and (through StagePrefabs) the stages' buildings. Built once; built again after a reset destroyed them.
    /// </summary>
    public static class GamePrefabs
    {
        /// <summary>
        /// Prefabs keyed by object name. Add overwrites, so a second prefab with the same name
        /// replaces the first.
        /// </summary>
        static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

        /// <summary>The prefab of the given name; a wrong name is an error.</summary>
        public static GameObject Get(string name)
        {
            // Building first means a lookup never fails merely because nothing had asked for
            // prefabs yet.
            BuildOnce();
            return Asset(name);
        }

        /// <summary>
        /// A lookup that does not build, used while BuildOnce is still filling the dictionary; at
        /// that point only prefabs added earlier in the order can be found.
        /// </summary>
        internal static GameObject Asset(string name)
        {
            GameObject prefab;
            if (!assets.TryGetValue(name, out prefab))
            {
                throw new KeyNotFoundException("no prefab " + name);
            }
            return prefab;
        }

        public static void BuildOnce()
        {
            GameObject probe;
            // DamageText is the first prefab Texts adds, so it stands for the whole set. Unity's
            // overloaded equality makes a destroyed prefab equal null, so after a reset the check
            // fails and the dictionary is cleared and refilled.
            if (assets.TryGetValue("DamageText", out probe) && probe != null)
            {
                return;
            }
            assets.Clear();
            using (EngineLoop.BuildAssets())
            {
                Texts();
                Effects();
                Skills();
                // The buildings below look up WoodFloor with Asset, and nothing earlier in this
                // class adds it, so they must come after this call.
                StagePrefabs.Build();
                // One floor: the last tutorial step freezes time with the building in reach, and breaking it ends the tutorial.
                Add(StagePrefabs.Building<Building>("TutorialBuilding", EBuilding.NORMAL, Asset("WoodFloor")).gameObject);
                // The item floor is stored as a prefab of its own and is also handed to ItemBox as
                // that building's floor.
                var itemFloor = Add(StagePrefabs.Floor<ItemEffect>("ItemFloor", EFloorType.ITEM));
                Add(StagePrefabs.Building<BuildingItem>("ItemBox", EBuilding.ITEM, itemFloor).gameObject);
            }
        }

        public static GameObject Add(GameObject prefab)
        {
            // Keyed by the name at the time of adding, so a prefab renamed afterwards is still
            // found under its old name.
            assets[prefab.name] = prefab;
            return prefab;
        }

        static void Texts()
        {
            DamageText("DamageText");
            DamageText("CriticalDamageText");

            // The coin message is a 300 by 80 UI rect whose CoinText gets a child text in its
            // myText field; the message goes away after one second.
            var coin = Kit.Ui("GetCoinMsg", null, 0f, 0f, 300f, 80f);
            var coinText = coin.gameObject.AddComponent<CoinText>();
            Kit.Set(coinText, "myText", Kit.Text("CoinText", coin));
            coin.gameObject.AddComponent<Lifetime>().seconds = 1f;
            Add(coin.gameObject);
        }

        static void DamageText(string name)
        {
            var rect = Kit.Ui(name, null, 0f, 0f, 300f, 100f);
            var damage = rect.gameObject.AddComponent<DamageText>();
            // The label takes no raycasts, so a damage number drawn over a button does not catch
            // touches meant for it.
            var label = Kit.Ui("Text", rect, 0f, 0f, 300f, 100f).gameObject.AddComponent<TextMeshProUGUI>();
            label.raycastTarget = false;
            Kit.Set(damage, "myTextPro", label);
            rect.gameObject.AddComponent<Lifetime>().seconds = 0.8f;
            Add(rect.gameObject);
        }

        /// <summary>A burst that removes itself: a particle system, or a sprite, on the root.</summary>
        public static GameObject Effect(string name, float seconds, bool particle = true, bool animated = false)
        {
            // A particle effect gets only a default ParticleSystem; a sprite effect instead gets a
            // 200 by 200 sprite made under the effect's own name.
            var go = Kit.Go(name);
            if (particle)
            {
                go.AddComponent<ParticleSystem>();
            }
            else
            {
                go.AddComponent<SpriteRenderer>().sprite = Kit.Sprite(name, 200f, 200f);
            }
            if (animated)
            {
                // Warning, DragonHead, the four AxeMan effects and ThunderParticle are the
                // animated ones.
                go.AddComponent<Animator>();
            }
            go.AddComponent<Lifetime>().seconds = seconds;
            return Add(go);
        }

        static void Effects()
        {
            // These names must match the ones FillPlayer and FillGameManager ask for; Get throws
            // KeyNotFoundException for any name not added here.
            Effect("HitParticle", 0.5f);
            Effect("HitParticle01", 0.5f);
            Effect("HitParticle02", 0.5f);
            Effect("HitParticle03", 0.5f);
            Effect("FloorDust", 1f);
            Effect("FloorDustLeft", 1f);
            Effect("FloorDustRight", 1f);
            Effect("ShieldBounceEffect", 0.5f);
            Effect("Warning", 1.5f, false, true);
            Effect("SkillActive", 1f);
            Effect("SkillActiveDust", 1f);
            Effect("SkillActiveRed", 1f);
            Effect("SkillActiveRedDust", 1f);
            Effect("PoisonExplosion", 1f);
        }

        static void Skills()
        {
            var slash = Kit.Go("SkillSlash");
            // The slash sprite is wide and low. Its trigger box is StagePrefabs.FloorWidth across
            // and 1.5 high.
            slash.AddComponent<SpriteRenderer>().sprite = Kit.Sprite("SkillSlash", 905.7971f, 150f);
            // Kinematic bodies ignore gravity and forces, yet a body lets the trigger collider
            // report contacts while SkillSlash moves it at speedPerSec.
            var body = slash.AddComponent<Rigidbody2D>();
            body.isKinematic = true;
            var collider = slash.AddComponent<BoxCollider2D>();
            collider.isTrigger = true;
            collider.size = new Vector2(StagePrefabs.FloorWidth, 1.5f);
            var skill = slash.AddComponent<SkillSlash>();
            skill.speedPerSec = 30f;
            skill.followCamera = true;
            Add(slash);

            var circle = Kit.Go("MagicCircle");
            circle.AddComponent<MagicCircle>();
            Kit.Add<SpriteRenderer>("Circle", circle.transform).sprite = Kit.Sprite("MagicCircle", 600f, 600f);
            Kit.Add<SpriteRenderer>("Runes", circle.transform).sprite = Kit.Sprite("MagicRunes", 500f, 500f);
            Add(circle);

            var bomb = Kit.Go("MagicBomb");
            bomb.AddComponent<SpriteRenderer>().sprite = Kit.Sprite("MagicBomb", 400f, 400f);
            bomb.AddComponent<Animator>();
            Add(bomb);

            Effect("DragonHead", 1.5f, false, true);
            Effect("AxeMan01", 0.8f, false, true);
            Effect("AxeMan02", 0.8f, false, true);
            Effect("AxeMan03", 0.8f, false, true);
            Effect("AxeMan04", 0.8f, false, true);
            Effect("RedSpark01", 0.6f);
            Effect("RedSpark02", 0.6f);
            Effect("RedSpark03", 0.6f);
            Effect("SuperExplosion", 1f);
            Effect("ThunderBomb", 1f);
            Effect("ThunderDust", 1f);

            // ThunderParticle is built after ThunderBomb and ThunderDust so Asset can find them.
            // It keeps its 1.5 second Lifetime and gets both prefabs in its fields.
            var thunder = Effect("ThunderParticle", 1.5f, true, true);
            var particle = thunder.AddComponent<ThunderParticle>();
            Kit.Set(particle, "thunderBombSrc", Asset("ThunderBomb"));
            Kit.Set(particle, "thunderDustSrc", Asset("ThunderDust"));
        }

        /// <summary>Fills the player's prefab fields (hit sparks, the slash skill) and its weapon's skill prefabs.</summary>
        public static void FillPlayer(PlayerController controller, WeaponBase weapon)
        {
            // Each Get re-checks the set, so filling works whether or not BuildOnce has been
            // called first.
            controller.hitParticle01Src = Get("HitParticle01");
            controller.hitParticle02Src = Get("HitParticle02");
            controller.hitParticle03Src = Get("HitParticle03");
            Kit.Set(controller, "skillEffectSrc", Get("SkillSlash"));

            Kit.Set(weapon, "magicCircleSrc", Get("MagicCircle"));
            Kit.Set(weapon, "magicBombSrc", Get("MagicBomb"));
            Kit.Set(weapon, "axeMan01Src", Get("AxeMan01"));
            Kit.Set(weapon, "axeMan02Src", Get("AxeMan02"));
            Kit.Set(weapon, "axeMan03Src", Get("AxeMan03"));
            Kit.Set(weapon, "axeMan04Src", Get("AxeMan04"));
            Kit.Set(weapon, "thunderBomb", Get("ThunderBomb"));
            Kit.Set(weapon, "redSparkSrc01", Get("RedSpark01"));
            Kit.Set(weapon, "redSparkSrc02", Get("RedSpark02"));
            Kit.Set(weapon, "redSparkSrc03", Get("RedSpark03"));
            Kit.Set(weapon, "superExplosionSrc", Get("SuperExplosion"));
            Kit.Set(weapon, "dragonHeadObj", Get("DragonHead"));
            // A fresh 120 by 300 sprite rather than a stored prefab.
            Kit.Set(weapon, "dragonSprite", Kit.Sprite("DragonSpear", 120f, 300f));
            Kit.Set(weapon, "thunderParticleObj", Get("ThunderParticle"));
        }

        /// <summary>Fills GameManager's effect prefabs.</summary>
        public static void FillGameManager(GameManager manager)
        {
            Kit.Set(manager, "floorDustParticleObjSrc", Get("FloorDust"));
            Kit.Set(manager, "floorDustLeftParticleObjSrc", Get("FloorDustLeft"));
            Kit.Set(manager, "floorDustRightParticleObjSrc", Get("FloorDustRight"));
            // GameManager gets the plain HitParticle, while the player gets the three numbered
            // ones.
            Kit.Set(manager, "hitSrc", Get("HitParticle"));
            Kit.Set(manager, "skillActiveSrc", Get("SkillActive"));
            Kit.Set(manager, "skillActiveDustSrc", Get("SkillActiveDust"));
            Kit.Set(manager, "skillActiveRedSrc", Get("SkillActiveRed"));
            Kit.Set(manager, "skillActiveRedDustSrc", Get("SkillActiveRedDust"));
            Kit.Set(manager, "shieldBounceEffectSrc", Get("ShieldBounceEffect"));
            Kit.Set(manager, "warningObj", Get("Warning"));
        }
    }
}
