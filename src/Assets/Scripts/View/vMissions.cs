/*
 * Shows one mission in a dialog and fills it from the mission's economy data and the player's
 * state. Open creates the view through cViewStack and keeps both the object and its rMissions
 * component. PopulateMission and PopulateReward write into that component, so they rely on Open
 * having run first. Close plays a short punch and destroys the object only when the punch ends,
 * through DestoryUIObjects.
 */
using UnityEngine;

/// <summary>
/// The mission dialog: what the mission asks, how far the player is, its reward, and Claim once it is done
/// </summary>
public class vMissions
{
    GameObject missionsObject = null;
    rMissions missionsReference = null;

    public void Open(mMission mission)
    {
        if (mission == null)
        {
            return;
        }

        cGameAudio.Instance.PlaySFX(kAudio.SFX.MenuOpen);

        this.missionsObject = cViewStack.Instance.CreateView("Missions", GameState.GamePlay, cMissions.Instance.Close, ViewScreenType.Dialog, Layer.Medium, false);
        cUtils.ResetRectTranformOffset(this.missionsObject);
        this.missionsReference = this.missionsObject.GetComponent<rMissions>();

        cAnimation.Instance.PlayPunchAnimation(this.missionsReference.uiContainer, 0.15f);
        this.PopulateMission(mission);
    }

    public void Close()
    {
        if (this.missionsReference == null)
        {
            return;
        }

        cGameAudio.Instance.PlaySFX(kAudio.SFX.MenuClose);

        // The reference is cleared at once, so a second Close during the punch stops at the null
        // check, while the object lives on until the punch completes.
        cAnimation.Instance.PlayPunchAnimation(this.missionsReference.uiContainer, 0.10f, this.DestoryUIObjects);
        this.missionsReference = null;
    }

    public void DestoryUIObjects()
    {
        Object.Destroy(this.missionsObject);
    }

    private void PopulateMission(mMission mission)
    {
        this.missionsReference.missionID = mission.ID;
        // IDs count from 0, so mission 0 is titled "Mission 1".
        this.missionsReference.titleText.text = "Mission " + (mission.ID + 1);
        this.missionsReference.descriptionText.text = cMissions.Instance.GetMissionDesription(mission);

        // Progress passes 1 beyond the target, so it is clamped to keep the bar and text at 100%.
        // For example, 37 of 50 gives 0.74, shown as "74%"; the int cast truncates, so 0.999 shows
        // "99%".
        float progress = Mathf.Clamp01(mission.Progress);
        this.missionsReference.progressBar.MaxValue = 1f;
        this.missionsReference.progressBar.Value = progress;
        this.missionsReference.progressText.text = (int)(progress * 100) + "%";

        this.PopulateReward(mission.Data.Reward);

        bool completed = mission.State.Completed;
        // Claim appears only for a completed, unclaimed mission, and the action button only while
        // it is incomplete, so a claimed mission shows neither.
        this.missionsReference.claimButton.gameObject.SetActive(completed && !mission.State.Claimed);
        this.missionsReference.actionButton.gameObject.SetActive(!completed);
    }

    private void PopulateReward(ICurrencyReward reward)
    {
        // Any reward that is not one of the three named types shows its Quantity with the coin
        // icon.
        if (reward is SuperCashReward)
        {
            this.missionsReference.rewardText.text = cUtils.Instance.GetUICurrency(reward.Quantity, true);
            this.missionsReference.rewardIcon.sprite = Resources.Load<Sprite>("Gem");
        }
        else if (reward is MultiplierReward)
        {
            this.missionsReference.rewardText.text = "x" + (int)reward.Quantity;
            this.missionsReference.rewardIcon.sprite = cPremiumBoosts.Instance.GetMultiplierBoostIconByMultiplier((int)reward.Quantity);
        }
        else if (reward is TimeBasedCash)
        {
            this.missionsReference.rewardText.text = cUtils.Instance.GetUICurrency(((TimeBasedCash)reward).FinalCashReward, true);
            this.missionsReference.rewardIcon.sprite = cUtils.Instance.GetCoinSprite();
        }
        else
        {
            this.missionsReference.rewardText.text = cUtils.Instance.GetUICurrency(reward.Quantity, true);
            this.missionsReference.rewardIcon.sprite = cUtils.Instance.GetCoinSprite();
        }
    }
}
