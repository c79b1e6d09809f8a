/*
 * Holds scene references for a daily bonus card view, including its glows, title, boost icon and
 * time text.
 */
using UnityEngine;
using UnityEngine.UI;

public class rDailyBonusCardView : MonoBehaviour
{
    public Transform uiContainer;
    public Transform glow;
    public Transform bigGlow;
    public Text titleText;
    public Image boostIcon;
    public Text timeText;
    public Button blockerButton;
}
