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

    public void OnRewardedVideoComplete(int onCompleted)
    {

        StartCoroutine(GiveManagersBoostVideoReward(onCompleted));

    }

    IEnumerator GiveManagersBoostVideoReward(int onComplete)
    {
        yield return null;

        if (onComplete == 0)
        {
            Singleton<cFarmOverview>.Instance.ActivateAll();

        }
    }
}
