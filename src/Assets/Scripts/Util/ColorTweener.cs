using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// While enabled, the image's colour goes to toColor and back, over and over
/// </summary>
public class ColorTweener : MonoBehaviour {
    public Color toColor = Color.yellow;
    public float duration = 0.6f;

    Image image;
    Color fromColor;
    Tween tween;

	private void OnEnable() {
        image = GetComponent<Image>();
        fromColor = image.color;
        tween = image.DOColor(toColor, duration).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnDisable() {
        if (tween != null)
            tween.Kill();
        image.color = fromColor;
    }
}
