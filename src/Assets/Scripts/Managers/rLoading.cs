/*
 * Holds the loading screen's background, logo and tractor images for vLoading.
 */
using UnityEngine;
using UnityEngine.UI;

public class rLoading : MonoBehaviour
{
    public Image Bg, logo, tractor;
}
