/*
 * Holds the scene references of the common dialog prefab and forwards its button clicks to
 * cCommonDialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class rCommonDialog : MonoBehaviour
{
    public Transform commonDialogUITransform;
    public Button blockerButton;
    public Text titleTxt;
    public Text bodyTxt;
    public Text confirmBtnTxt;
    public Text cancelBtnTxt;
    public Image iconImg;
    public Button closeBtn;
    public Button confirmBtn;
    public Image buttonIconImg;

    public void Awake()
    {
        closeBtn.onClick.AddListener(CloseButtonClicked);
        blockerButton.onClick.AddListener(CloseButtonClicked);
        confirmBtn.onClick.AddListener(ConfirmButtonClicked);
    }

    public void CloseButtonClicked()
    {
        Singleton<cCommonDialog>.Instance.CloseButtonClicked();
    }

    public void ConfirmButtonClicked()
    {
        Singleton<cCommonDialog>.Instance.ConfirmButtonClicked();
    }
}
