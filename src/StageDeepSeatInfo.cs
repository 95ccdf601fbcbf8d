/*
 * Registers itself as BuildingManager's selected stage whenever enabled and sets the camera
 * background from bgColor. Its particle methods pass one stored ParticleSystem, a position and an
 * emit count to GameManager.BrokenEffect. Its spawn overrides each create one prefab 16 units
 * above the player at x 0 and register its Building with BuildingManager. A static Instance set in
 * Awake lets other scripts call the particle methods.
 */
using UnityEngine;

public class StageDeepSeatInfo : StageInfo
{
    public static StageDeepSeatInfo Instance;

    [Header("ParticleSystems")]
    [SerializeField]
    ParticleSystem fugu01;
    [SerializeField]
    ParticleSystem fugu02;
    [SerializeField]
    ParticleSystem fish01;
    [SerializeField]
    ParticleSystem fish02;
    [SerializeField]
    ParticleSystem fish03;
    [SerializeField]
    ParticleSystem whale01;
    [SerializeField]
    ParticleSystem whale02;
    [SerializeField]
    ParticleSystem squid01;
    [SerializeField]
    ParticleSystem squid02;
    [SerializeField]
    ParticleSystem boss;

    [Header("buildings")]
    [SerializeField]
    GameObject fish01Src;
    [SerializeField]
    GameObject fish02Src;
    [SerializeField]
    GameObject fish03Src;
    [SerializeField]
    GameObject fuguSrc;
    [SerializeField]
    GameObject squidSrc;
    [SerializeField]
    GameObject whaleSrc;
    [SerializeField]
    GameObject bossSrc;



    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        // Runs on every enable, so re-enabling this object makes it the selected stage again.
        BuildingManager.Instance.selectStageInfo = this;
        Camera.main.backgroundColor = bgColor;
    }

    /// <summary>
    /// The particle methods differ only in which system they pass; the default is 14 particles, and
    /// 22 for the boss.
    /// </summary>
    public void Fugu01Particle(Vector3 pos, int emitCount = 14)
    {
        GameManager.Instance.BrokenEffect(fugu01, pos, emitCount);
    }

    public void Fugu02Particle(Vector3 pos, int emitCount = 14)
    {
        GameManager.Instance.BrokenEffect(fugu02, pos, emitCount);
    }

    public void Fish01Particle(Vector3 pos, int emitCount = 14)
    {
        GameManager.Instance.BrokenEffect(fish01, pos, emitCount);
    }

    public void Fish02Particle(Vector3 pos, int emitCount = 14)
    {
        GameManager.Instance.BrokenEffect(fish02, pos, emitCount);
    }

    public void Fish03Particle(Vector3 pos, int emitCount = 14)
    {
        GameManager.Instance.BrokenEffect(fish03, pos, emitCount);
    }

    public void Whale01Particle(Vector3 pos, int emitCount = 14)
    {
        GameManager.Instance.BrokenEffect(whale01, pos, emitCount);
    }

    public void Whale02Particle(Vector3 pos, int emitCount = 14)
    {
        GameManager.Instance.BrokenEffect(whale02, pos, emitCount);
    }

    public void Squid01Particle(Vector3 pos, int emitCount = 14)
    {
        GameManager.Instance.BrokenEffect(squid01, pos, emitCount);
    }

    public void Squid02Particle(Vector3 pos, int emitCount = 14)
    {
        GameManager.Instance.BrokenEffect(squid02, pos, emitCount);
    }

    public void BossParticle(Vector3 pos, int emitCount = 22)
    {
        GameManager.Instance.BrokenEffect(boss, pos, emitCount);
    }




    /// <summary>
    /// Height follows the player's current y, so a building always appears 16 units above the
    /// player, with x kept at 0.
    /// </summary>
    public override void SpawnFirstNormal()
    {
        GameObject bd = Instantiate(fish01Src, new Vector3(0, PlayerController.Instance.transform.position.y + 16 + 0, 0), Quaternion.identity);
        // The Building component on the new instance is the one BuildingManager tracks.
        Building building = bd.GetComponent<Building>();
        BuildingManager.Instance.AddBuilding(building);
    }

    /// <summary>
    /// Prefab pairing: first normal is fish01, first special fugu, second normal fish02, second
    /// special squid, third normal fish03, third special whale, and the boss has its own prefab.
    /// </summary>
    public override void SpawnFirstSpecial()
    {
        GameObject bd = Instantiate(fuguSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16 + 0, 0), Quaternion.identity);
        Building building = bd.GetComponent<Building>();
        BuildingManager.Instance.AddBuilding(building);
    }

    public override void SpawnSecondNormal()
    {
        GameObject bd = Instantiate(fish02Src, new Vector3(0, PlayerController.Instance.transform.position.y + 16 + 0, 0), Quaternion.identity);
        Building building = bd.GetComponent<Building>();
        BuildingManager.Instance.AddBuilding(building);
    }

    public override void SpawnSecondSpecial()
    {
        GameObject bd = Instantiate(squidSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16 + 0, 0), Quaternion.identity);
        Building building = bd.GetComponent<Building>();
        BuildingManager.Instance.AddBuilding(building);
    }

    public override void SpawnThirdNormal()
    {
        GameObject bd = Instantiate(fish03Src, new Vector3(0, PlayerController.Instance.transform.position.y + 16 + 0, 0), Quaternion.identity);
        Building building = bd.GetComponent<Building>();
        BuildingManager.Instance.AddBuilding(building);
    }

    public override void SpawnThirdSpecial()
    {
        GameObject bd = Instantiate(whaleSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16 + 0, 0), Quaternion.identity);
        Building building = bd.GetComponent<Building>();
        BuildingManager.Instance.AddBuilding(building);
    }

    public override void SpawnBoss()
    {
        GameObject bd = Instantiate(bossSrc, new Vector3(0, PlayerController.Instance.transform.position.y + 16 + 0, 0), Quaternion.identity);
        Building building = bd.GetComponent<Building>();
        BuildingManager.Instance.AddBuilding(building);
    }
}
