/*
 * Holds the scene references of a floating message: its containers and its text.
 */
using UnityEngine;
using UnityEngine.UI;
public class rFloater : MonoBehaviour
{
    public RectTransform UiContainer;
    public RectTransform messageTextContainer;
    public Text messageText;
}
