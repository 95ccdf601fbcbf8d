/*
 * Looks up the selected weapon in InventoryManager and puts its sprite on whichever display
 * targets are assigned. It also hands the weapon data to a WeaponBase on the same object when
 * there is one.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 장착한 무기(InventoryManager 의 selectWeaponKey)를 캐릭터에 표시.
/// 게임 씬에서는 무기 오브젝트의 WeaponBase 에 무기 데이터를 넘겨준다.
/// </summary>
public class CharacterWeapon : MonoBehaviour
{
    [SerializeField]
    private Image weaponImage;

    [SerializeField]
    private SpriteRenderer weaponSpriteRenderer;

    private WeaponBase weaponBase;

    private void Awake()
    {
        // Fetched in Awake so it is ready before Start calls ReFresh.
        weaponBase = GetComponent<WeaponBase>();
    }

    private void Start()
    {
        ReFresh();
    }

    public void ReFresh()
    {
        MyWeaponData weaponData = InventoryManager.Instance.GetWeaponData(InventoryManager.Instance.myData.selectWeaponKey);
        // With no data for the selected key, every target keeps its previous sprite.
        if (weaponData == null)
        {
            return;
        }

        if (weaponImage != null)
        {
            weaponImage.sprite = weaponData.baseData.weaponSprite;
        }

        if (weaponSpriteRenderer != null)
        {
            weaponSpriteRenderer.sprite = weaponData.baseData.weaponSprite;
        }

        if (weaponBase != null)
        {
            weaponBase.SetWeaponBaseData(weaponData);
        }
    }
}
