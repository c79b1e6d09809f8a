using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class rEmptyPatch : MonoBehaviour
{
    public Transform bridge;
    public Image tractorPathImage;

    [HideInInspector]
    public int nextFarmNumber;

    void Awake()
    {
        StartCoroutine(UpdateBridgeParent());
    }

    IEnumerator UpdateBridgeParent()
    {
        // Waits about 1/30 s, so the reparenting runs after Awake has returned rather than inside
        // it.
        yield return new WaitForSeconds(0.033333335f);
        var siblingIndex = transform.parent.GetSiblingIndex() + 1; // remember sibling index of the parent farm patch

        // calculate local position relative to grand parent (farm patch view parent)
        Vector3 bridgeLocalPosition = bridge.localPosition + transform.localPosition + transform.parent.localPosition;

        bridge.SetParent(transform.parent.parent, true); // move to the grand parent, keeping world position

        // Set after SetParent. The summed local offsets match the grandparent's space only when
        // the parents are unscaled and unrotated.
        bridge.localPosition = bridgeLocalPosition;

        bridge.SetSiblingIndex(siblingIndex); // restore sibling index change

        // Integer division groups farms in fives: 0-4 load tractor_path_0 and 7 loads
        // tractor_path_1. A missing sprite gives null.
        tractorPathImage.sprite = Resources.Load("tractor_path_" + (nextFarmNumber / 5), typeof(Sprite)) as Sprite;
    }
}
