/// <summary>
/// Newspaper item of the economy file ([NEWSPAPER ITEMS])
/// </summary>
public class mNewsPaper
{
	public string HeaderName { get; set; }

	public string BodyText { get; set; }

	public string ButtonTxt { get; set; }
}
