/// <summary>
/// Upgrade step chosen in the upgrade dialog. X1, X10 and X50 are the number of levels bought;
/// MAX buys as many levels as the coins allow.
/// </summary>
public enum SelectedUpgrade
{
    X1 = 1,
    X10 = 10,
    X50 = 50,
    MAX
}
