/*
 * Controls one map region tile: its locked, unlocked and disabled looks, the enter button, the
 * collectable badge and a highlight shine. Each of its three buttons plays a click sound and
 * passes continentID and regionID to Singleton<cMap>.Instance. The other public methods change
 * only this tile's visuals. A region click also gives the crop sprites a quick scale punch.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Coffee.UIExtensions;
using DG.Tweening;

public class rRegion : MonoBehaviour
{
    public ContinentID continentID;
    public RegionID regionID;

    public GameObject lockedStateGameObject;
    public GameObject unlockedStateGameObject;
    public GameObject disabledStateGameObject;
    public Text regionUnlockCostTxt;
    public Text regionNameTxt;
    public Image regionIcon;
    public GameObject collectableAmountObject;
    public Text collectableAmountText;
    public Transform cropsContainer;

    public Button regionBtn;
    public Button enterButton;
    public Button unlockButton;
    public UIShiny unlockButtonEffect;

    public Image regionBase;
    public UIShiny regionBaseEffect;

    /// <summary>
    /// Holds each crop child's rest scale, captured on the first punch so that every later punch
    /// returns to it.
    /// </summary>
    private Vector3[] cropPlantsScale;

    public void Awake()
    {
        regionBtn.onClick.AddListener(RegionButtonClicked);
        unlockButton.onClick.AddListener(UnlockRegionButtonClicked);
        enterButton.onClick.AddListener(EnterRegionButtonClicked);
    }

    public void RegionButtonClicked()
    {
        PunchCrops();

        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Singleton<cMap>.Instance.RegionButtonClicked(continentID,regionID);
    }

    public void UnlockRegionButtonClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Singleton<cMap>.Instance.UnlockRegionButtonClicked(continentID, regionID);
    }

    public void EnterRegionButtonClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);        
        Singleton<cMap>.Instance.EnterRegionButtonClicked(continentID, regionID);
    }

    public void ShowEnterRegionState()
    {
        HideCollectable();
        enterButton.gameObject.SetActive(true);
        Singleton<cAnimation>.Instance.PlayFloaterAnimation(enterButton.transform, Vector3.one);
    }

    public void HideEnterRegionState()
    {
        enterButton.gameObject.SetActive(false);
    }
    
    public void UpdateCollectable(double value)
    {
        // A zero or negative value hides the badge rather than showing an amount.
        if (value > 0)
        {
            ShowCollectable();
            collectableAmountText.text = Singleton<cUtils>.Instance.GetUICurrency(value);
        }
        else
        {
            HideCollectable();
        }     
    }

    private void ShowCollectable()
    {
        collectableAmountObject.SetActive(true); 
    }

    public void HideCollectable()
    {
        collectableAmountObject.SetActive(false);
    }

    public void ApplyHighlightState()
    {
        regionBaseEffect.enabled = true;
    }

    public void ApplyNormalState()
    {
        regionBaseEffect.enabled = false;
    }

    public void UnlockRegion()
    {
        lockedStateGameObject.SetActive(false);
        unlockedStateGameObject.SetActive(true);
        disabledStateGameObject.SetActive(false);
        regionBtn.interactable = true;
    }

    public void LockRegion(bool unlockable)
    {
        unlockedStateGameObject.SetActive(false); 
        lockedStateGameObject.SetActive(true);
        disabledStateGameObject.SetActive(false);
        regionBtn.interactable = true;

        // The locked look always shows, but the unlock button and its shine respond only when
        // unlockable is true.
        unlockButton.interactable = unlockable;
        unlockButtonEffect.enabled = unlockable;
    }

    public void DisableRegion(bool isContinentUnlocked)
    {
        unlockedStateGameObject.SetActive(false);
        lockedStateGameObject.SetActive(false);
        // The disabled overlay appears only when the continent is unlocked; otherwise all three
        // state objects are off. In both cases the region button stops responding.
        disabledStateGameObject.SetActive(isContinentUnlocked);
        regionBtn.interactable = false;
    }

    void PunchCrops()
    {
        if (cropPlantsScale == null)
        {
            // The array is sized from the child count at the first call, so cropsContainer must
            // not gain children afterwards.
            cropPlantsScale = new Vector3[cropsContainer.childCount];
            for (int i = 0; i < cropsContainer.childCount; i++)
            {
                cropPlantsScale[i] = cropsContainer.GetChild(i).localScale;
            }
        }
        
        for (int i = 0; i < cropsContainer.childCount; i++)
        {
            var scale = cropPlantsScale[i];
            var child = cropsContainer.GetChild(i);
            child.DOKill(true);
            
            Sequence seq = DOTween.Sequence();
            // Each child scales to 1.1 times its rest scale in 0.05 s with OutBack, then back
            // linearly. The delay is 0.01 s times the index, for example 0.04 s for the fifth
            // child.
            seq.Append(child.DOScale(scale * 1.1f, 0.05f).SetEase(Ease.OutBack).SetDelay(0.01f * i));
            seq.Append(child.DOScale(scale, 0.05f).SetEase(Ease.Linear));
        }
    }
}
