using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A scroll view whose content can also be zoomed with two fingers (pinch)
/// </summary>
public class PinchableScrollRect : ScrollRect
{
    [Serializable]
    public class ZoomEvent : UnityEvent<float> { }

    public float minZoom = 0.5f;
    public float maxZoom = 1.5f;

    /// <summary>
    /// Raised with the new zoom whenever it changes
    /// </summary>
    public ZoomEvent OnZoom = new ZoomEvent();

    private float _currentZoom = 1f;
    private float _lastPinchDistance;

    public float CurrentZoom
    {
        get { return _currentZoom; }
    }

    void Update()
    {
        if (Input.touchCount == 2)
        {
            Touch firstTouch = Input.GetTouch(0);
            Touch secondTouch = Input.GetTouch(1);
            float pinchDistance = Vector2.Distance(firstTouch.position, secondTouch.position);

            if (_lastPinchDistance > 0)
            {
                SetZoom(_currentZoom * pinchDistance / _lastPinchDistance);
            }
            _lastPinchDistance = pinchDistance;
        }
        else
        {
            _lastPinchDistance = 0;
        }
    }

    private void SetZoom(float zoom)
    {
        zoom = Mathf.Clamp(zoom, minZoom, maxZoom);
        if (zoom == _currentZoom)
        {
            return;
        }

        _currentZoom = zoom;
        content.localScale = Vector3.one * _currentZoom;
        OnZoom.Invoke(_currentZoom);
    }

    /// <summary>
    /// Scrolls to the normalized position (x, y) over duration seconds
    /// </summary>
    public void FocusOnPosition(float x, float y, float duration)
    {
        this.DONormalizedPos(new Vector2(x, y), duration);
    }
}
