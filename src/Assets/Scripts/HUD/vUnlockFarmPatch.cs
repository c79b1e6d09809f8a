/*
 * Creates and manages the unlock panel for the next locked farm patch, keeping its coin price and
 * optional super-cash price current. Open builds the panel from the UnlockFarmPatch resource under
 * the gameplay farm-patch parent and subscribes to idle-coin changes, each of which recomputes the
 * super-cash offer. ResetForNextPatch reuses the same panel for a new cost, and Close unsubscribes
 * and destroys it. Open must come first, since the panel references are set only there.
 */
using UnityEngine;

public class vUnlockFarmPatch {
	GameObject unlockFarmPatchGameObject;
	rUnlockFarmPatch unlockFarmPatchReferences;

    double unlockCost;
    
    public vUnlockFarmPatch()
    {
		
	}

	public void Open (double unlockCost) {
        this.unlockCost = unlockCost;
        unlockFarmPatchGameObject = Object.Instantiate(Resources.Load ("UnlockFarmPatch", typeof(GameObject))) as GameObject;
		unlockFarmPatchGameObject.transform.SetParent (Singleton <cGameplay>.Instance.GetFarmPatchParent(), false);
		unlockFarmPatchReferences = unlockFarmPatchGameObject.GetComponent <rUnlockFarmPatch>();
        unlockFarmPatchReferences.SetUnlockCoinsCost(unlockCost);

        OnPlayerIdleCoinsUpdate();

        cPlayer.OnPlayerIdleCoinsChange += OnPlayerIdleCoinsUpdate;
	}

	~vUnlockFarmPatch(){
		cPlayer.OnPlayerIdleCoinsChange-= OnPlayerIdleCoinsUpdate;
	}

    void OnPlayerIdleCoinsUpdate()
    {
        UpdateSupercash(unlockCost);
    }

    public void Close () {
		cPlayer.OnPlayerIdleCoinsChange -= OnPlayerIdleCoinsUpdate;
		GameObject.Destroy (unlockFarmPatchGameObject);
	}

	public void ResetForNextPatch(double newUnlockCost){
        unlockCost = newUnlockCost;
        unlockFarmPatchReferences.SetUnlockCoinsCost(unlockCost);

		// Moves the panel after the other children of the farm-patch parent.
		unlockFarmPatchGameObject.GetComponent<RectTransform> ().SetAsLastSibling ();

        UpdateSupercash(unlockCost);
    }

    void UpdateSupercash(double unlockCost)
    {
        double supercash = Singleton<cGameplay>.Instance.GetSuperCashToUnlockFarm(unlockCost);
        bool showSupercash = !Singleton<cGameplay>.Instance.ExceedsLimitsToUnlockFarm(supercash);

        // The super-cash price is shown only when it is within the limits, the coin unlock button
        // is active and Market is unlocked. Calling SetUnlockButtonActive(true) does not recompute
        // it.
        if (!unlockFarmPatchReferences.unlockFarmPatchButton.gameObject.activeInHierarchy)
            showSupercash = false;

        showSupercash &= Singleton<cMasterPrefs>.Instance.IsHudViewunLocked(HudUnlockButtonType.Market);
        unlockFarmPatchReferences.SetUnlockSuperCashCost(supercash, showSupercash);
    }

    public void SetUnlockButtonActive(bool isActive) {
        unlockFarmPatchReferences.unlockFarmPatchButton.gameObject.SetActive(isActive);

		if (!isActive)
			unlockFarmPatchReferences.unlockFarmPatchSuperCashButton.gameObject.SetActive (false);
    }

    public void AddTutorialArrow() {
        unlockFarmPatchReferences.AddTutorialArrow();
    }

	public void RemoveTutorialArrow() {
        unlockFarmPatchReferences.RemoveTutorialArrow();
    }
}
