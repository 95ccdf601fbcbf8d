/*
 * Sets up the desert stage: enabling it makes it the stage BuildingManager spawns from and applies
 * its background colour. The Spawn overrides each create one prefab 16 units above the player and
 * register it with BuildingManager, which calls them through the StageInfo base. The particle
 * methods let other code reach this stage through the static Instance and play a break-apart
 * effect at a point, each forwarding to GameManager.BrokenEffect.
 */
using UnityEngine;

public class StageDesertInfo : StageInfo
{
   /// <summary>
   /// Assigned in Awake, so it holds whichever desert stage woke last and is unset before then.
   /// </summary>
   public static StageDesertInfo Instance;

    [Header("ParticleSystems")]
   [SerializeField] private ParticleSystem ammo01; 
   [SerializeField] private ParticleSystem ammo02; 

   [SerializeField] private ParticleSystem cobra01; 
   [SerializeField] private ParticleSystem cobra02;

   [SerializeField] private ParticleSystem scorpion01;
   [SerializeField] private ParticleSystem scorpion02;

   [SerializeField] private ParticleSystem cactus01;
   [SerializeField] private ParticleSystem cactus02;
   [SerializeField] private ParticleSystem cactus03;

   [SerializeField] private ParticleSystem boss; 

   [Header("buildings")]
   [SerializeField] private GameObject cactus01Src;
   [SerializeField] private GameObject cactus02Src;
   [SerializeField] private GameObject cactus03Src;

   [SerializeField] private GameObject ammoSrc;
   [SerializeField] private GameObject cobraSrc;
   [SerializeField] private GameObject scorpionSrc;

   [SerializeField] private GameObject bossSrc;


   private void Awake()
   {    
      Instance = this; 
   }

   private void OnEnable()
   {
      // Done in OnEnable rather than Awake, so every time this stage is re-enabled it becomes the
      // selected stage again and the colour is reapplied. Camera.main must exist at that point.
      BuildingManager.Instance.selectStageInfo = this;
      Camera.main.backgroundColor = bgColor;
   }

   /// <summary>
   /// Non-boss effects default to 14 particles; a caller may pass its own count.
   /// </summary>
   public void Ammo01Particle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(ammo01, pos, emitCount);
   }
   public void Ammo02Particle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(ammo02, pos, emitCount);
   }

   public void Cobra01Particle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(cobra01, pos, emitCount);
   }
   public void Cobra02Particle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(cobra02, pos, emitCount);
   }
   public void Scorpion01Particle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(scorpion01, pos, emitCount);
   }
   public void Scorpion02Particle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(scorpion02, pos, emitCount);
   }
   
   public void Cactus01Particle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(cactus01, pos, emitCount);
   }
   public void Cactus02Particle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(cactus02, pos, emitCount);
   }

   public void Cactus03Particle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(cactus03, pos, emitCount);
   }
   
   /// <summary>
   /// The boss default of 22 particles is larger than the 14 used for the other desert effects.
   /// </summary>
   public void BossParticle(Vector3 pos, int emitCount = 22)
   {
      GameManager.Instance.BrokenEffect(boss, pos, emitCount);
   }

   /// <summary>
   /// Always spawns at x = 0, z = 0 with no rotation, 16 units above the player's current height; a
   /// player at y = 3 gets a cactus at (0, 19, 0).
   /// </summary>
   public override void SpawnFirstNormal()
   {
      var gameObj = Instantiate(cactus01Src, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      // GetComponent returns null when the prefab has no Building component, and that null is then
      // passed to AddBuilding.
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

   public override void SpawnFirstSpecial()
   {
      // Same placement as the other spawns; only the prefab changes.
      var gameObj = Instantiate(ammoSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

   public override void SpawnSecondNormal()
   {
      var gameObj = Instantiate(cactus02Src, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

   public override void SpawnSecondSpecial()
   {
      // The second special slot creates the cobra prefab.
      var gameObj = Instantiate(cobraSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

   public override void SpawnThirdNormal()
   {
      var gameObj = Instantiate(cactus03Src, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

   public override void SpawnThirdSpecial()
   {
      // The third special slot creates the scorpion prefab.
      var gameObj = Instantiate(scorpionSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

   public override void SpawnBoss()
   {
      // The boss uses the same fixed offset of 16 above the player as ordinary obstacles.
      var gameObj = Instantiate(bossSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }


}
