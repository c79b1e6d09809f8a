/// <summary>
/// Two fixed float distances, one for the first farm and one for the others.
/// </summary>
public class kTractor
{
    public const float FIRST_FARM_DISTANCE = 0.9989236667f;
    public const float FARM_DISTANCE = 0.9940830536f;
}
