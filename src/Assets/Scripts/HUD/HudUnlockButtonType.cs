/// <summary>
/// HUD buttons unlocked one after another. The number is part of the saved key PLAYER_KEY_HUD_UNLOCKS;
/// AdsBoost, Market and Map are unlocked with the 2nd, 3rd and 4th farm patch (cHUD.HandleHudUnlocks).
/// </summary>
public enum HudUnlockButtonType
{
	FarmOverview = 0,
	Inventory = 1,
	AdsBoost = 2,
	Market = 3,
	Map = 4
}
