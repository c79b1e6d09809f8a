/// <summary>
/// Direction of a slide played by cAnimation.PlayAnimation
/// </summary>
public enum AnimationType
{
    LeftToRight,
    RightToLeft,
    TopToBottom,
    BottomToTop
}
