/*
 * Holds game-wide constants read by the controllers: level caps and milestone rewards for
 * tractors, mini vans and farms, prestige limits, the farm count, the offline-time cap, the
 * gameplay scene name, scroll offsets, tween timing and shared UI colours.
 */
using UnityEngine;

public class kGame
{
	public const int kMaxTractorLevel=2000;
    public const int kTractorNextBoostLevelReward=15;

    public const int kMaxMiniVanLevel=2000;
	public const int kMiniVanNextBoostLevelReward=15;
	
	/// <summary>
	/// cFarm clamps level numbers to this and then indexes the level table at up to this minus one,
	/// so the table needs at least this many rows.
	/// </summary>
	public const int kMaxFarmLevel=800;
	/// <summary>
	/// Super cash paid by cFarm.UpdateSuperCashOnUpgrade for each boost milestone crossed.
	/// </summary>
	public const int kfarmNextBoostLevelReward=2;

    public const int kPrestigeSuperCashReward = 200;
    public const int kMaxPrestigeCount = 3;

	/// <summary>
	/// Upper clamp for 1-based farm numbers in cFarm.
	/// </summary>
	public const int kMaxFarmCount=30;

    /// <summary>
    /// 259200 seconds is 72 hours; cGame.GetOfflineTime never returns more.
    /// </summary>
    public const int kMaxOfflineTime = 259200;  // time in seconds

    public const string kSceneName = "GamePlayScene";

	public const float kGameplayRegionScrollOffset = 0.028571429f;
	public const float kGameplayBridgeScrollOffset = 0.16666667f;
	public const float kMinGameplayScrollableValue = 0.114285715f;
	public const float kMinGameplayButtonValue = 0.01f;

	public const float kMinTweenTime = 0.033333335f;

	/// <summary>
	/// static readonly rather than const, so callers read the value at run time instead of having
	/// it inlined.
	/// </summary>
	public static readonly bool kLiveBuild = true;

	// Game color constants ...

	public static readonly Color kBGYellowColor = cUtils.ConvertToRGBColor("E8C42CFF");
	/// <summary>
	/// Unity Color channels run from 0 to 1, so 8-bit values are divided by 255; other colours come
	/// from hex strings via cUtils.ConvertToRGBColor.
	/// </summary>
	public static readonly Color kBGBlueColor = new Color(96.0f/255.0f, 200.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f);
	public static readonly Color kBGGreenColor = cUtils.ConvertToRGBColor("87CC84FF");
	/// <summary>
	/// 153/255 is an alpha of 0.6, giving a translucent background.
	/// </summary>
	public static readonly Color kBGGreyColor = new Color(0.1f, 0.1f, 0.1f, 153.0f/255.0f);
	public static readonly Color kBGBlackColor = new Color(0.0f, 0.0f, 0.0f, 153.0f/255.0f);

	public static readonly Color kGreenBtnColor = new Color(63.0f/255.0f, 134.0f/255.0f, 53.0f/255.0f, 255.0f/255.0f);
	public static readonly Color kRedBtnColor = new Color(234.0f/255.0f, 82.0f/255.0f, 70.0f/255.0f, 255.0f/255.0f);

	public static readonly Color kTextGoldColor = new Color(255.0f/255.0f, 191.0f/255.0f, 11.0f/255.0f, 255.0f/255.0f);
	public static readonly Color kTextBrownColor = new Color(165.0f/255.0f, 133.0f/255.0f, 86.0f/255.0f, 255.0f/255.0f);
	public static readonly Color kTextCyanColor = new Color(195.0f/255.0f, 235.0f/255.0f, 235.0f/255.0f, 255.0f/255.0f);
	public static readonly Color kTextRedColor = cUtils.ConvertToRGBColor("AB0D1AFF");
	public static readonly Color kTextGreenColor = new Color(63.0f/255.0f, 134.0f/255.0f, 53.0f/255.0f, 255.0f/255.0f);
	public static readonly Color kTextGreyColor = new Color(91.0f/255.0f, 91.0f/255.0f, 91.0f/255.0f, 255.0f/255.0f);

	public static readonly Color kTextMultiplierTextGreyColor = new Color(117.0f/255.0f, 110.0f/255.0f, 98.0f/255.0f, 255.0f/255.0f);
	public static readonly Color kTextMultiplierTextWhiteColor = new Color(255.0f/255.0f, 248.0f/255.0f, 231.0f/255.0f, 255.0f/255.0f);

	/// <summary>
	/// Not readonly, so it can be reassigned; built from Application.identifier during static
	/// initialisation.
	/// </summary>
	public static string kRateUsURL = "https://play.google.com/store/apps/details?id=" + Application.identifier;

	public static readonly Color kExectiveManagerGlowColor = cUtils.ConvertToRGBColor("3DFFF9FF");
	public static readonly Color kSeniorManagerGlowColor = cUtils.ConvertToRGBColor("FFF48FFF");
	public static readonly Color kJuniorManagerGlowColor = cUtils.ConvertToRGBColor("FFFB93FF");
}
