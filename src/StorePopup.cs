/*
 * Store confirmation popup. SetPopup shows translated title and description, price and icon, keeps
 * the action to run and hides both particle effects. Confirm hides the popup and then runs that
 * action once. Close drops the action and plays a close sound.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 상점 구매 확인 팝업. 확인 버튼은 받은 동작을 실행하고 닫힌다.
/// </summary>
public class StorePopup : MonoBehaviour
{
    [SerializeField] private Text titleText;
    [SerializeField] private Text descriptionText;
    [SerializeField] private Text priceText;
    [SerializeField] private Image iconImage;

    [SerializeField] private GameObject particleStarObj;
    [SerializeField] private GameObject particleBgPurpleObj;

    private System.Action confirmAction;

    public void SetPopup(StoreInfo info, System.Action onConfirm)
    {
        // Each SetPopup replaces the earlier action, so only the latest item's action can run.
        confirmAction = onConfirm;

        titleText.text = LanguageManager.instance.translate(info.title);
        titleText.font = LanguageManager.instance.getLanguageFont();
        descriptionText.text = LanguageManager.instance.translate(info.description);
        descriptionText.font = LanguageManager.instance.getLanguageFont();
        priceText.text = info.price;
        iconImage.sprite = info.icon;

        // Particles left on from an earlier showing are turned off; only ParticleStarOn or
        // ParticleBgPurpleOn brings them back.
        ParticleOff();
    }

    public void ParticleStarOn()
    {
        // Either particle object may be unassigned, and then the call does nothing.
        if (particleStarObj != null)
        {
            particleStarObj.SetActive(true);
        }
    }

    public void ParticleBgPurpleOn()
    {
        if (particleBgPurpleObj != null)
        {
            particleBgPurpleObj.SetActive(true);
        }
    }

    private void ParticleOff()
    {
        if (particleStarObj != null)
        {
            particleStarObj.SetActive(false);
        }
        if (particleBgPurpleObj != null)
        {
            particleBgPurpleObj.SetActive(false);
        }
    }

    /// <summary>
    /// 확인 버튼
    /// </summary>
    public void Confirm()
    {
        // Clearing the field before the call stops a second Confirm from repeating it and keeps
        // any action set by a SetPopup inside it.
        System.Action action = confirmAction;
        confirmAction = null;

        ParticleOff();
        gameObject.SetActive(false);

        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// 닫기 버튼
    /// </summary>
    public void Close()
    {
        confirmAction = null;
        AudioManager.Instance.PlaySFX("ui_popup_close");

        ParticleOff();
        gameObject.SetActive(false);
    }
}
