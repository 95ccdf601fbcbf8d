/*
 * Fills one result card from a weapon key with its sprite, its translated name and a translated
 * tier label in the tier color, then plays the item-out sound.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 가챠에서 나온 무기 카드 한 장
/// </summary>
public class GetItemSlot : MonoBehaviour
{
    [SerializeField]
    private Image weaponImage;

    [SerializeField]
    private Text nameText;

    [SerializeField]
    private Text classText;

    public void SetData(EWeapon key)
    {
        WeaponDataBase data = DataManager.Instance.GetWeaponData(key);
        // An unknown key leaves the card untouched and plays no sound.
        if (data == null)
        {
            return;
        }

        weaponImage.sprite = data.weaponSprite;

        nameText.text = LanguageManager.instance.translate(data.weaponName);
        nameText.font = LanguageManager.instance.getLanguageFont();

        var classKey = string.Empty;
        // All four EObjectClass members are handled, so classKey gets a translation key. It stays
        // empty only for a value outside the enum.
        switch (data.weaponClass)
        {
            case EObjectClass.C:
                classKey = "common";
                break;
            case EObjectClass.B:
                classKey = "epic";
                break;
            case EObjectClass.A:
                classKey = "unique";
                break;
            case EObjectClass.S:
                classKey = "legendary";
                break;
        }

        classText.text = LanguageManager.instance.translate(classKey);
        classText.font = LanguageManager.instance.getLanguageFont();
        classText.color = myColor.GetObjectTierColor(data.weaponClass);

        AudioManager.Instance.PlaySFX("ui_box_itemout01");
    }
}
