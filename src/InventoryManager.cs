/*
 * Owns the player's weapon inventory: which weapons are held, their level and duplicate count,
 * stored as one JSON string under the key INVENTORY. A lazily created singleton loads that string
 * in Awake, rebuilds myWeaponDataDic from myData.myWeaponDataList and links each entry to the
 * static definition from DataManager, so DataManager.Instance must be ready first. The dictionary
 * and the list share the same MyWeaponData objects, so edits made through the dictionary are saved
 * when SaveData serialises the list. Acquisitions and upgrades both save immediately.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class InventoryManager : MonoBehaviour
{
    #region Instance
    private static InventoryManager sInstance;

    /// <summary>
    /// When read before any instance exists, creates a holder object. AddComponent runs Awake at
    /// once, so the new component registers itself and loads data before the getter returns.
    /// </summary>
    public static InventoryManager Instance
    {
        get
        {
            // 인스턴스 리턴하기 전에
            // 인스턴스가 있는지 먼저 확인
            if (sInstance == null)
            {
                // 인스턴스가 없다면 동적으로 GameObject를 생성 후
                // 여기에 InventoryManager 스크립트를 추가한다.
                GameObject gameObj = new GameObject("@InventoryManager");
                sInstance = gameObj.AddComponent<InventoryManager>();
            }
            return sInstance;
        }
    }
    #endregion

    [SerializeField] public MyInventoryData myData;

    public Dictionary<EWeapon, MyWeaponData> myWeaponDataDic = new Dictionary<EWeapon, MyWeaponData>();

    private void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;

            saveButton.AddListener(SaveData);
            loadButton.AddListener(LoadData);

            // 씬이 넘어가도 자기 파괴하지마셈
            DontDestroyOnLoad(gameObject);

            LoadData();
        }
        else
        {   // 만약 이미 인스턴스가 있는데 Awake로 타고 들어왔는데 기존의 인스턴스와 다르다면
            // 나 자신(이 Awake로 타고 들어온 친구)을 파괴 함
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 가지고있는 무기의 보너스 퍼센트 리턴
    /// </summary>
    /// <returns></returns>
    public int GetBonusPercent()
    {
        // Sums each weapon's BonusPercent; unowned entries at level 0 add nothing. For example, a
        // C weapon at level 2 (2) plus an A weapon at level 1 (3) gives 5.
        int p = 0;

        foreach (var item in myWeaponDataDic)
        {
            p += item.Value.BonusPercent;
        }

        return p;
    }
    /// <summary>
    /// 신규 획득할 웨폰 추가하기
    /// </summary>
    /// <param name="key"></param>
    public void AddNewWeapon(EWeapon key, int count = 1)
    {
        // A key with no entry is created owned at level 1 and added to both the list and the
        // dictionary so it gets saved. An existing entry becomes owned at level 1 if it was not
        // owned; otherwise only its count grows, so a held count of 2 plus 3 gives 5.
        if (!myWeaponDataDic.ContainsKey(key))
        {   //만약 없는거라면 추가 및 레벨 1로 설정
            var newData = new MyWeaponData();
            newData.IsHave = true;
            newData.Level = 1;
            newData.HaveCount = count;

            myData.myWeaponDataList.Add(newData);
            myWeaponDataDic.Add(key, newData);
            Debug.Log("1");

            newData.isNew = true;
        }
        else
        {   //있는건데 레벨업
            var w = myWeaponDataDic[key];
            if(w.Level == 0)
            {   //레벨 0일때 추가됬을때 레벨1로 처리
                w.Level = 1;
            }

            if(!w.IsHave)
            {   //미보유일때
                w.Level = 1;
                w.IsHave = true;
                w.HaveCount = count;
            }
            else
            {   //보유중일때
                w.HaveCount += count;
            }

            w.isNew = true;
        }

        SaveData();
    }

    /// <summary>
    /// 웨폰 업그레이드
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public bool UpgradeWeapon(EWeapon key)
    {
        if (myWeaponDataDic.ContainsKey(key))
        {
            var w = myWeaponDataDic[key];
            //자금 체크
            int needCoin = w.needCoin;
            if (PlayerInfo.Instance.myData.coin < needCoin)
            {
                Debug.Log("Need Moneny");
                UIMainManager.Instance.CenterMessage(LanguageManager.instance.translate("notEnoughMoney"));
                return false;
            }

            // Copies and coins are both read at the current level before Level increments, so they
            // are the costs of leaving that level. For example, a C weapon at level 2 spends 2
            // copies and 2000 coins and ends at level 3.
            w.HaveCount -= w.NextNeedCount;
            w.Level++;

            PlayerInfo.Instance.AddCoin(-needCoin, true, 0f, 0.4f);

            SaveData();
            GoogleAnalyticsV3.instance.LogEvent("골드소비", "업그레이드", string.Format("{0}_{1}",key.ToString(), w.Level), 1);
            return true;
        }

        Debug.Log("Dont Have Weapon");
        return false;
    }
    /// <summary>
    /// 웨폰 데이터 가져오기
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public MyWeaponData GetWeaponData(EWeapon key)
    {
        if (myWeaponDataDic.ContainsKey(key))
            return myWeaponDataDic[key];

        return null;
    }

    public void SaveData()
    {
        if (myData == null)
        {
            Debug.Log("myData is Null");
            return;
        }

        // The whole inventory, including the list and the selected weapon, is written as one
        // string, so each save replaces the previous one.
        string savedObj = JsonUtility.ToJson(myData);  //오브젝트가 json형태로 변환되서 string 형태로 jsonData에 저장
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("INVENTORY", savedObj);             // 데이터 저장할때는 set해서 저장
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();
    }

    /// <summary>
    /// Events bound in Awake to SaveData and LoadData; execute and execute2 fire them.
    /// </summary>
    private UnityEvent saveButton = new UnityEvent();
    private UnityEvent loadButton = new UnityEvent();

    public void execute() { saveButton.Invoke(); }
    public void execute2() { loadButton.Invoke(); }

    public void LoadData()
    {
        // Cleared first because LoadData can run again through execute2, and Add would throw on
        // keys already present. Add still throws if the saved list holds the same weapon key
        // twice.
        myWeaponDataDic.Clear();
        string loadData = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("INVENTORY");            //로드(Loading)하는 함수 GetString 호출 할때는 key값만 넣어주면됨
        if (string.IsNullOrEmpty(loadData) == false)
        {
            MyInventoryData clone = JsonUtility.FromJson<MyInventoryData>(loadData);

            myData = clone;

            //웨폰 먼저
            for (int i = 0; i < myData.myWeaponDataList.Count; i++)
            {
                // Replaces the deserialised baseData with DataManager's entry for the same
                // weaponKey, so definitions come from current data rather than from the save.
                myData.myWeaponDataList[i].baseData = DataManager.Instance.GetWeaponData(myData.myWeaponDataList[i].baseData.weaponKey);
                myWeaponDataDic.Add(myData.myWeaponDataList[i].baseData.weaponKey, myData.myWeaponDataList[i]);
            }

            // Guarantees an entry for each weapon key from 0 to 15. Keys missing from the save are
            // added unowned at level 0, so lookups by key find them.
            for (int i = 0; i < 16; i++)
            {
                if (!myWeaponDataDic.ContainsKey((EWeapon)(i)))
                {
                    MyWeaponData newData = new MyWeaponData();
                    newData.baseData = DataManager.Instance.GetWeaponData((EWeapon)i);
                    newData.IsHave = false;
                    newData.HaveCount = 0;
                    newData.Level = 0;

                    myWeaponDataDic.Add((EWeapon)(i), newData);
                    myData.myWeaponDataList.Add(newData);
                }
            }
        }
        else
        {
            // No save exists yet. Builds 16 entries with only key 0 owned, at level 1 with one
            // copy, and saves at once so the next launch takes the load branch.
            myData = new MyInventoryData();
            myData.myWeaponDataList = new List<MyWeaponData>();

            //웨폰 넣어주기
            for (int i = 0; i < 16; i++)
            {
                MyWeaponData newData = new MyWeaponData();
                newData.baseData = DataManager.Instance.GetWeaponData((EWeapon)i);
                //그 이후의 웨폰들은 미보유값으로..
                if (i == 0)
                {
                    newData.IsHave = true;
                    newData.HaveCount = 1;
                    newData.Level = 1;
                }
                else
                {
                    newData.IsHave = false;
                    newData.HaveCount = 0;
                    newData.Level = 0;
                }

                myData.myWeaponDataList.Add(newData);
                myWeaponDataDic.Add((EWeapon)i, newData);
            }

            myData.selectWeaponKey = EWeapon.SWORD_01;

            SaveData();
        }
    }
}
