/*
 * Holds the farm overview dialog's UI references and turns a rewarded video result into activating
 * all manager boosts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class rFarmOverview : MonoBehaviour
{
    public Transform uiContainer;
    public Text totatExtractionPerSec;
    public RectTransform scrollRectContent;
    public GameObject overViewCellPrefab;
    public Button blockerButton;
    public Button closeButton;
    public Button activateAllBoostsButton;
    public Image coinImg;

    public void Awake()
    {
        coinImg.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
    }

    public void OnRewardedVideoComplete(int adResult)
    {

        StartCoroutine(GiveManagersBoostVideoReward(adResult));

    }

    IEnumerator GiveManagersBoostVideoReward(int adResult)
    {
        // Waits one frame, so ActivateAll runs from the coroutine on the next frame rather than
        // inside the ad callback.
        yield return null;

        // Only a result of 0 activates the boosts; any other value does nothing.
        if (adResult == 0)
        {
            Singleton<cFarmOverview>.Instance.ActivateAll();

        }
    }
}
