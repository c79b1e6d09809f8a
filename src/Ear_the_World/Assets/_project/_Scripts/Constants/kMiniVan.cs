public class kMiniVan
{
}
