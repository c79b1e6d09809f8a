/*
 * Inspector-assigned references to the story prefab's animator, container, tap prompt and button.
 */
using UnityEngine;
using UnityEngine.UI;

public class rStory : MonoBehaviour
{
	public Animator animator;
	public GameObject container;
	public Transform tapToContinue;
	public Button tapButton;
}
