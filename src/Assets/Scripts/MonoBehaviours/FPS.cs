using UnityEngine;

/// <summary>
/// Frames-per-second counter (test builds): the frames of the last second
/// </summary>
public class FPS : MonoBehaviour
{
    public float fps;

    private int _frames;
    private float _time;

    void Update()
    {
        _frames++;
        _time += Time.deltaTime;

        if (_time >= 1f)
        {
            fps = _frames / _time;
            _frames = 0;
            _time = 0;
        }
    }
}
