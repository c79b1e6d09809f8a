/// <summary>
/// How a view created by cViewStack covers the screen
/// </summary>
public enum ViewScreenType
{
    FullScreenMenu,
    Dialog
}
