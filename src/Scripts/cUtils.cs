using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Shared helpers: the once-a-second timer, system time, UI number and time formats, common sprites,
/// cost factor lookups, gem prices and small UI helpers.
/// </summary>
public class cUtils : Singleton<cUtils> {

	public delegate void GameTimer();

	/// <summary>
	/// Fired once every second
	/// </summary>
	public static GameTimer OnEverySecond;

	/// <summary>
	/// Seconds of waiting one gem skips
	/// </summary>
	private const double kSecondsPerSuperCash = 60d;

	private static readonly string[] kCurrencySuffixes = { "", "K", "M", "B", "T" };

	private float _secondTimer;

	public void Open() {
		_secondTimer = 0;
	}

	void Update() {
		_secondTimer += Time.deltaTime;
		if (_secondTimer >= 1f) {
			_secondTimer -= 1f;
			if (OnEverySecond != null) OnEverySecond();
		}
	}

	public static void ResetAllEvents() {
		OnEverySecond = null;
	}

	#region Time
	/// <summary>
	/// Current system time in seconds since 1970-01-01 (UTC)
	/// </summary>
	public int GetSystemTimeNow() {
		return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	/// <summary>
	/// Seconds passed since time
	/// </summary>
	public int GetTimeDifference(int time) {
		return GetSystemTimeNow() - time;
	}

	public int GetTimeDifference(int endTime, int startTime) {
		return endTime - startTime;
	}

	/// <summary>
	/// Seconds left until endTime (negative once it has passed)
	/// </summary>
	public int GetRemainingTime(int endTime) {
		return endTime - GetSystemTimeNow();
	}
	#endregion

	#region UI Formats
	public string GetUICurrency(double value) {
		return GetUICurrency(value, false);
	}

	/// <summary>
	/// Short amount text. Below 1000 the number itself with at most two decimals ("12.5"), or without decimals
	/// when wholeNumber ("12"); from 1000 on, at most two decimals and a suffix per thousand:
	/// K, M, B, T, then aa, ab, ... ("1.5K", "2.35M"). Never shows more than the value.
	/// </summary>
	public string GetUICurrency(double value, bool wholeNumber) {
		if (double.IsNaN(value) || double.IsInfinity(value)) {
			return value.ToString(CultureInfo.InvariantCulture);
		}

		string sign = value < 0 ? "-" : string.Empty;
		double amount = Math.Abs(value);

		if (amount < 1000d) {
			if (wholeNumber) {
				return sign + Math.Floor(amount).ToString("0", CultureInfo.InvariantCulture);
			}
			return sign + (Math.Floor(amount * 100d) / 100d).ToString("0.##", CultureInfo.InvariantCulture);
		}

		// from the shortest decimal text that gives the amount back ("8E+23", "1500"), so that the floor to cents
		// works on the digits shown and not on a quotient that drifted just under them
		string[] text = amount.ToString("R", CultureInfo.InvariantCulture).Split('E');
		int point = text[0].IndexOf('.') < 0 ? text[0].Length : text[0].IndexOf('.');
		int exponent = point - 1 + (text.Length > 1 ? int.Parse(text[1], CultureInfo.InvariantCulture) : 0);
		int thousands = exponent / 3;
		int digitsToCents = exponent % 3 + 3;
		string digits = text[0].Replace(".", string.Empty).PadRight(digitsToCents, '0');
		amount = double.Parse(digits.Substring(0, digitsToCents), CultureInfo.InvariantCulture) / 100d;

		return sign + amount.ToString("0.##", CultureInfo.InvariantCulture) + GetCurrencySuffix(thousands);
	}

	private string GetCurrencySuffix(int thousands) {
		if (thousands < kCurrencySuffixes.Length) {
			return kCurrencySuffixes[thousands];
		}

		int index = thousands - kCurrencySuffixes.Length;
		return string.Empty + (char)('a' + index / 26) + (char)('a' + index % 26);
	}

	/// <summary>
	/// Duration text with its two largest units: "1d 4h", "2h 3m", "5m 10s", "45s"
	/// </summary>
	public string GetUITimeFormat(double seconds) {
		int totalSeconds = Math.Max(0, (int)seconds);
		int days = totalSeconds / 86400;
		int hours = (totalSeconds % 86400) / 3600;
		int minutes = (totalSeconds % 3600) / 60;
		int secs = totalSeconds % 60;

		if (days > 0) {
			return days + "d " + hours + "h";
		}
		if (hours > 0) {
			return hours + "h " + minutes + "m";
		}
		if (minutes > 0) {
			return minutes + "m " + secs + "s";
		}
		return secs + "s";
	}

	/// <summary>
	/// Clock-like duration text: "02:59:07" (hours may go past 24)
	/// </summary>
	public string GetShortUITimeFormat(int seconds) {
		int totalSeconds = Math.Max(0, seconds);
		return string.Format("{0:00}:{1:00}:{2:00}", totalSeconds / 3600, (totalSeconds % 3600) / 60, totalSeconds % 60);
	}
	#endregion

	#region Sprites
	/// <summary>
	/// Coin icon of the current continent
	/// </summary>
	public Sprite GetCoinSprite() {
		return GetCoinSprite(Singleton<cPlayer>.Instance.CurrentSelectedContinentID);
	}

	public Sprite GetCoinSprite(ContinentID continentID) {
		return Resources.Load<Sprite>("coin_" + (int)continentID);
	}

	/// <summary>
	/// Crop picture of a region (same "crop_{continent}_{region}" family as the farm patch crops)
	/// </summary>
	public Sprite GetCropSprite(ContinentID continentID, RegionID regionID) {
		return Resources.Load<Sprite>("crop_" + (int)continentID + "_" + (int)regionID);
	}

	/// <summary>
	/// A single crop of a region, as an icon
	/// </summary>
	public Sprite GetCropSingleSprite(ContinentID continentID, RegionID regionID) {
		return Resources.Load<Sprite>("crop_" + (int)continentID + "_" + (int)regionID + "_single");
	}

	/// <summary>
	/// Icon of an upgrade property; spriteName is one of the kUtils sprite names
	/// </summary>
	public Sprite GetSpriteType(ManagerType managerType, string spriteName) {
		return Resources.Load<Sprite>(spriteName);
	}

	public Sprite GetManagerSprite(ManagerRank managerRank) {
		string iconName = "Manager_1";
		if (managerRank == ManagerRank.Senior) {
			iconName = "Manager_2";
		}
		else if (managerRank == ManagerRank.Executive) {
			iconName = "Manager_3";
		}
		return Resources.Load<Sprite>(iconName);
	}

	/// <summary>
	/// Icon of what a manager's boost improves: the upgrade property icon it acts on, the coin for upgrade cost
	/// </summary>
	public Sprite GetManagerBoostType(ManagerType managerType, ManagerBoostType boostType) {
		if (boostType == ManagerBoostType.UpgradeCost) {
			return GetCoinSprite();
		}

		string spriteName = string.Empty;
		switch (managerType) {
		case ManagerType.Farmer:
			if (boostType == ManagerBoostType.MovementSpeed) spriteName = kUtils.kFarmerWalkingSpeedSpriteName;
			else if (boostType == ManagerBoostType.WorkingSpeed) spriteName = kUtils.kFarmerFarmingSpeedSpriteName;
			else spriteName = kUtils.kFarmerCapacitySpriteName;
			break;
		case ManagerType.Tractor:
			if (boostType == ManagerBoostType.MovementSpeed) spriteName = kUtils.kTractorSpeedSpriteName;
			else if (boostType == ManagerBoostType.WorkingSpeed) spriteName = kUtils.kTractorLoadingSpeedSpriteName;
			else spriteName = kUtils.kTractorLoadSpriteName;
			break;
		case ManagerType.MiniVan:
			if (boostType == ManagerBoostType.MovementSpeed) spriteName = kUtils.kFarmerWalkingSpeedSpriteName;
			else if (boostType == ManagerBoostType.WorkingSpeed) spriteName = kUtils.kMinivanLoadingSpeedSpriteName;
			else spriteName = kUtils.kMinivanLoadPerTransportSpriteName;
			break;
		}
		return Resources.Load<Sprite>(spriteName);
	}
	#endregion

	#region Economy
	/// <summary>
	/// Farm cost factors of the [FARM COST] row that covers level
	/// </summary>
	public mCostFactors GetFarmCostFactor(int level) {
		return FindCostFactor(Singleton<cEconomyReader>.Instance.FarmCostFactorList, level);
	}

	/// <summary>
	/// Tractor and mini-van cost factors of the [TRACTOR MINIVAN COST] row that covers level
	/// </summary>
	public mCostFactors GetCostFactor(int level) {
		return FindCostFactor(Singleton<cEconomyReader>.Instance.TractorMinivanCostFactorList, level);
	}

	private mCostFactors FindCostFactor(List<mCostFactors> costFactors, int level) {
		foreach (mCostFactors costFactor in costFactors) {
			if (costFactor.StartLevel <= level && level <= costFactor.EndLevel) {
				return costFactor;
			}
		}
		return null;
	}

	/// <summary>
	/// Gems to skip a wait of remainingSeconds: one gem per started minute
	/// </summary>
	public double GetSuperCashAmount(int remainingSeconds) {
		if (remainingSeconds <= 0) {
			return 0;
		}
		return Math.Ceiling(remainingSeconds / kSecondsPerSuperCash);
	}

	/// <summary>
	/// Gems to unlock a farm instead of earning its price, which takes secondsOfIdleIncome:
	/// that wait priced as a skip (one gem a minute), times multiplier
	/// </summary>
	public double GetSuperCashToUnlockFarm(double secondsOfIdleIncome, float multiplier) {
		return Math.Ceiling(secondsOfIdleIncome / kSecondsPerSuperCash * multiplier);
	}

	public static double Clamp(double value, double min, double max) {
		return Math.Max(min, Math.Min(max, value));
	}
	#endregion

	#region UI Helpers
	/// <summary>
	/// Puts a bobbing "TutorialArrow" on target, yPosition above its anchor
	/// </summary>
	public static GameObject AddTutorialArrow(Transform target, float yPosition) {
		GameObject tutorialArrow = Instantiate(Resources.Load("TutorialArrow", typeof(GameObject)) as GameObject, Vector3.zero, Quaternion.identity, target);

		RectTransform arrowRectTransform = tutorialArrow.GetComponent<RectTransform>();
		arrowRectTransform.localPosition = Vector3.zero;
		arrowRectTransform.anchoredPosition = Vector2.up * yPosition;

		Singleton<cAnimation>.Instance.PlayTutorialArrowAnimation(arrowRectTransform);
		return tutorialArrow;
	}

	/// <summary>
	/// Makes a view fill its parent again (zero offsets), e.g. after it was created or shaken
	/// </summary>
	public static void ResetRectTranformOffset(GameObject viewObject) {
		RectTransform rectTransform = viewObject.GetComponent<RectTransform>();
		rectTransform.offsetMin = Vector2.zero;
		rectTransform.offsetMax = Vector2.zero;
	}

	public static void ResetRectTranformOffset(Transform viewTransform) {
		ResetRectTranformOffset(viewTransform.gameObject);
	}

	/// <summary>
	/// Colour from a hex text "RRGGBBAA"
	/// </summary>
	public static Color ConvertToRGBColor(string hexColor) {
		byte r = byte.Parse(hexColor.Substring(0, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
		byte g = byte.Parse(hexColor.Substring(2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
		byte b = byte.Parse(hexColor.Substring(4, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
		byte a = byte.Parse(hexColor.Substring(6, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
		return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
	}

	/// <summary>
	/// A screen taller than 2:1 (iPhone X and the like) has a notch the UI must keep clear of
	/// </summary>
	public bool IsNotchDevice() {
		if (Screen.width <= 0 || Screen.height <= 0) {
			return false;
		}
		float aspectRatio = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
		return aspectRatio > 2f;
	}

	/// <summary>
	/// Opens a support mail (kUtils.kSupportMailTo) filled with the app and device details
	/// </summary>
	public void OpenFeedbackEmail() {
		string url = kUtils.kSupportMailTo
			.Replace("_AppName_", Uri.EscapeDataString(Application.productName))
			.Replace("_Version_", Uri.EscapeDataString(Application.version))
			.Replace("_OS_", Uri.EscapeDataString(SystemInfo.operatingSystem))
			.Replace("_Platform_", Uri.EscapeDataString(Application.platform.ToString()))
			.Replace("_DID_", Uri.EscapeDataString(SystemInfo.deviceUniqueIdentifier))
			.Replace("_PlayfabID_", Uri.EscapeDataString(Singleton<cPlayfabServer>.Instance.PlayfabID));
		Application.OpenURL(url);
	}
	#endregion
}
