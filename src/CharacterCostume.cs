/*
 * Shows the equipped costume parts, taking each part's key from PlayerInfo.Instance.myData and its
 * icon from DataManager. RefreshCostume runs once in Start and can be called again to pick up
 * changed equipment. The public per-part methods take any key, so callers can also show a part
 * that is not equipped. Each part writes to an optional UI Image and an optional SpriteRenderer,
 * so the same component serves UI and in-world characters.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 캐릭터 코스튬 미리보기. 부위별 아이콘을 표시.
/// </summary>
public class CharacterCostume : MonoBehaviour
{
    [SerializeField] private Image headImage;
    [SerializeField] private Image clothesImage;
    [SerializeField] private Image pantsImage;
    [SerializeField] private Image hatImage;
    [SerializeField] private Image shieldImage;

    [SerializeField] private SpriteRenderer headRenderer;
    [SerializeField] private SpriteRenderer clothesRenderer;
    [SerializeField] private SpriteRenderer pantsRenderer;
    [SerializeField] private SpriteRenderer hatRenderer;
    [SerializeField] private SpriteRenderer shieldRenderer;

    private void Start()
    {
        RefreshCostume();
    }

    /// <summary>
    /// 장착 중인 코스튬으로 전부 갱신
    /// </summary>
    public void RefreshCostume()
    {
        HeadRefresh(PlayerInfo.Instance.myData.myCostumeHead);
        ClothesRefresh(PlayerInfo.Instance.myData.myCostumeClothes);
        PantsRefresh(PlayerInfo.Instance.myData.myCostumePants);
        HatRefresh(PlayerInfo.Instance.myData.myCostumeHat);
        ShieldRefresh(PlayerInfo.Instance.myData.myCostumeShield);
    }

    public void HeadRefresh(ECostumeHead key)
    {
        CostumeHeadData data = DataManager.Instance.GetCostumeHead(key);
        // A key with no data entry gives a null sprite, which hides that part instead of keeping
        // the previous icon.
        SetSprite(headImage, headRenderer, data != null ? data.icon : null);
    }

    public void ClothesRefresh(ECostumeClothes key)
    {
        CostumeClothesData data = DataManager.Instance.GetCostumeClothes(key);
        SetSprite(clothesImage, clothesRenderer, data != null ? data.icon : null);
    }

    public void PantsRefresh(ECostumePants key)
    {
        CostumePantsData data = DataManager.Instance.GetCostumePants(key);
        SetSprite(pantsImage, pantsRenderer, data != null ? data.icon : null);
    }

    public void HatRefresh(ECostumeHat key)
    {
        CostumeHatData data = DataManager.Instance.GetCostumeHat(key);
        SetSprite(hatImage, hatRenderer, data != null ? data.icon : null);
    }

    public void ShieldRefresh(ECostumeShield key)
    {
        CostumeShieldData data = DataManager.Instance.GetCostumeShield(key);
        SetSprite(shieldImage, shieldRenderer, data != null ? data.icon : null);
    }

    // 아이콘이 없는 부위(예: 모자 없음)는 숨김
    private void SetSprite(Image image, SpriteRenderer spriteRenderer, Sprite sprite)
    {
        // Either target may be left unassigned in the Inspector. A null sprite deactivates the
        // target's GameObject, and a later non-null sprite activates it again.
        if (image != null)
        {
            image.sprite = sprite;
            image.gameObject.SetActive(sprite != null);
        }

        if (spriteRenderer != null)
        {
            spriteRenderer.sprite = sprite;
            spriteRenderer.gameObject.SetActive(sprite != null);
        }
    }
}
