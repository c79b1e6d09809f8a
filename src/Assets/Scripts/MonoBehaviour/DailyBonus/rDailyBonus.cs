/*
 * Holds the references of the daily bonus screen, whose reward cells and current reward card
 * vDailyBonus fills, and forwards blocker and claim clicks to cDailyBonus.
 */
using UnityEngine;
using UnityEngine.UI;

public class rDailyBonus : MonoBehaviour
{
    public Transform uiContainer;
    public Button blocker;
    public Button claimButton;
    public Text claimButtonText;
    public rDailyBonusCard[] rewardCells;
    public rCurrentDailyBonusCard currentRward;

    private void Awake()
    {
        // Tapping the blocker outside the panel closes the screen without claiming.
        blocker.onClick.AddListener(BlockerButtonClicked);
        claimButton.onClick.AddListener(ClaimButtonClicked);
    }

    private void BlockerButtonClicked()
    {
        Singleton<cDailyBonus>.Instance.Close();
    }

    private void ClaimButtonClicked()
    {
        Singleton<cDailyBonus>.Instance.ClaimDailyBonusReward();
    }
}
