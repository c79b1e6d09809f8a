using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's common DOTween animations
/// </summary>
public class cAnimation : Singleton<cAnimation>
{
    private const float kPunchStrength = 0.1f;

    #region Slide
    public void PlayAnimation(AnimationType animationType, Transform target, float time, float from, float to)
    {
        PlayAnimation(animationType, target, time, from, to, null);
    }

    /// <summary>
    /// Moves target from "from" to "to" along the axis the type names: x for LeftToRight/RightToLeft, y for TopToBottom/BottomToTop
    /// </summary>
    public void PlayAnimation(AnimationType animationType, Transform target, float time, float from, float to, Action onComplete)
    {
        Vector3 position = target.localPosition;
        Tweener tween;

        if (animationType == AnimationType.TopToBottom || animationType == AnimationType.BottomToTop)
        {
            position.y = from;
            target.localPosition = position;
            tween = target.DOLocalMoveY(to, time);
        }
        else
        {
            position.x = from;
            target.localPosition = position;
            tween = target.DOLocalMoveX(to, time);
        }

        tween.SetEase(Ease.Linear);
        WhenDone(tween, onComplete);
    }
    #endregion

    #region Punch
    public void PlayPunchAnimation(Transform target, float time)
    {
        PlayPunchAnimation(target, time, kPunchStrength, null);
    }

    public void PlayPunchAnimation(Transform target, float time, float strength)
    {
        PlayPunchAnimation(target, time, strength, null);
    }

    public void PlayPunchAnimation(Transform target, float time, Action onComplete)
    {
        PlayPunchAnimation(target, time, kPunchStrength, onComplete);
    }

    /// <summary>
    /// A single pop of the scale (strength = how much bigger), back to the scale it had
    /// </summary>
    private void PlayPunchAnimation(Transform target, float time, float strength, Action onComplete)
    {
        Tweener tween = target.DOPunchScale(Vector3.one * strength, time, 1, 0.5f);
        WhenDone(tween, onComplete);
    }
    #endregion

    #region Loops
    /// <summary>
    /// Tutorial arrow bobbing up and down for as long as it lives
    /// </summary>
    public void PlayTutorialArrowAnimation(RectTransform arrow)
    {
        arrow.DOAnchorPosY(arrow.anchoredPosition.y + 20f, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// Floats target up and down between the local heights fromY and toY, time seconds each way
    /// </summary>
    public void PlayHoverAnimation(Transform target, int time, int fromY, int toY)
    {
        target.DOKill();
        Vector3 position = target.localPosition;
        position.y = fromY;
        target.localPosition = position;
        target.DOLocalMoveY(toY, time).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// Scales target up to scale and back, loops times (-1: for as long as it lives)
    /// </summary>
    public void PlayScaleBobAnimation(Transform target, float time, Vector3 scale, int loops)
    {
        target.DOKill();
        target.DOScale(scale, time).SetEase(Ease.Linear).SetLoops(loops, LoopType.Yoyo);
    }

    /// <summary>
    /// Turns target to the local rotation euler over time
    /// </summary>
    public void PlayRotateAnimation(Transform target, float time, Vector3 euler, Action onComplete)
    {
        Tweener tween = target.DOLocalRotate(euler, time).SetEase(Ease.Linear);
        WhenDone(tween, onComplete);
    }
    #endregion

    #region Effects
    public void PlayShakeAnimation(RectTransform target, int intensity, float time, float delay, Action onComplete)
    {
        Tweener tween = target.DOShakeAnchorPos(time, intensity).SetDelay(delay);
        WhenDone(tween, onComplete);
    }

    /// <summary>
    /// A floating message: pops in, rises and is done (onComplete hides it)
    /// </summary>
    public void PlayFloaterAnimation(RectTransform floater, Action onComplete)
    {
        floater.DOKill();
        floater.anchoredPosition = Vector2.zero;
        floater.localScale = Vector3.zero;

        floater.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
        WhenDone(floater.DOAnchorPosY(100f, 1.2f).SetDelay(0.2f).SetEase(Ease.Linear), onComplete);
    }

    /// <summary>
    /// Pops target in from nothing to scale
    /// </summary>
    public void PlayFloaterAnimation(Transform target, Vector3 scale)
    {
        target.DOKill();
        target.localScale = Vector3.zero;
        target.DOScale(scale, 0.3f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Counts the amount shown in text from "from" to "to"
    /// </summary>
    public void PlayNumberTextAnimation(Text text, double from, double to)
    {
        text.DOKill();
        float progress = 0f;

        DOTween.To(() => progress, value =>
            {
                progress = value;
                text.text = Singleton<cUtils>.Instance.GetUICurrency(from + (to - from) * progress);
            }, 1f, 0.5f)
            .SetEase(Ease.OutQuad)
            .SetTarget(text)
            .OnComplete(() => text.text = Singleton<cUtils>.Instance.GetUICurrency(to));
    }
    #endregion

    private static void WhenDone(Tween tween, Action onComplete)
    {
        if (onComplete != null)
        {
            tween.OnComplete(() => onComplete());
        }
    }
}
