using UnityEngine;

/// <summary>
/// 상점 상품 설명 (StorePopup 에 표시)
/// </summary>
[System.Serializable]
public class StoreInfo
{
    public string title;
    public string description;
    public string price;
    public Sprite icon;
}
