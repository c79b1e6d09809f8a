/*
 * Copies the sprite of another Image onto this object's own Image every frame, so this image
 * always matches the reflector.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UiImageMirror : MonoBehaviour
{
    private Image targetImage;
    public Image reflector;


    #region Functions
    void Start ()
    {
        // The RequireComponent attribute guarantees this lookup finds an Image.
        targetImage = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // The reflector must be assigned in the inspector before the first frame.
        targetImage.sprite = reflector.sprite;
	}

    #endregion
}
