/*
 * Builds every stage's floor and building prefabs and registers them with GamePrefabs. Floor makes
 * one floor prefab with its break effect type. Building wraps a list of floor prefabs, which may
 * repeat, in a physics body with its Building component. Each stage method makes its floors first,
 * then its buildings from them, then its boss with any extra prefab the boss needs. Fill later
 * looks up registered prefabs by the names given here and copies them into a StageInfo's fields.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The buildings of the four stages as prefab assets. A building is a falling body (Rigidbody2D and BoxCollider2D on
    /// its root, Default layer) listing its floor prefabs; a floor is a Floor with the stage's FloorBreakEffect, a trigger
    /// BoxCollider2D on layer "Floor" and its SpriteRenderer on a child named "Sprite" (pivot at the bottom edge).
    /// </summary>
    public static class StagePrefabs
    {
        /// <summary>
        /// World size of one floor; Building gives every building's collider this same size, and
        /// only the egg resizes it afterward.
        /// </summary>
        public const float FloorWidth = 9.057971f;
        public const float FloorHeight = 3.788043f;

        public static void Build()
        {
            // The stages build separate prefabs, but DeepSea reads the "PoisonExplosion" asset,
            // which must already be in GamePrefabs.
            Forest();
            DeepSea();
            Sky();
            Desert();
        }

        public static GameObject Floor<TEffect>(string name, EFloorType type = EFloorType.NORMAL, float hpRatio = 1f,
            float width = FloorWidth, float height = FloorHeight) where TEffect : FloorBreakEffect
        {
            var go = Kit.Go(name);
            go.layer = LayerMask.NameToLayer("Floor");
            var floor = go.AddComponent<Floor>();
            floor.myType = type;
            // hpRatio defaults to 1; only IronMushroomFloor passes 2 here.
            floor.hpRatio = hpRatio;
            go.AddComponent<TEffect>();
            var collider = go.AddComponent<BoxCollider2D>();
            collider.isTrigger = true;
            collider.size = new Vector2(width, height);
            // An offset of half the height makes the trigger span from y 0 up to the full height,
            // matching the sprite whose pivot is at its bottom edge.
            collider.offset = new Vector2(0f, height / 2f);
            // The sprite is sized at 100 times the world size, about 905.8 by 378.8 for a default
            // floor.
            Kit.Add<SpriteRenderer>("Sprite", go.transform).sprite = Kit.Sprite(name, width * 100f, height * 100f, 0f);
            // Floor returns what GamePrefabs.Add gives back, and callers pass that on as the floor
            // prefab.
            return GamePrefabs.Add(go);
        }

        public static T Building<T>(string name, EBuilding type, params GameObject[] floors) where T : Building
        {
            var go = Kit.Go(name);
            // The root is a solid, falling body the size of one floor; each floor's effect stays
            // on its floor prefab.
            go.AddComponent<Rigidbody2D>().gravityScale = 1f;
            go.AddComponent<BoxCollider2D>().size = new Vector2(FloorWidth, FloorHeight);
            var building = go.AddComponent<T>();
            building.myBuildingType = type;
            // The list copies the array's entries, and repeated entries are the same prefab
            // object.
            building.floorObjs = new List<GameObject>(floors);
            // Add's return is ignored here; the typed component is returned so callers can set
            // boss-specific fields.
            GamePrefabs.Add(go);
            return building;
        }

        static GameObject Normal(string name, params GameObject[] floors)
        {
            return Building<Building>(name, EBuilding.NORMAL, floors).gameObject;
        }

        static GameObject[] Repeat(GameObject floor, int count)
        {
            // Fills count slots with one prefab; a count of 0 gives an empty array.
            var floors = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                floors[i] = floor;
            }
            return floors;
        }

        /// <summary>The transform under a boss where its bombs or eggs appear.</summary>
        static Transform SpawnPos(Building boss, float y)
        {
            return Kit.Go("SpawnPos", boss.gameObject.transform, new Vector3(0f, y, 0f)).transform;
        }

        static void Forest()
        {
            var wood = Floor<WoodEffect>("WoodFloor");
            var wood2 = Floor<WoodEffect2>("Wood2Floor");
            var wood3 = Floor<WoodEffect3>("Wood3Floor");
            var mushroom = Floor<MushroomEffect>("MushroomFloor");
            var ironMushroom = Floor<MushroomIronEffect>("IronMushroomFloor", EFloorType.NORMAL, 2f);
            var slimeBig = Floor<SlimeBigEffect>("SlimeBigFloor");
            var slimeSmall = Floor<SlimeSmallEffect>("SlimeSmallFloor");
            var flower = Floor<FlowerEffect>("FlowerFloor");
            var flowerBig = Floor<FlowerBigEffect>("FlowerBigFloor");
            var rose = Floor<FlowerBossEffect>("RoseBossFloor");

            // Each stage has three plain buildings of 6, 7 and 8 copies of one floor, then three
            // that mix two floors in a pattern.
            Normal("WoodBuilding", Repeat(wood, 6));
            Normal("Wood2Building", Repeat(wood2, 7));
            Normal("Wood3Building", Repeat(wood3, 8));
            Normal("MushroomBuilding", mushroom, ironMushroom, mushroom, mushroom, ironMushroom, mushroom);
            Normal("SlimeBuilding", slimeSmall, slimeSmall, slimeBig, slimeSmall, slimeSmall, slimeBig);
            Normal("FlowerBuilding", flower, flower, flowerBig, flower, flower, flowerBig, flower);

            // The vine root carries the 2.5 second Lifetime, while its body child holds the
            // visuals. The body's trigger is 1.2 wide and 6 tall, offset 3 so that it runs from
            // the body's origin upward.
            var vine = Kit.Go("Vine");
            var vineBody = Kit.Go("VineBody", vine.transform);
            vineBody.AddComponent<SpriteRenderer>().sprite = Kit.Sprite("Vine", 150f, 600f, 0f);
            vineBody.AddComponent<Animator>();
            var vineCollider = vineBody.AddComponent<BoxCollider2D>();
            vineCollider.isTrigger = true;
            vineCollider.size = new Vector2(1.2f, 6f);
            vineCollider.offset = new Vector2(0f, 3f);
            Kit.Set(vineBody.AddComponent<Vine>(), "col", vineCollider);
            vine.AddComponent<Lifetime>().seconds = 2.5f;
            GamePrefabs.Add(vine);

            // The rose boss is a one-floor building whose vineSrc is the vine prefab above.
            var boss = Building<BuildingRoseBoss>("RoseBoss", EBuilding.BOSS, rose);
            Kit.Set(boss, "vineSrc", vine);
        }

        static void DeepSea()
        {
            var fish = Floor<FishEffect>("FishFloor");
            var fish2 = Floor<Fish2Effect>("Fish2Floor");
            var fish3 = Floor<Fish3Effect>("Fish3Floor");
            var fugu = Floor<FuguEffect>("FuguFloor");
            var fugu2 = Floor<Fugu2Effect>("Fugu2Floor");
            var squid = Floor<SquidEffect>("SquidFloor");
            var squid2 = Floor<Squid2Effect>("Squid2Floor");
            var whale = Floor<WhaleEffect>("WhaleFloor");
            var whale2 = Floor<Whale2Effect>("Whale2Floor");
            var submarine = Floor<SubmarineEffect>("SubmarineFloor");

            Normal("Fish01Building", Repeat(fish, 6));
            Normal("Fish02Building", Repeat(fish2, 7));
            Normal("Fish03Building", Repeat(fish3, 8));
            Normal("FuguBuilding", fugu, fugu2, fugu, fugu2, fugu, fugu2);
            Normal("SquidBuilding", squid, squid2, squid, squid2, squid, squid2, squid);
            Normal("WhaleBuilding", whale, whale2, whale2, whale, whale2, whale2, whale);

            // Like the floors, the bomb is on the Floor layer; it falls with gravity 1.5 and has a
            // 1.6 square trigger.
            var bomb = Kit.Go("PoisonBomb");
            bomb.layer = LayerMask.NameToLayer("Floor");
            bomb.AddComponent<Rigidbody2D>().gravityScale = 1.5f;
            var bombCollider = bomb.AddComponent<BoxCollider2D>();
            bombCollider.isTrigger = true;
            bombCollider.size = new Vector2(1.6f, 1.6f);
            Kit.Add<SpriteRenderer>("Sprite", bomb.transform).sprite = Kit.Sprite("PoisonBomb", 200f, 200f);
            bomb.AddComponent<FloorPoison>();
            // Reads "PoisonExplosion" from GamePrefabs, so that asset has to exist before DeepSea
            // runs.
            Kit.Set(bomb.AddComponent<PoisonEffect>(), "tempParticle", GamePrefabs.Asset("PoisonExplosion"));
            GamePrefabs.Add(bomb);

            var boss = Building<BuildingBossSubmarine>("SubmarineBoss", EBuilding.BOSS, submarine);
            Kit.Set(boss, "poisonBuildSrc", bomb);
            // Bombs come from a SpawnPos child placed at y -1.5 under the boss.
            Kit.Set(boss, "spawnPosTrans", SpawnPos(boss, -1.5f));
        }

        static void Sky()
        {
            var cloud = Floor<CloudEffect>("CloudFloor");
            var cloud2 = Floor<Cloud2Effect>("Cloud2Floor");
            var cloud3 = Floor<Cloud3Effect>("Cloud3Floor");
            var bird = Floor<BirdEffect>("BirdFloor");
            var bird2 = Floor<Bird2Effect>("Bird2Floor");
            var wingSlime = Floor<WingSlimeEffect>("WingSlimeFloor");
            var wingSlime2 = Floor<WingSlime2Effect>("WingSlime2Floor");
            var rocket = Floor<RocketEffect>("RocketFloor");
            var rocket2 = Floor<Rocket2Effect>("Rocket2Floor");
            var eagle = Floor<EagleEffect>("EagleFloor");
            // Only the eagle floor gets an Animator on its Sprite child.
            eagle.transform.Find("Sprite").gameObject.AddComponent<Animator>();
            // The egg floor reuses BirdEffect at 2.5 by 2.5, smaller than a normal floor.
            var eggFloor = Floor<BirdEffect>("EggFloor", EFloorType.NORMAL, 1f, 2.5f, 2.5f);

            Normal("Cloud01Building", Repeat(cloud, 6));
            Normal("Cloud02Building", Repeat(cloud2, 7));
            Normal("Cloud03Building", Repeat(cloud3, 8));
            Normal("BirdBuilding", bird, bird2, bird, bird2, bird, bird2);
            Normal("WingSlimeBuilding", wingSlime, wingSlime2, wingSlime, wingSlime2, wingSlime, wingSlime2, wingSlime);
            Normal("RocketBuilding", rocket, rocket2, rocket2, rocket, rocket2, rocket2, rocket);

            var egg = Building<Building>("Egg", EBuilding.NORMAL, eggFloor);
            // Mid anchor and a 2.5 square collider replace the full-floor size that Building gave,
            // so the egg's body matches its one small floor.
            egg.floorAnchor = EFloorAnchor.Mid;
            egg.GetComponent<BoxCollider2D>().size = new Vector2(2.5f, 2.5f);

            var boss = Building<BuildingBossEagle>("EagleBoss", EBuilding.BOSS, eagle);
            Kit.Set(boss, "eggSrc", egg.gameObject);
            Kit.Set(boss, "spawnPosTrans", SpawnPos(boss, -3f));
        }

        static void Desert()
        {
            var cactus = Floor<CactusEffect>("CactusFloor");
            var cactus2 = Floor<Cactus2Effect>("Cactus2Floor");
            var cactus3 = Floor<Cactus3Effect>("Cactus3Floor");
            var ammonite = Floor<AmmoniteEffect>("AmmoniteFloor");
            var ammonite2 = Floor<Ammonite2Effect>("Ammonite2Floor");
            var cobra = Floor<CobraEffect>("CobraFloor");
            var cobra2 = Floor<Cobra2Effect>("Cobra2Floor");
            var scorpion = Floor<ScorpionEffect>("ScorpionFloor");
            var scorpion2 = Floor<Scorpion2Effect>("Scorpion2Floor");

            // The sphinx floor has three renderers: the sphinx, the gold overlay and the invincible overlay (both clear at first).
            var sphinx = Floor<SphinxEffect>("SphinxFloor");
            // Both overlays become children of the floor's Sprite child and share its transform.
            var model = sphinx.transform.Find("Sprite");
            // The plain sprite is read before the overlays exist, so it can be handed to the boss
            // as originalSphinxSprite.
            Sprite original = model.GetComponent<SpriteRenderer>().sprite;
            Sprite gold = Kit.Sprite("SphinxGold", FloorWidth * 100f, FloorHeight * 100f, 0f);
            Sprite invincible = Kit.Sprite("SphinxInvincible", FloorWidth * 100f, FloorHeight * 100f, 0f);
            var goldRenderer = Kit.Add<SpriteRenderer>("Gold", model);
            goldRenderer.sprite = gold;
            // Alpha 0 keeps both overlays invisible at first.
            goldRenderer.color = new Color(1f, 1f, 1f, 0f);
            var invincibleRenderer = Kit.Add<SpriteRenderer>("Invincible", model);
            invincibleRenderer.sprite = invincible;
            invincibleRenderer.color = new Color(1f, 1f, 1f, 0f);

            Normal("Cactus01Building", Repeat(cactus, 6));
            Normal("Cactus02Building", Repeat(cactus2, 7));
            Normal("Cactus03Building", Repeat(cactus3, 8));
            Normal("AmmoniteBuilding", ammonite, ammonite2, ammonite, ammonite2, ammonite, ammonite2);
            Normal("CobraBuilding", cobra, cobra2, cobra, cobra2, cobra, cobra2, cobra);
            Normal("ScorpionBuilding", scorpion, scorpion2, scorpion2, scorpion, scorpion2, scorpion2, scorpion);

            var boss = Building<BuildingBossSphinx>("SphinxBoss", EBuilding.BOSS, sphinx);
            Kit.Set(boss, "originalSphinxSprite", original);
            Kit.Set(boss, "goldSphinxSprite", gold);
            // The field name "invinsibleSphinxSprite" is used as it stands.
            Kit.Set(boss, "invinsibleSphinxSprite", invincible);
        }

        /// <summary>Sets a stage's building prefabs: field name, prefab name, in pairs.</summary>
        public static void Fill(StageInfo stage, params string[] fieldsAndPrefabs)
        {
            // Reads the arguments in pairs; a trailing unpaired name is skipped because i + 1 must
            // stay in range, so ("a", "X", "b") sets only a.
            for (int i = 0; i + 1 < fieldsAndPrefabs.Length; i += 2)
            {
                Kit.Set(stage, fieldsAndPrefabs[i], GamePrefabs.Get(fieldsAndPrefabs[i + 1]));
            }
        }
    }
}
