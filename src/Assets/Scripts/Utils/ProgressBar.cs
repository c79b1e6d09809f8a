using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar showing Value out of MaxValue as the fill of an image
/// </summary>
public class ProgressBar : MonoBehaviour
{
    public Image fillImage;

    private float _value;
    private float _maxValue = 1f;

    public float Value
    {
        get { return _value; }
        set
        {
            _value = value;
            UpdateFill();
        }
    }

    public float MaxValue
    {
        get { return _maxValue; }
        set
        {
            _maxValue = value;
            UpdateFill();
        }
    }

    private void UpdateFill()
    {
        fillImage.fillAmount = _maxValue > 0 ? Mathf.Clamp01(_value / _maxValue) : 0f;
    }
}
