/*
 * Shows the icon of one chosen costume record. With a sprite, the image shows it and the fallback
 * object is hidden; without one, the image is hidden and oriIconObj is shown instead. Each of the
 * five overloads does this for one costume category.
 */
using UnityEngine;


using UnityEngine.UI;

public class SelectedSlot : MonoBehaviour
{
    [SerializeField]
    private Image myImage;
    /// <summary>
    /// Shown in place of myImage when the record has no icon.
    /// </summary>
    [SerializeField]
    private GameObject oriIconObj;
    public void SetCostumeData(CostumeHeadData data)
    {
        if (data.icon == null)
        {
            myImage.gameObject.SetActive(false);
            oriIconObj.SetActive(true);
        }
        else
        {
            myImage.gameObject.SetActive(true);
            myImage.sprite = data.icon;
            oriIconObj.SetActive(false);
        }
    }
    /// <summary>
    /// Same steps as the head overload, for clothes records.
    /// </summary>
    public void SetCostumeData(CostumeClothesData data)
    {
        if (data.icon == null)
        {
            myImage.gameObject.SetActive(false);
            oriIconObj.SetActive(true);
        }
        else
        {
            myImage.gameObject.SetActive(true);
            myImage.sprite = data.icon;
            oriIconObj.SetActive(false);
        }
    }
    /// <summary>
    /// Same steps as the head overload, for pants records.
    /// </summary>
    public void SetCostumeData(CostumePantsData data)
    {
        if (data.icon == null)
        {
            myImage.gameObject.SetActive(false);
            oriIconObj.SetActive(true);
        }
        else
        {
            myImage.gameObject.SetActive(true);
            myImage.sprite = data.icon;
            oriIconObj.SetActive(false);
        }
    }
    /// <summary>
    /// Same steps as the head overload, for hat records.
    /// </summary>
    public void SetCostumeData(CostumeHatData data)
    {
        if (data.icon == null)
        {
            myImage.gameObject.SetActive(false);
            oriIconObj.SetActive(true);
        }
        else
        {
            myImage.gameObject.SetActive(true);
            myImage.sprite = data.icon;
            oriIconObj.SetActive(false);
        }
    }
    /// <summary>
    /// Same steps as the head overload, for shield records.
    /// </summary>
    public void SetCostumeData(CostumeShieldData data)
    {
        if (data.icon == null)
        {
            myImage.gameObject.SetActive(false);
            oriIconObj.SetActive(true);
        }
        else
        {
            myImage.gameObject.SetActive(true);
            myImage.sprite = data.icon;
            oriIconObj.SetActive(false);
        }
    }
}
