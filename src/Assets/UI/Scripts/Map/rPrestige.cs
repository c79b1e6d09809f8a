/*
 * Wires the close button and the background blocker to the same handler, which calls
 * CloseButtonPressed on Singleton<cPrestige>.Instance, so tapping outside acts like close.
 */
using UnityEngine.UI;
using UnityEngine.Events;

public class rPrestige : UnityEngine.MonoBehaviour
{
    public Button closeBtn;
    public Button blockerBtn;
    public UnityEngine.Transform prestigeFarmParents;
    public UnityEngine.RectTransform prestigeUITransform;
    public UnityEngine.RectTransform contentTransform;

    public void Awake()
    {
        closeBtn.onClick.AddListener(ClosePrestigeUIButtonPressed);
        blockerBtn.onClick.AddListener(ClosePrestigeUIButtonPressed);
    }

    public void ClosePrestigeUIButtonPressed()
    {
        Singleton<cPrestige>.Instance.CloseButtonPressed();
    }
      
}
