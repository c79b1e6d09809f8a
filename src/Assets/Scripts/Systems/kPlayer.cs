/// <summary>
/// Declares an empty class with no fields, constructors or methods.
/// </summary>
public class kPlayer
{
}
