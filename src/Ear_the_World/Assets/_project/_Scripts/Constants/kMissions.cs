public class kMissions
{
}
