using DG.Tweening;
using UnityEngine;

/// <summary>
/// While enabled, the object turns round, one turn every duration seconds
/// </summary>
public class RotationTweener : MonoBehaviour {
    public float duration = 4.0f;

    Quaternion fromRotation;
    Tween tween;

	private void OnEnable() {
        fromRotation = transform.localRotation;
        tween = transform.DOLocalRotate(transform.localEulerAngles + new Vector3(0, 0, -360), duration, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
    }

    private void OnDisable() {
        if (tween != null)
            tween.Kill();
        transform.localRotation = fromRotation;
    }
}
