using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Premium boost item UI element
/// </summary>
public class rPremiumBoostItemView : MonoBehaviour
{
	/// <summary>
	/// UI container for short animation
	/// </summary>
	public Transform uiContainer;
	/// <summary>
	/// Glow image transform attached
	/// </summary>
	public Transform glow;
	/// <summary>
	/// Big phone screen glow image transform attached
	/// </summary>
	public Transform bigGlow;
	/// <summary>
	/// Title text of the view
	/// </summary>
	public Text titleText;
	/// <summary>
	/// Boost icon element
	/// </summary>
	public Image boostIcon;
	/// <summary>
	/// Time text to show the remaining time of the effect
	/// </summary>
	public Text timeText;
	/// <summary>
	/// Blocker button
	/// </summary>
	public Button blockerButton;
}
