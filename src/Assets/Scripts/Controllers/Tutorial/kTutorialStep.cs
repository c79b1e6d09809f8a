/// <summary>
/// Tutorial steps shown through cHUD.ShowTutorialStep((int)step); the number also names the sprite "tutorial_text_N".
/// Steps 1, 3 and 4 are passed as plain numbers by their callers.
/// </summary>
public enum kTutorialStep
{
	UnlockFarm = 2,
	MiniVanUnlockedDialog = 5,
	UpgradeFarm = 6,
	PurchaseApprovalMessage = 7,
	RegionUnlocked = 8
}
