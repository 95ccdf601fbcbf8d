/*
 * Sets up the sky stage: enabling it makes it BuildingManager's selected stage and paints the
 * camera background. Its Spawn overrides put cloud, bird, wing-slime, rocket and boss prefabs at x
 * = 0, 16 units above the player, and add each prefab's Building component to BuildingManager. Its
 * particle methods, reached through the static Instance, forward a stored particle system, a
 * position and a count to GameManager.BrokenEffect.
 */
using UnityEngine;

public class StageSkyInfo : StageInfo
{
   /// <summary>
   /// Holds the sky stage that woke most recently; it is unset until Awake runs.
   /// </summary>
   public static StageSkyInfo Instance;
   [Header("ParticleSystems")]
   [SerializeField] private ParticleSystem bird01;
   [SerializeField] private ParticleSystem bird02;

   
   [SerializeField] private ParticleSystem wingSlime01;
   [SerializeField] private ParticleSystem wingSlime02;

   [SerializeField] private ParticleSystem rocket01;
   [SerializeField] private ParticleSystem rocket02;

   [SerializeField] private ParticleSystem cloud01;
   [SerializeField] private ParticleSystem cloud02;
   [SerializeField] private ParticleSystem cloud03;

   [SerializeField] private ParticleSystem boss;

   [Header("buildings")]
   [SerializeField] private GameObject cloud01Src;
   [SerializeField] private GameObject cloud02Src;
   [SerializeField] private GameObject cloud03Src;
   [SerializeField] private GameObject birdSrc;
   [SerializeField] private GameObject wingSlimeSrc;
   [SerializeField] private GameObject rocketSrc;
   [SerializeField] private GameObject bossSrc;

   private void Awake()
   {    
      Instance = this; 
   }

   private void OnEnable()
   {
      // Runs on every enable, so re-enabling the sky stage selects it again and reapplies its
      // colour. It requires both BuildingManager.Instance and Camera.main.
      BuildingManager.Instance.selectStageInfo = this;
      Camera.main.backgroundColor = bgColor;
   }
   /// <summary>
   /// All non-boss sky effects default to 14 particles.
   /// </summary>
   public void Bird01Particle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(bird01, pos, emitCount);
   }
   public void Bird02Particle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(bird02, pos, emitCount);
   }

   public void WingSlime01Particle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(wingSlime01, pos, emitCount);
   }
   public void WingSlime02Particle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(wingSlime02, pos, emitCount);
   }
   public void Rocket01Particle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(rocket01, pos, emitCount);
   }
   public void Rocket02Particle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(rocket02, pos, emitCount);
   }
   
   public void Cloud01Particle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(cloud01, pos, emitCount);
   }
   public void Cloud02Particle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(cloud02, pos, emitCount);
   }

   public void Cloud03Particle(Vector3 pos, int emitCount = 14)
   {
      GameManager.Instance.BrokenEffect(cloud03, pos, emitCount);
   }
   
   /// <summary>
   /// The boss effect defaults to 22 particles.
   /// </summary>
   public void BossParticle(Vector3 pos, int emitCount = 22)
   {
      GameManager.Instance.BrokenEffect(boss, pos, emitCount);
   }

   /// <summary>
   /// The spawn height follows the player: a player at y = 40 gets a cloud at (0, 56, 0), with no
   /// rotation.
   /// </summary>
   public override void SpawnFirstNormal()
   {
      var gameObj = Instantiate(cloud01Src, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      // GetComponent yields null if the prefab lacks a Building component, and that null is what
      // gets registered.
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

   public override void SpawnFirstSpecial()
   {
      // The first special slot creates the bird prefab.
      var gameObj = Instantiate(birdSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

   public override void SpawnSecondNormal()
   {
      var gameObj = Instantiate(cloud02Src, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

   public override void SpawnSecondSpecial()
   {
      // The second special slot creates the wing-slime prefab.
      var gameObj = Instantiate(wingSlimeSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

   public override void SpawnThirdNormal()
   {
      var gameObj = Instantiate(cloud03Src, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

   public override void SpawnThirdSpecial()
   {
      // The third special slot creates the rocket prefab.
      var gameObj = Instantiate(rocketSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }

   public override void SpawnBoss()
   {
      // The boss is placed the same way as the other obstacles.
      var gameObj = Instantiate(bossSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16, 0), Quaternion.identity);
      Building newSpawn = gameObj.GetComponent<Building>();
      BuildingManager.Instance.AddBuilding(newSpawn);
   }


}
