using DG.Tweening;
using UnityEngine;

/// <summary>
/// While enabled, the object grows by scaleFactor and shrinks back, over and over
/// </summary>
public class ScaleTweener : MonoBehaviour {
    public float scaleFactor = 1.1f;
    public float duration = 0.6f;

    Vector3 fromScale;
    Tween tween;

	private void OnEnable() {
        fromScale = transform.localScale;
        tween = transform.DOScale(fromScale * scaleFactor, duration).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnDisable() {
        if (tween != null)
            tween.Kill();
        transform.localScale = fromScale;
    }
}
