/*
 * Shows the barrier unlock patch among the farm patches. Open instantiates the prefab under
 * cGameplay's farm patch parent, hands state, model, cost and time to its rUnlockBarrierPatch,
 * then asks cGameplay to remove the unlock patch. UpdateState rereads the model from cPlayer and
 * reapplies it with the cost and time stored by Open. RemoveBridge plays dust, sound and a shake
 * before destroying the patch.
 */
using UnityEngine;

public class vUnlockBarrierPatch
{
	private GameObject unlockBarrierPatchGameObject;
	private rUnlockBarrierPatch unlockBarrierPatchReference;
	private mBarrierUnlock barrierUnlockModel;
	public UnlockBarrierState barrierState;
	private double unlockCost;
	private int unlockTime;

	public vUnlockBarrierPatch ()
	{

	}

	/// <summary>
	/// Cost and time default to -1 and are passed on unchanged.
	/// </summary>
	public void Open (UnlockBarrierState barrierState, mBarrierUnlock barrierUnlockModel, double cost = -1, int time = -1)
	{
		this.barrierUnlockModel = barrierUnlockModel;
		this.barrierState = barrierState;
		this.unlockCost = cost;this.unlockTime = time;

		unlockBarrierPatchGameObject = GameObject.Instantiate (Resources.Load ("UnlockBarrierPatch", typeof(GameObject)) as GameObject);
		unlockBarrierPatchGameObject.transform.SetParent (Singleton<cGameplay>.Instance.GetFarmPatchParent (), false);
		unlockBarrierPatchReference = unlockBarrierPatchGameObject.GetComponent<rUnlockBarrierPatch> ();
		unlockBarrierPatchReference.SetBarrierState (barrierState, barrierUnlockModel, unlockCost, unlockTime);
		Singleton<cGameplay>.Instance.RemoveUnlockPatch ();
	}

	public void Close ()
	{
		GameObject.Destroy (unlockBarrierPatchGameObject);
	}

	public void UpdateState (UnlockBarrierState barrierState)
	{
		this.barrierState = barrierState;
		// The model is fetched again from cPlayer on each update rather than kept from Open.
		barrierUnlockModel = Singleton<cPlayer>.Instance.GetBarrierUnlock ();
		unlockBarrierPatchReference.SetBarrierState (barrierState, barrierUnlockModel, unlockCost, unlockTime);
	}		

	public void RemoveBridge ()
	{
		ParticleSystem dustParticle = GameObject.Instantiate (Resources.Load<ParticleSystem>("FarmPatchDust"));
		dustParticle.transform.position = GetParticlePostion ();
		dustParticle.transform.localScale = Vector3.one;
		dustParticle.Play ();
		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.FarmPlace);
		Singleton<cGameplay>.Instance.ShakeWorld (0);
		// The dust object is destroyed one second after its main duration, so it can finish
		// playing.
		GameObject.Destroy (dustParticle.gameObject,dustParticle.main.duration + 1);
		Close ();
	}
		
	private Vector3 GetParticlePostion ()
	{
		return unlockBarrierPatchReference.transform.position + new Vector3 (-3, -17, 0);
	}
}
