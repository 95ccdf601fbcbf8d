using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 가챠 시스템(보석 교환) 스크립
/// </summary>
public class GachaSystem : MonoBehaviour
{
    /// <summary>
    /// 가짜로 무기정보가 나올 Obj
    /// </summary>
    [SerializeField]
    private GameObject getItemSlotSrc;

    [SerializeField]
    private RectTransform contentTrans;     // 무기가 나오면 초기로 돌아가는 스크롤 뷰의 Transform

    [SerializeField]
    private Image chestImage;               // 상자 이미지

    [SerializeField]
    private GameObject okButton;            // 교환 버튼

    private GameObject prevSpawnObj;        // 이전에 등장한 Obj

    /// <summary>
    /// 상자 종류별 텍스처
    /// </summary>
    [SerializeField]
    private Sprite woodBoxSprite;
    [SerializeField]
    private Sprite silverBoxSprite;
    [SerializeField]
    private Sprite goldBoxSprite;

    List<GetItemSlot> getItemSlotList = new List<GetItemSlot>();
    
    /// <summary>
    /// 교환 이벤트 중간에서 끊길시 대비한 ui 초기화
    /// </summary>
    private void OnEnable()
    {
        contentTrans.anchoredPosition3D = Vector3.zero;

        foreach (var item in getItemSlotList)
        {
            Destroy(item.gameObject);
        }
        getItemSlotList.Clear();

        UIMainManager.Instance.OnlyScrollBlockOn();
        chestImage.gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        UIMainManager.Instance.OnlyScrollBlockOff();
    }

    /// <summary>
    /// 다음으로 등장할 무기 연출 UI
    /// </summary>
    public void ShowNextWeapon(EWeapon key)
    {
        // 상자 이미지가 활성화되어있으면 비활성화
        if (chestImage.gameObject.activeSelf)
        {
            chestImage.gameObject.SetActive(false);
        }
        // 이전 연출에 GetItemSlot이 남아있다면 실행
        if (prevSpawnObj != null)
        {
            prevSpawnObj.SetActive(false);
        }

        var slotObj = Instantiate(getItemSlotSrc, contentTrans);
        var getItemSlot = slotObj.GetComponent<GetItemSlot>();
        getItemSlot.SetData(key);

        prevSpawnObj = slotObj;
        getItemSlotList.Add(getItemSlot);
    }

    public void SetWoodBox()
    {
        chestImage.sprite = woodBoxSprite;
    }

    public void SetSilverBox()
    {
        chestImage.sprite = silverBoxSprite;
    }

    public void SetGoldBox()
    {
        chestImage.sprite = goldBoxSprite;
    }
}
