/*
 * Runs the wave loop of a stage: each time the last tracked building is removed, a new spawn step
 * starts. Awake sets the level from the chosen stage. The level rises by one every four spawn
 * steps, and every tenth level brings a boss. Clearing a boss either switches to the next
 * background and carries on, or ends the game on the last background. Stage info does the actual
 * spawning, while this class picks the tier, bonus boxes and boss timing, tracks live buildings
 * and reports progress to the UI, analytics and the saved best wave. A stage number of -1 runs a
 * two-building tutorial instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 위해 들어올 건물들 소환 총괄관리
/// 여기서 스폰 순서대로 정보 다받아와서 보너스 박스 만들고 몬스터 스폰하면돼
/// </summary>
public class BuildingManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no duplicate check, so the last BuildingManager to wake is the one other
    /// code reaches.
    /// </summary>
    public static BuildingManager Instance;

    //몇층에서부터 건물 위로 올라오는지
    private const float spawnHeight = 16f;
    //몇개의 벽돌을 부수었는지
    private int breakBuildingCount = 0;
    //소환중 정지
    public bool buildingSpawnPause = false;

    /// <summary>
    /// Holds one background per stage in order; exactly one is active, and selectBackGroundNum
    /// tracks which.
    /// </summary>
    [SerializeField]
    private GameObject[] backGroundObjs;
    private int selectBackGroundNum;

    [SerializeField]
    private GameObject tutorialBuildingSrc;
    /// <summary>
    /// Counts SpawnTutorialBuilding calls: 1 and 2 run the two tutorial steps, and 3 or more only
    /// restores the time scale.
    /// </summary>
    private int tutorialBuildingSpawnNum = 0;
    [SerializeField]
    private GameObject tutorial01;
    [SerializeField]
    private GameObject tutorial02;
    [SerializeField]
    private GameObject tutorial03;
    [SerializeField]
    private GameObject tutorial04;
    [SerializeField]
    private GameObject tutorialCompletePopup;
    /// <summary>
    /// Raised from outside through the Tutorial0XProgress methods; the tutorial coroutine waits on
    /// each flag while time is frozen.
    /// </summary>
    private bool tutorial01Progress = false;
    private bool tutorial02Progress = false;
    private bool tutorial03Progress = false;
    private bool tutorial04Progress = false;

    /// <summary>
    /// Counts level-ups since the last bonus box; once it is above 2, it enables and raises the
    /// bonus box chance in SpawnBuilding.
    /// </summary>
    private int wavePlusCount = 0;
    [SerializeField]
    private GameObject itemSrc;
    /// <summary>
    /// 스테이지 정보
    /// </summary>
    public StageInfo selectStageInfo { get; set; }
    //등장할 건물 목록
    public List<Building> spawnBuildingList = new List<Building>();
    //건물의 현재 레벨
    public int BUILDINGLEVEL { get; private set; }
    //건물의 최대 레벨
    public int BuildingMaxLevel { get; set; }
    //건물 몇층인지
    public float BuildingRatio
    {
        get
        {
            return (float)BUILDINGLEVEL / BuildingMaxLevel;
        }
    }
    //각 층을 진행할때마다 강해지는 건물들의 체력
    public long BUILDINGHP
    {
        // Multiplies by 2.7 for each of the first ten steps and by 2 after that, truncating each
        // time. Level 1 gives 1, level 2 gives 2, level 3 gives 5, level 4 gives 13, level 11
        // gives 13440, and each later level doubles the result.
        get
        {
            long result = 1;
            for (int i = 1; i < BUILDINGLEVEL; i++)
            {
                if (i <= 10)
                {
                    result = (long)(result * 2.7f);
                }
                else
                {
                    result = result * 2;
                }
            }
            return result;
        }
    }
    private void Awake()
    {
        Instance = this;
        // -1 marks the tutorial. Stage n starts at level n*10+1, so stage 0 starts at 1 and stage
        // 2 at 21, the first wave after the previous boss level.
        if (PlayerInfo.Instance.selectStageNum != -1)
        {
            SetBuildingLevel(PlayerInfo.Instance.selectStageNum * 10 + 1);
            GoogleAnalyticsV3.instance.LogEvent("진행도", "진행도", string.Format("Start Wave {0}", BUILDINGLEVEL), 1);
        }
        else
        {
            SetBuildingLevel(1);
        }

        // Shows only the chosen stage's background; the tutorial's -1 is clamped to the first one.
        foreach (GameObject backObj in backGroundObjs)
        {
            backObj.SetActive(false);
        }
        selectBackGroundNum = Mathf.Clamp(PlayerInfo.Instance.selectStageNum, 0, backGroundObjs.Length);
        backGroundObjs[selectBackGroundNum].SetActive(true);
    }
    //마지막 배경화면인지 체크
    bool IsLast()
    {
        // True when the shown background is the last one, which SpawnBuilding reads after a boss
        // clear to decide whether the game is won.
        if (selectBackGroundNum + 1 == backGroundObjs.Length)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Returns false and changes nothing when already on the last background; otherwise it swaps to
    /// the next one.
    /// </summary>
    bool NextBackGround()
    {
        if (selectBackGroundNum + 1 >= backGroundObjs.Length)
        {
            return false;
        }
        backGroundObjs[selectBackGroundNum].SetActive(false);
        backGroundObjs[++selectBackGroundNum].SetActive(true);
        Debug.Log(selectBackGroundNum + "번째 맵 오픈");
        return true;
    }
    /// <summary>
    /// 건물레벨 셋팅
    /// </summary>
    /// <param name="startLevel"></param>
    public void SetBuildingLevel(int startLevel)
    {
        // The maximum is fixed at 40, so progress moves 0.025 per level. The UI wave number,
        // progress bar and kill icons are refreshed from the new level.
        this.BUILDINGLEVEL = startLevel;
        this.BuildingMaxLevel = 40;
        UIGameManager.Instance.SetWaveNum(this.BUILDINGLEVEL);
        UIGameManager.Instance.SetGameProgress((float)this.BUILDINGLEVEL / BuildingMaxLevel);
        UIGameManager.Instance.KillIconRefresh();
    }
    private void BuildingLevelUp()
    {
        // Logs the clear of the old level and the start of the new one. A level above the saved
        // best is stored and saved at once, with its own first-start event.
        GoogleAnalyticsV3.instance.LogEvent("진행도", "진행도", string.Format("Clear Wave {0}", BUILDINGLEVEL), 1);
        BUILDINGLEVEL += 1;
        GoogleAnalyticsV3.instance.LogEvent("진행도", "진행도", string.Format("Start Wave {0}", BUILDINGLEVEL), 1);

        if (PlayerInfo.Instance.myData.myBestWave < this.BUILDINGLEVEL)
        {
            PlayerInfo.Instance.myData.myBestWave = this.BUILDINGLEVEL;
            PlayerInfo.Instance.SaveData();
            GoogleAnalyticsV3.instance.LogEvent("진행도", "진행도", string.Format("First Start Wave {0}", BUILDINGLEVEL), 1);
        }
        UIGameManager.Instance.SetWaveNum(this.BUILDINGLEVEL);
        UIGameManager.Instance.SetGameProgress((float)this.BUILDINGLEVEL / BuildingMaxLevel);
        UIGameManager.Instance.KillIconRefresh();
    }
    /// <summary>
    /// 건물 소환 시작
    /// </summary>
    public void SpawnStart()
    {
        // Starts the first spawn step only; later steps are started by RemoveBuilding when the
        // list empties.
        if (PlayerInfo.Instance.selectStageNum != -1)
        {
            StartCoroutine(SpawnBuilding());
        }
        else
        {
            StartCoroutine(SpawnTutorialBuilding());
        }
    }
    /// <summary>
    /// 튜토리얼 진행을 위한 코루틴 (저장없음)
    /// </summary>
    /// <returns></returns>
    IEnumerator SpawnTutorialBuilding()
    {
        // The first call pauses when the building falls to y 6 and shows panels 1 and 2; the
        // second pauses at y -1 and shows panels 3 and 4. Time scale 0 freezes the fall while a
        // panel waits. WaitUntil still polls every frame, but WaitForSeconds would not advance, so
        // time is set back to 1 before those waits.
        tutorialBuildingSpawnNum++;
        if (tutorialBuildingSpawnNum >= 3)
        {
            Time.timeScale = 1f;
            yield break;
        }
        GameObject buildingObj = Instantiate(tutorialBuildingSrc, PlayerController.Instance.transform.position + Vector3.up * spawnHeight, Quaternion.identity);
        Building build = buildingObj.GetComponent<Building>();
        AddBuilding(build);
        if (tutorialBuildingSpawnNum == 1)
        {
            yield return new WaitUntil(() => build.transform.position.y <= 6f);
        }
        else
        {
            yield return new WaitUntil(() => build.transform.position.y <= -1f);
        }
        Time.timeScale = 0f;
        if (tutorialBuildingSpawnNum == 1)
        {
            tutorial01.SetActive(true);
        }
        else
        {
            tutorial03.SetActive(true);
        }

        if (tutorialBuildingSpawnNum == 1)
        {
            yield return new WaitUntil(() => tutorial01Progress);
            tutorial01.SetActive(false);
        }
        else
        {
            yield return new WaitUntil(() => tutorial03Progress);
            tutorial03.SetActive(false);
        }
        Time.timeScale = 1f;
        if(tutorialBuildingSpawnNum == 1)
        {
            yield return new WaitForSeconds(0.3f);
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }
        Time.timeScale = 0f;
        if (tutorialBuildingSpawnNum == 1)
        {
            tutorial02.SetActive(true);
        }
        else
        {
            tutorial04.SetActive(true);
        }

        if (tutorialBuildingSpawnNum == 1)
        {
            yield return new WaitUntil(() => tutorial02Progress);
            tutorial02.SetActive(false);
        }
        else
        {
            yield return new WaitUntil(() => tutorial04Progress);
            tutorial04.SetActive(false);
            yield return new WaitForSeconds(0.8f);
            tutorialCompletePopup.SetActive(true);
            // The reward and the saved flags mark the tutorial as seen. The endless loop below
            // keeps this coroutine from ever finishing, so no further tutorial step runs from it.
            UIGameManager.Instance.getItemDirectionManager.GetCoin();
            PlayerInfo.Instance.AddCoin(2000, true, 1.6f, 0.6f);
            PlayerInfo.Instance.myData.isShowTutorials = true;
            PlayerInfo.Instance.myData.isShowSecondTutorialsGoShop = true;
            PlayerInfo.Instance.SaveData();
            while (true)
            {
                yield return null;
            }
        }
        Time.timeScale = 1f;
        yield return null;
    }
    public void Tutorial01Progress()
    {
        tutorial01Progress = true;
    }
    public void Tutorial02Progress()
    {
        tutorial02Progress = true;
    }
    public void Tutorial03Progress()
    {
        tutorial03Progress = true;
    }
    public void Tutorial04Progress()
    {
        tutorial04Progress = true;
    }
    /// <summary>
    /// 건물 스폰 코루틴
    /// </summary>
    /// <returns></returns>
    IEnumerator SpawnBuilding()
    {
        // Spawning holds here while buildingSpawnPause is true.
        yield return new WaitUntil(() => !buildingSpawnPause);

        // A level ending in 0 means the boss wave has just emptied the list; at level 20, for
        // example, prevStageNum is 2.
        int isPrevBoss = this.BUILDINGLEVEL % 10;
        int prevStageNum = this.BUILDINGLEVEL / 10;
        if (isPrevBoss == 0)
        {
            if (!IsLast())
            {
                if (!PlayerInfo.Instance.IsClearStage(prevStageNum))
                {
                    PlayerInfo.Instance.ClearStage(prevStageNum);
                }
                SocialPlatformManager.Instance.WaveClearAchievementCheck(prevStageNum);
                // The stage transition waits for the player to land, plays the jump and hides the
                // teleport behind the loading screen. It then drops the player from y 17 at speed
                // 20 and levels up once they land. Realtime waits run whatever the time scale is;
                // the scaled 0.6 s wait after the loading screen does not.
                UIGameManager.Instance.TouchBlockOn();
                yield return new WaitUntil(() => !PlayerController.Instance.character.isJump);

                CameraFollow.Instance.isPause = true;

                yield return new WaitForSecondsRealtime(0.6f);
                UIGameManager.Instance.JumpReady();
                yield return new WaitForSecondsRealtime(0.6f);
                UIGameManager.Instance.Jump();
                yield return new WaitForSecondsRealtime(0.8f);
                FrontUI.Instance.LoadingOn();

                // Kinematic with zero velocity, so the player hangs at the new spot until physics
                // is handed back.
                PlayerController.Instance.character.rigidbody2D.isKinematic = true;

                PlayerController.Instance.character.rigidbody2D.velocity = Vector3.zero;
                PlayerController.Instance.transform.position = new Vector3(0f, 17f, 0f);
                PlayerController.Instance.character.collider2D.isTrigger = false;

                PlayerController.Instance.character.InAir();
                yield return new WaitForSecondsRealtime(0.4f);
                NextBackGround();
                FrontUI.Instance.LoadingOff();

                yield return new WaitForSeconds(0.6f);
                PlayerController.Instance.character.rigidbody2D.isKinematic = false;

                PlayerController.Instance.character.rigidbody2D.velocity = Vector3.down * 20f;

                UIGameManager.Instance.StageMessage();


                yield return new WaitUntil(() => !PlayerController.Instance.character.isJump);
                CameraFollow.Instance.isPause = false;
                UIGameManager.Instance.TouchBlockOff();

                this.BuildingLevelUp();
            }
            else
            {
                // On the final background the game is won and no more buildings spawn.
                yield return new WaitUntil(() => !PlayerController.Instance.character.isJump);
                UIGameManager.Instance.GameClear();
                Debug.Log("모든 보스를 죽였다 게임 클리어~~");
                yield break;
            }
        }
        else
        {
            // Counts every spawn step that is not a boss clear, the first one included; every
            // fourth step raises the level and the bonus counter.
            breakBuildingCount += 1;
            if (breakBuildingCount % 4 == 0)
            {
                breakBuildingCount = 0;
                this.BuildingLevelUp();
                ++wavePlusCount;
            }
        }
        // The chance is in percent: 35 with wavePlusCount 3 and 55 with 5, and no box at 2 or
        // less. A box never replaces a boss level. When one spawns, it resets the counter and
        // takes the place of this step's building.
        float bonusBoxRand = 0f;
        if (wavePlusCount > 2)
        {
            bonusBoxRand = 25f + (wavePlusCount - 2) * 10f;
        }
        int tempBoss = this.BUILDINGLEVEL % 10;

        float rand = Random.Range(0f, 100f);
        if (tempBoss != 0 && Random.Range(0f, 100f) < bonusBoxRand)
        {
            wavePlusCount = 0;
            SpawnBonusBox();
            yield break;
        }
        // rand, drawn before the bonus check, picks normal (65 or below) or special within the
        // tier. Levels ending in 1-3 use the first tier, 4-6 the second, 7-9 the third, and 0 the
        // boss.
        float nomalPercent = 65f;
        int spawnCheckLevel = this.BUILDINGLEVEL % 10;
        if (0 < spawnCheckLevel && spawnCheckLevel <= 3)
        {
            if (rand <= nomalPercent)
            {
                selectStageInfo.SpawnFirstNormal();
            }
            else
            {
                selectStageInfo.SpawnFirstSpecial();
            }
        }
        else if (3 < spawnCheckLevel && spawnCheckLevel <= 6)
        {
            if (rand <= nomalPercent)
            {
                selectStageInfo.SpawnSecondNormal();
            }
            else
            {
                selectStageInfo.SpawnSecondSpecial();
            }
        }
        else if (6 < spawnCheckLevel && spawnCheckLevel <= 9)
        {
            if (rand <= nomalPercent)
            {
                selectStageInfo.SpawnThirdNormal();
            }
            else
            {
                selectStageInfo.SpawnThirdSpecial();
            }
        }
        else if (spawnCheckLevel == 0)
        {//보스
            StartCoroutine(SpawnBossCorutine());
        }
    }
    IEnumerator SpawnBossCorutine()
    {
        Debug.Log("Waiting~");
        // Waits until the player has come down to y -2.9, then shows the boss message and spawns
        // the boss after 0.8 real seconds.
        yield return new WaitUntil(() => PlayerController.Instance.transform.position.y <= -2.9f);
        UIGameManager.Instance.BossMessage();
        yield return new WaitForSecondsRealtime(0.8f);

        selectStageInfo.SpawnBoss();
    }
    /// <summary>
    /// 보너스 박스 만들기
    /// </summary>
    void SpawnBonusBox()
    {
        // The box is placed spawnHeight above the player like a building and tracked in the same
        // list, so removing it also starts the next step.
        GameObject go = Instantiate(itemSrc, PlayerController.Instance.transform.position + Vector3.up * spawnHeight, Quaternion.identity);
        Building spawnBuilding = go.GetComponent<Building>();
        AddBuilding(spawnBuilding);
    }
    /// <summary>
    /// 건물 하나 제거
    /// </summary>
    /// <param name="building"></param>
    public void RemoveBuilding(Building building)
    {
        // Buildings not in the list are ignored. When the last tracked one goes, the next spawn
        // step starts and the floor is hidden.
        if (spawnBuildingList.Contains(building))
        {
            spawnBuildingList.Remove(building);
            if (spawnBuildingList.Count <= 0)
            {
                if (PlayerInfo.Instance.selectStageNum != -1)
                {
                    StartCoroutine(SpawnBuilding());
                }
                else
                {
                    StartCoroutine(SpawnTutorialBuilding());
                }
                UIGameManager.Instance.FloorSetActive(false);
            }
        }
    }
    /// <summary>
    /// 스폰된 건물 리스트에 추가
    /// </summary>
    /// <param name="building"></param>
    public void AddBuilding(Building building)
    {
        // Duplicates are not added, so each building is counted once.
        if (!spawnBuildingList.Contains(building))
        {
            spawnBuildingList.Add(building);
        }
    }
    /// <summary>
    /// 캐릭터와 가장 가까이 있는 블럭인지
    /// </summary>
    /// <param name="building"></param>
    /// <returns></returns>
    public bool IsBetterNearBuilding(Building building)//가까이 있는 벽돌인지
    {
        // A lone tracked building is always the nearest.
        if (spawnBuildingList.Count == 1)
        {
            if (spawnBuildingList.Contains(building))
            {
                return true;
            }
        }
        float tempDis = float.PositiveInfinity;
        Building selectBuilding = null;
        // Buildings below the player are skipped, and among the rest the smallest squared distance
        // wins, with ties going to the earlier entry. When every building is below the player,
        // nothing is selected and the result is false.
        for (int i = 0; i < spawnBuildingList.Count; i++)
        {
            Vector3 tempResult = spawnBuildingList[i].transform.position - PlayerController.Instance.transform.position;
            if (tempResult.y < 0f)
            {
                continue;
            }
            float calcResult = tempResult.sqrMagnitude;
            if (calcResult < tempDis)
            {
                selectBuilding = spawnBuildingList[i];
                tempDis = calcResult;
            }
        }
        if (selectBuilding == building)
        {
            return true;
        }
        return false;
    }
}
