/*
 * Reference holder for the rate-us prefab. Awake wires the two buttons to handlers that play the
 * click sound and forward to cRateus. MoveLeft and MoveRight pass each other as completion
 * callbacks, so the scarecrow keeps swinging between z angles of -4 and -14.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class rRateUs : MonoBehaviour
{
	#region Refference

	public Transform rateUsUITransform;

	public Button rateUsBtn;

	public Button laterBtn;

	public Text bodyTxt;

	public Transform scareCrowTranform;

	#endregion

	#region Mono function

	// Use this for initialization
	public void Awake()
	{
		rateUsBtn.onClick.AddListener (FiveStrawBtnClicked);

		laterBtn.onClick.AddListener (NoStrawBtnClicked);
	}

	#endregion

	#region Animation Function

	public void MoveLeft()
	{

		// Each 4-second rotation starts the opposite one when it completes. vRateUs starts this
		// loop once the opening punch animation ends.
		cAnimation.Instance.PlayRotateAnimation (scareCrowTranform, 4.0f, new Vector3 (0, 0, -4), MoveRight);

	}

	public void MoveRight()
	{
		cAnimation.Instance.PlayRotateAnimation (scareCrowTranform, 4.0f, new Vector3 (0, 0, -14), MoveLeft);
	}

	#endregion

	#region Button Action

	/// <summary>
	/// Handles the rate button click.
	/// </summary>
	private void FiveStrawBtnClicked()
	{
		cGameAudio.Instance.PlaySFX (kAudio.SFX.ButtonClick);

		cRateus.Instance.FiveStrawBtnClicked ();

	}
	/// <summary>
	/// Shows the later button.
	/// </summary>
	private void ShowLaterBtn()
	{
		laterBtn.gameObject.SetActive (true);

		// The original colour is read before alpha is zeroed, so the half-second DOColor tween
		// fades the text back to it.
		Color color = laterBtn.GetComponent<Text>().color;
		laterBtn.GetComponent<Text> ().color = new Color (color.r, color.g, color.b, 0);

		laterBtn.GetComponent<Text> ().DOColor (color, 0.5f);
	}

	/// <summary>
	/// Handles the later button click.
	/// </summary>
	private void NoStrawBtnClicked()
	{
		cGameAudio.Instance.PlaySFX (kAudio.SFX.ButtonClick);

		cRateus.Instance.NoStrawBtnClicked ();
	}

	#endregion
}
