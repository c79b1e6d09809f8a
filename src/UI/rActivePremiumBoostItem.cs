using UnityEngine;
using UnityEngine.UI;

public class rActivePremiumBoostItem : MonoBehaviour
{
	/// <summary>
	/// Timer text
	/// </summary>
	public Text timerText;
	/// <summary>
	/// Boost icon
	/// </summary>
	public Image boostIcon;
}
