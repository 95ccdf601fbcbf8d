/*
 * Shows the currently equipped weapon's name, damage and the inventory-wide bonus percent,
 * reloading from InventoryManager each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectedWeaponMiniSlot : MonoBehaviour
{
    private MyWeaponData selectedWeapon;

    [SerializeField] private Image weaponImage;
    [SerializeField] private Text weaponNameText;
    [SerializeField] private Text weaponDamageText;
    [SerializeField] private Text weaponBonusDamageText;
    [SerializeField] private Text totalBonusText;

    private void OnEnable()
    {
        SetWeaponData(InventoryManager.Instance.GetWeaponData(InventoryManager.Instance.myData.selectWeaponKey));
    }

    public void SetWeaponData(MyWeaponData data)
    {   
        selectedWeapon = data;
        Refreash();
    }

    public void Refreash()
    {
        // Stays blank if the weapon lookup returned null.
        if (null == selectedWeapon) return;

        weaponNameText.text = selectedWeapon.baseData.weaponName;
        weaponDamageText.text = selectedWeapon.Damage.ToString("N0");
        
        long bonusPerc = InventoryManager.Instance.GetBonusPercent();

        // The bonus amount is damage times percent over 100. For example, damage 250 at 12% gives
        // 250 * 12 / 100 = 30, shown as "+30 (12%)".
        weaponBonusDamageText.text = string.Format("+{0} ({1}%)", selectedWeapon.Damage * bonusPerc / 100, bonusPerc);

        totalBonusText.text = string.Format("+{0}%", bonusPerc);
    }
}
