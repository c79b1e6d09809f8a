/// <summary>
/// Layer a view created by cViewStack is put on, from the lowest to the topmost
/// </summary>
public enum Layer
{
    Lower,
    Medium,
    Top
}
