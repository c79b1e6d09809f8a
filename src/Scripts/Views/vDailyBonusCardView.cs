/*
 * Shows a short-lived dialog announcing a claimed daily bonus. Open builds the view through the
 * view stack and caches its reference component; that component must be set before SetUpDialog and
 * PopulateData run. Setup then starts an auto-close timer, hooks the background blocker, plays a
 * pop-in animation and a sound, and the icon and amount are filled in. Close shrinks the container
 * and destroys the view once the shrink ends, whether triggered by the timer, a blocker tap or the
 * view stack callback.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class vDailyBonusCardView
{
    public static void Show(Sprite icon, mDailyBonus bonus)
    {
        vDailyBonusCardView viewController = new vDailyBonusCardView();
        viewController.Open(icon, bonus);
    }

    private rDailyBonusCardView viewRefs;

    public void Open(Sprite icon, mDailyBonus bonus)
    {
        GameObject cardViewObject = Singleton<cViewStack>.Instance.CreateView("DailyBonusCardView", GameState.GamePlay, Close, ViewScreenType.Dialog, Layer.Medium, false);
        viewRefs = cardViewObject.GetComponent<rDailyBonusCardView>();
        SetUpDialog();
        PopulateData(icon, bonus);
     }

    public void Close()
    {
        viewRefs.uiContainer.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() => { if (viewRefs != null) { Object.Destroy(viewRefs.gameObject); } });
    }

    void SetUpDialog()
    {
        // The coroutine runs on the view's own MonoBehaviour, so it stops if that object is
        // destroyed before the two seconds pass.
        viewRefs.StartCoroutine(CloseAfterInterval(2.0f));
        SetBlockerListener();
        PlayAnimation();
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.BoostSuccess);
    }

    IEnumerator CloseAfterInterval(float interval)
    {
        yield return new WaitForSeconds(interval);

        // Unity's overloaded null check makes this false once the view object has been destroyed.
        if (viewRefs != null)
        {
            Close();
        }
    }

    void PlayAnimation()
    {
        viewRefs.uiContainer.localScale = Vector3.zero;
        viewRefs.glow.localScale = Vector3.zero;
        viewRefs.bigGlow.localScale = Vector3.zero;

        Sequence uiSeq = DOTween.Sequence();
        // The container and big glow scale up together over 0.25 seconds, then the small glow
        // reaches double size in 0.1 more, about 0.35 seconds in all.
        uiSeq.Append(viewRefs.uiContainer.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack));
        uiSeq.Join(viewRefs.bigGlow.DOScale(Vector3.one * 1.3f, 0.25f).SetEase(Ease.OutBack));
        uiSeq.Append(viewRefs.glow.DOScale(Vector3.one * 2.0f, 0.1f));
    }

    void SetBlockerListener()
    {
        viewRefs.blockerButton.onClick.AddListener(BlockerButtonClicked);
    }

    void PopulateData(Sprite icon, mDailyBonus bonus)
    {
        viewRefs.boostIcon.sprite = icon;
        viewRefs.titleText.text = "Daily Bonus Claimed!";

        // Multiplier bonuses hide the amount text; every other type shows the raw amount.
        if (bonus.Type != DailyBonusRewardType.Multiplier)
        {
            viewRefs.timeText.text = bonus.Amount.ToString();
        }
        else
        {
            viewRefs.timeText.gameObject.SetActive(false);
        }
    }

    void BlockerButtonClicked()
    {
        Close();
    }
}
