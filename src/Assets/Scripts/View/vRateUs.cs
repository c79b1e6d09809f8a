/*
 * Owns the rate-us dialog object. Open creates it via cViewStack with cRateus.Close as its close
 * callback, then plays a punch animation whose end starts the scarecrow swing. Close plays a
 * shorter punch and destroys the object when that finishes.
 */
using UnityEngine;

public class vRateUs
{
	#region Refference

	GameObject rateusGameObject;
	rRateUs rateUsReferences;

	#endregion

	#region Dialog operations

	//Open Rate us
	public void Open()
	{
		rateusGameObject = cViewStack.Instance.CreateView("RateUs", GameState.GamePlay, cRateus.Instance.Close, ViewScreenType.Dialog);
		rateUsReferences = rateusGameObject.GetComponent<rRateUs> ();

		cAnimation.Instance.PlayPunchAnimation (rateUsReferences.rateUsUITransform, 0.15f, PunchAnimationComplete);
	}

	public void PunchAnimationComplete()
	{
		rateUsReferences.MoveLeft ();
	}

	//Close the rate us view
	public void Close()
	{
		// Returns if Open never ran.
		if(rateUsReferences == null)
			return;

		cAnimation.Instance.PlayPunchAnimation (rateUsReferences.rateUsUITransform, 0.1f, DestoryUIObjects);
	}

	#endregion

	#region Callback Delegate

	/// <summary>
	/// Destroys the user interface objects.
	/// </summary>
	public void DestoryUIObjects()
	{
		GameObject.Destroy (rateusGameObject);
	}

	#endregion 
}
