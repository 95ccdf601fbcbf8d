/*
 * Sets up the forest stage: it registers itself with BuildingManager, sets the camera colour,
 * spawns wood, mushroom, slime, flower and rose-boss prefabs above the player, and plays break-apart
 * effects. Most effects go through GameManager.BrokenEffect with per-kind default counts. The vine
 * leaf effect is instead driven directly: one shared particle system is moved, aimed and scaled
 * before each burst. Vine objects reach that effect through the static Instance, so this stage
 * must have woken before a vine plays it.
 */
using UnityEngine;

public class StageForestInfo : StageInfo
{
   /// <summary>
   /// Set in Awake; Vine.ParticlePlay depends on it, so it must be assigned before any vine calls
   /// in.
   /// </summary>
   public static StageForestInfo Instance;
   [Header("ParticleSystems")]
   [SerializeField] private ParticleSystem woodParticle; 
   [SerializeField] private ParticleSystem woodParticle2; 
   [SerializeField] private ParticleSystem woodParticle3; 

   [SerializeField] private ParticleSystem mushroomParticle; 
   [SerializeField] private ParticleSystem ironMushroomParticle; 

   [SerializeField] private ParticleSystem slimeBigParticle; 
   [SerializeField] private ParticleSystem slimeSmallParticle; 

   [SerializeField] private ParticleSystem flowerParticle; 
   [SerializeField] private ParticleSystem flowerBigParticle; 

   [SerializeField] private ParticleSystem flowerBossParticle; 

   /// <summary>
   /// Used only by VineParticle, which emits from it directly instead of going through
   /// BrokenEffect.
   /// </summary>
   [SerializeField] private ParticleSystem vineLeafEffectParticle;
   [Header("buildings")]
   [SerializeField] private GameObject woodBuildingSrc;
   [SerializeField] private GameObject wood2BuildingSrc;
   [SerializeField] private GameObject wood3BuildingSrc;
   [SerializeField] private GameObject mushroomSrc;
   [SerializeField] private GameObject slimeSrc;
   [SerializeField] private GameObject flowerSrc;
   [SerializeField] private GameObject bossRoseSrc;


   private void Awake()
   {    
      Instance = this; 
      // Unlike the desert and sky stages, this one registers in Awake. It is therefore selected
      // only once, when it wakes, and re-enabling it restores the colour but does not select it
      // again. BuildingManager.Instance must already exist when this Awake runs.
      BuildingManager.Instance.selectStageInfo = this;
   }

   private void OnEnable()
   {
      Camera.main.backgroundColor = bgColor;
   }
   /// <summary>
   /// The three wood effects default to 22 particles each.
   /// </summary>
   public void WoodParticle(Vector3 pos, int emitCount = 22)
   {
      GameManager.Instance.BrokenEffect(woodParticle, pos, emitCount);
   }
   public void WoodParticle2(Vector3 pos, int emitCount = 22)
   {
      GameManager.Instance.BrokenEffect(woodParticle2, pos, emitCount);
   }
   public void WoodParticle3(Vector3 pos, int emitCount = 22)
   {
      GameManager.Instance.BrokenEffect(woodParticle3, pos, emitCount);
   }

   /// <summary>
   /// The mushroom effects default to only 6 particles.
   /// </summary>
   public void MushroomParticle(Vector3 pos, int emitCount = 6)
   {
      GameManager.Instance.BrokenEffect(mushroomParticle, pos, emitCount);
   }

   public void IronMushroomParticle(Vector3 pos, int emitCount = 6)
   {
      GameManager.Instance.BrokenEffect(ironMushroomParticle, pos, emitCount);
   }

   /// <summary>
   /// The slime effects default to 14 particles.
   /// </summary>
   public void SlimeBigParticle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(slimeBigParticle, pos, emitCount);
   }
   public void SlimeSmallParticle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(slimeSmallParticle, pos, emitCount);
   }

   /// <summary>
   /// The small flower defaults to 8 particles, and the big flower below to 14.
   /// </summary>
   public void FlowerParticle(Vector3 pos, int emitCount = 8)
   {
      GameManager.Instance.BrokenEffect(flowerParticle, pos, emitCount);
   }
   

   public void FlowerBigParticle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(flowerBigParticle, pos, emitCount);
   }

   /// <summary>
   /// The boss effect defaults to 22 particles.
   /// </summary>
   public void FlowerBossParticle(Vector3 pos, int emitCount = 22)
   {
      GameManager.Instance.BrokenEffect(flowerBossParticle, pos, emitCount);
   }

   /// <summary>
   /// Reuses one particle system, so each call moves it to pos, points its forward axis along
   /// forward and scales it uniformly. A scale of 0.5 gives a localScale of (0.5, 0.5, 0.5).
   /// </summary>
   public void VineParticle(Vector3 pos, Vector3 forward, float scale = 1)
   {
      vineLeafEffectParticle.transform.position = pos;
      vineLeafEffectParticle.transform.forward = forward;
      vineLeafEffectParticle.transform.localScale = Vector3.one * scale;
      // The count is fixed at 21 here, with no parameter to change it.
      vineLeafEffectParticle.Emit(21);
   }

     /// <summary>
     /// Places the obstacle at x = 0, 16 units above the player; with the player at y = 10 it
     /// appears at (0, 26, 0). It is then registered with BuildingManager.
     /// </summary>
     public override void SpawnFirstNormal()
   {
      var gameObj = Instantiate(woodBuildingSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

   public override void SpawnFirstSpecial()
   {
      // The first special slot creates the slime prefab.
      var gameObj = Instantiate(slimeSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

   public override void SpawnSecondNormal()
   {
      var gameObj = Instantiate(wood2BuildingSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

   public override void SpawnSecondSpecial()
   {
      var gameObj = Instantiate(mushroomSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

   public override void SpawnThirdNormal()
   {
      var gameObj = Instantiate(wood3BuildingSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

   public override void SpawnThirdSpecial()
   {
      // The third special slot creates the flower prefab.
      var gameObj = Instantiate(flowerSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

   public override void SpawnBoss()
   {
      // The rose boss uses the same placement as the ordinary obstacles.
      var gameObj = Instantiate(bossRoseSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

}
