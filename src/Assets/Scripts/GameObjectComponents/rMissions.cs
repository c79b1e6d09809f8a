/*
 * Holds the mission dialog's UI references and forwards each of its four button taps to cMissions,
 * passing missionID for the action and claim taps; cMissions owns the dialog's logic and state.
 */
using UnityEngine;
using UnityEngine.UI;

public class rMissions : MonoBehaviour {

    public Transform uiContainer;
    public Button blockerButton;
    public Button closeButton;
    public Button actionButton;
    public Button claimButton;
    public Text titleText;
    public Text descriptionText;
    public ProgressBar progressBar;
    public Text progressText;
    public Image rewardIcon;
    public Text rewardText;

    /// <summary>
    /// Hidden from the inspector because it names the shown mission and is not stored in the
    /// prefab.
    /// </summary>
    [HideInInspector]
    public int missionID;

    /// <summary>
    /// Each listener is added once per instance, so every tap reaches cMissions exactly once.
    /// </summary>
    public void Awake()
    {
        this.blockerButton.onClick.AddListener(this.BlockerButtonClicked);
        this.closeButton.onClick.AddListener(this.CloseButtonClicked);
        this.actionButton.onClick.AddListener(this.ActionButtonClicked);
        this.claimButton.onClick.AddListener(this.ClaimButtonClicked);
    }

    /// <summary>
    /// Unlike the other three buttons, the blocker plays no click sound.
    /// </summary>
    void BlockerButtonClicked()
    {
        cMissions.Instance.BlockerButtonClicked();
    }

    void CloseButtonClicked()
    {
        cGameAudio.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        cMissions.Instance.CloseButtonClicked();
    }

    void ActionButtonClicked()
    {
        cGameAudio.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        cMissions.Instance.ActionButtonClicked(this.missionID);
    }

    void ClaimButtonClicked()
    {
        // claimed once: the dialog is closing
        this.claimButton.interactable = false;
        cGameAudio.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        cMissions.Instance.ClaimButtonClicked(this.missionID);
    }
}
