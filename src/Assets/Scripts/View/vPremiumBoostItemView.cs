/*
 * Shows a short popup confirming a premium boost. Show makes an instance, and Open builds the view
 * through cViewStack. It then starts a coroutine that closes the popup after 2 seconds, wires the
 * blocker to Close, plays the scale-in animation and the success sound, and fills in the icon,
 * duration and title. Close shrinks the container to zero over 0.3 s and destroys the object when
 * that tween ends.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class vPremiumBoostItemView
{
    rPremiumBoostItemView viewRefs = null;

    public static void Show(IPremiumBoost boost, Sprite sprite = null)
    {
        vPremiumBoostItemView view = new vPremiumBoostItemView();
        view.Open(boost, sprite);
    }

    public void Open(IPremiumBoost boost, Sprite sprite)
    {
        GameObject view = cViewStack.Instance.CreateView("PremiumBoostItemView", GameState.GamePlay, Close, ViewScreenType.Dialog);
        this.viewRefs = view.GetComponent<rPremiumBoostItemView>();
        SetUpDialog();
        PopulateData(boost, sprite);
    }

    public void Close()
    {
        viewRefs.uiContainer.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() => {
            if (viewRefs != null)
            {
                GameObject.Destroy(viewRefs.gameObject);
            }
        });
    }

    void SetUpDialog()
    {
        // The coroutine runs on the view's MonoBehaviour, so it stops if that object is destroyed
        // first.
        viewRefs.StartCoroutine(CloseAfterInterval(2f));
        SetBlockerListener();
        PlayAnimation();
        cGameAudio.Instance.PlaySFX(kAudio.SFX.BoostSuccess);
    }

    IEnumerator CloseAfterInterval(float interval)
    {
        yield return new WaitForSeconds(interval);

        if(viewRefs != null)
            Close();
    }

    void PlayAnimation()
    {
        viewRefs.uiContainer.localScale = Vector3.zero;
        viewRefs.glow.localScale = Vector3.zero;
        viewRefs.bigGlow.localScale = Vector3.zero;
        // The container and the big glow grow together over 0.25 s, the big glow to 1.3×. The
        // small glow then scales to 2× in 0.1 s.
        DOTween.Sequence()
            .Append(viewRefs.uiContainer.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack))
            .Join(viewRefs.bigGlow.DOScale(Vector3.one * 1.3f, 0.25f).SetEase(Ease.OutBack))
            .Append(viewRefs.glow.DOScale(Vector3.one * 2f, 0.1f));
    }

    void SetBlockerListener()
    {
        viewRefs.blockerButton.onClick.AddListener(BlockerButtonClicked);
    }

    void PopulateData(IPremiumBoost boost, Sprite sprite = null)
    {
        // A passed sprite takes priority; otherwise the icon comes from the multiplier icon lookup
        // by boost ID.
        if(sprite != null)
        {
            viewRefs.boostIcon.sprite = sprite;
        }
        else
        {
            viewRefs.boostIcon.sprite = cPremiumBoosts.Instance.GetMultiplierBoostIconByID(boost.ID);
        }
        viewRefs.boostIcon.SetNativeSize();

        TimeSpan time = TimeSpan.FromSeconds(boost.Time);
        // Picks one unit. For example, 90000 s has Days 1 and shows "1 Days", and 7200 s shows "2
        // hours". 5400 s has Hours 1, which fails > 1, so it shows "90 minutes".
        if(time.Days >= 1)
        {
            viewRefs.timeText.text = string.Format("{0} Days", time.Days);
        }
        else if(time.Hours > 1)
        {
            viewRefs.timeText.text = string.Format("{0} hours", time.Hours);
        }
        else
        {
            viewRefs.timeText.text = string.Format("{0} minutes", (int)time.TotalMinutes);
        }

        viewRefs.titleText.text = string.Format("{0}x Income Boost", boost.Multiplier);
    }

    private void BlockerButtonClicked()
    {
        Close();
    }
}
