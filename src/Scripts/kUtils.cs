/*
 * Holds shared constants: sprite-name keys for the upgrade panel's stat icons, a coin threshold,
 * time-unit conversion factors and a URL-encoded support mail link. Every member is static or
 * const, so the class is used without an instance.
 */
using System;
using UnityEngine;

public class kUtils {
	/// <summary>
	/// Each sprite-name key is passed with a ManagerType to cUtils.GetSpriteType, so one key can
	/// resolve to different sprites per manager type.
	/// </summary>
	public const string kTractorLoadSpriteName = "tractorLoad";
    public const string kTractorLoadingSpeedSpriteName = "tractorLoadingSpeed";
	public const string kTractorTotalTransportationSpriteName = "tractorTotalTransportation";
	public const string kTractorSpeedSpriteName = "tractorSpeed";
	public const string kMinivanLoadingSpeedSpriteName = "minivanLoadingSpeed";
 	public const string kMinivanLoadPerTransportSpriteName = "minivanLoadPerTransport";
	public const string kMinivanTotalTransportationSpriteName = "minivanTotalTransportation";
    public const string kMinivanTransporterCount = "minivanTransporterCount";
    public const string kFarmerCountSpriteName = "farmerCount";
	public const string kFarmerFarmingSpeedSpriteName = "farmerFarmingSpeed";
	public const string kFarmerTotalExtractionSpriteName = "farmerTotalExtraction";
	public const string kFarmerWalkingSpeedSpriteName = "farmerWalkingSpeed";
	public const string kFarmerCapacitySpriteName = "farmerCapacity";

	/// <summary>
	/// Computed as a double because the coin amounts it is compared with are doubles.
	/// </summary>
	public static readonly double kMinHudCoinLimit = Math.Pow(10, 6);
	public static readonly float kSecondsToMinutesConvertor = 1f / 60f;
	/// <summary>
	/// Built from the minutes factor: 1/60 divided by 60 gives 1/3600, so multiplying seconds by it
	/// gives hours.
	/// </summary>
	public static readonly float kSecondsToHoursConvertor = kSecondsToMinutesConvertor / 60f;

	/// <summary>
	/// Percent-encoded mailto link whose subject and body hold underscore-wrapped tokens such as
	/// _Version_ and _OS_.
	/// </summary>
	public const string kSupportMailTo = "mailto:support%40studio.example?subject=_AppName_%20Support&body=%0D%0A%0D%0A%0D%0A%0D%0A**********%0D%0A_Version_%20%7C%20_OS_%20%7C%20_Platform_%20%7C%20_DID_%20%7C%20_PlayfabID_";
}
