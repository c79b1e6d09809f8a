/*
 * Builds and refreshes the full-screen map menu. Open creates the "Map" view and takes its rMap
 * component, then sets continent states, region tiles and continent currency readouts from player
 * progress and economy data. mapRefereence and _regionInfoDictionary are only assigned during
 * Open, so RegionButtonClicked and the other helpers depend on Open having run first. A region
 * click moves the "enter" state to the clicked unlocked tile and refreshes offline collectables on
 * the others. Zoom changes rescale the lock badges.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class vMap {

    private GameObject mapObject;
    rMap mapRefereence;
    private Dictionary<string, mRegionUnlockInfo> _regionInfoDictionary;
    private Dictionary<string, mContinentUnlockInfo> _continentInfoDictionary;

    public void Open()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.MenuOpen);
        // The returned object is kept so Close can destroy it. The rMap component on it holds
        // every reference the rest of this class uses.
        mapObject = Singleton<cViewStack>.Instance.CreateView("Map", GameState.Map, null, ViewScreenType.FullScreenMenu, Layer.Medium);
        mapRefereence = mapObject.GetComponent<rMap>();
        // PopulateMap runs before the button and focus calls because it also fills
        // _regionInfoDictionary, which RegionButtonClicked later reads.
        PopulateMap();

        SetPrestigeButtonVisibility(true);
        SetCollectButtonVisibility(false);
        FocusOnUnlockableRegion(false);

        // Applies the current zoom once so lock badges start at the right size before any zoom
        // event arrives.
        MapZoomChanged(mapRefereence.mapScrollRect.CurrentZoom);
    }

    public void Close()
    {
        // Guards against Close being called before Open, when there is no view to destroy and no
        // sound should play.
        if (mapObject == null)
        {
            return;
        }

        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.MenuClose);
        GameObject.Destroy(mapObject);
    }

    public void PopulateMap()
    {
        // Continent states are set before region tiles, and currency readouts last. Each step
        // reads player data on its own.
        ManageContinentState();
        PopulateRegionsList();
        ManageContinentCurrencies();
    }

    public void PopulateRegionsList()
    {
        // Cached here for reuse by RegionButtonClicked, which indexes it with the same keys.
        _regionInfoDictionary = Singleton<cEconomyReader>.Instance.RegionUnlockInfoDictionary;

        ContinentID currentContinentID = Singleton<cMasterPrefs>.Instance.CurrentContinentID;
        RegionID currentRegionID = Singleton<cMasterPrefs>.Instance.CurrentRegionID;

        int unlockRegionCount = 0;

        for (int j = 0; j < mapRefereence.regions.Length; j++)
        {
            // Enum values concatenate as their names, so keys look like "Crops-Tomatto". A region
            // with no matching economy entry makes the indexer throw.
            string key = mapRefereence.regions[j].continentID + "-" + mapRefereence.regions[j].regionID;
            mRegionUnlockInfo regionUnlockInfo = _regionInfoDictionary[key];
            mapRefereence.regions[j].regionNameTxt.text = regionUnlockInfo.RegionName;
            // Entry 0 of the prestige list holds the first unlock cost, so locked tiles show that
            // price.
            mapRefereence.regions[j].regionUnlockCostTxt.text = Singleton<cUtils>.Instance.GetUICurrency(regionUnlockInfo.RegionPrestigeList[0].UnlockCost);
            // Recomputed for each tile because tiles of different continents are mixed in one
            // array.
            unlockRegionCount = Singleton<cPlayer>.Instance.GetUnlockRegionCount(mapRefereence.regions[j].continentID);

            bool unlocked = Singleton<cPlayer>.Instance.CheckRegionUnlocked(mapRefereence.regions[j].continentID, mapRefereence.regions[j].regionID);

            // Resets the tile first so a highlight or lock from an earlier populate does not carry
            // over.
            mapRefereence.regions[j].ApplyNormalState();

            if (unlocked)
            {
                mapRefereence.regions[j].UnlockRegion();
                // The region the player is currently in is highlighted and shows no collectable.
                // Every other unlocked region shows its offline generation.
                if(currentContinentID == mapRefereence.regions[j].continentID && currentRegionID == mapRefereence.regions[j].regionID)
                {
                    mapRefereence.regions[j].HideCollectable();
                    mapRefereence.regions[j].ApplyHighlightState();
                }
                else
                {
                    mapRefereence.regions[j].UpdateCollectable(Singleton<cMap>.Instance.GetOfflineGeneration(mapRefereence.regions[j].continentID, mapRefereence.regions[j].regionID));
                }
            }
            else if(unlockRegionCount == j % 5)
            {
                // The branch above picks the next region to buy. j % 5 takes a tile's position
                // within its continent's group of five, so with 2 regions unlocked the tile at j =
                // 7 (7 % 5 = 2) is the one offered. It is marked affordable when its first cost is
                // at most the continent's coins.
                bool unlockable = regionUnlockInfo.RegionPrestigeList[0].UnlockCost <= Singleton<cPlayer>.Instance.GetTotalCoins(mapRefereence.regions[j].continentID);
                mapRefereence.regions[j].LockRegion(unlockable);
            }
            else
            {
                ContinentID currentUnlockContinent = Singleton<cPlayer>.Instance.GetLastUnlockedContinent();
                // The remaining locked tiles are disabled. The flag compares enum order and is
                // true when the region's continent is at or before the last unlocked one.
                mapRefereence.regions[j].DisableRegion(regionUnlockInfo.ContinentID <= currentUnlockContinent);
            }
        }
    }

    /// <summary>
    /// Scrolls to a fixed normalized position per current continent. A continent with no case keeps
    /// (0, 0). The call animates over 0.6 when animate is true and jumps instantly otherwise.
    /// </summary>
    void FocusOnUnlockableRegion(bool animate = true)
    {
        float x = 0f, y = 0f;
        switch (Singleton<cMasterPrefs>.Instance.CurrentContinentID)
        {
            case ContinentID.Crops:
                x = 0.50f;
                y = 1.0f;
                break;

            case ContinentID.GreenCrops:
                x = 0.28f;
                y = 0.53f;
                break;

            case ContinentID.MudCrops:
                x = 0.67f;
                y = 0.20f;
                break;
        }
        mapRefereence.mapScrollRect.FocusOnPosition(x, y, animate ? 0.6f : 0f);
    }
    
    void ManageContinentState()
    {
        _continentInfoDictionary = Singleton<cEconomyReader>.Instance.ContinentsUnlockInfoDictionary;

        int unlockContinentCount = Singleton<cPlayer>.Instance.GetUnlockContinentsCount();

        // The continent whose index equals the unlocked count is treated as the next candidate, so
        // the array is expected to be in unlock order.
        for (int j = 0; j < mapRefereence.continents.Length; j++)
        {
            bool unlocked = Singleton<cPlayer>.Instance.IsContinentUnlocked(mapRefereence.continents[j].continentID);

            if (unlocked)
            {
                mapRefereence.continents[j].UnlockContinent();
            }
            else if (unlockContinentCount == j)
            {
                // The next continent becomes purchasable only once the preceding continent has at
                // least five regions unlocked. Otherwise it is disabled like those further on.
                int unlockRegionCount = Singleton<cPlayer>.Instance.GetUnlockRegionCount(mapRefereence.continents[j-1].continentID);

                if (unlockRegionCount >= 5)
                {
                    mapRefereence.continents[j].LockContinent();
                    // This dictionary is keyed by the continent enum's name.
                    mContinentUnlockInfo continentUnlockInfo = _continentInfoDictionary[mapRefereence.continents[j].continentID.ToString()];
                    mapRefereence.continents[j].continentUnlockCostTxt.text = Singleton<cUtils>.Instance.GetUICurrency(continentUnlockInfo.UnlockCost);
                }
                else
                {
                    mapRefereence.continents[j].DisableContinent();
                }
            }
            else
            {
                mapRefereence.continents[j].DisableContinent();
            }
        }
    }

    void ManageContinentCurrencies()
    {
        // Readouts for locked continents are not touched, so they keep whatever active state the
        // view already has.
        foreach (var continentCurrency in mapRefereence.mapCurrencies)
        {
            if (Singleton<cPlayer>.Instance.IsContinentUnlocked(continentCurrency.continentID))
            {
                continentCurrency.gameObject.SetActive(true);
                continentCurrency.UpdateCurrencyAmount();
            }
        }
    }

    public void SetCollectButtonVisibility(bool active)
    {
        mapRefereence.collectButton.gameObject.SetActive(active);
    }

    public void SetPrestigeButtonVisibility(bool active)
    {
        mapRefereence.prestigeButton.gameObject.SetActive(active);
    }

    /// <summary>
    /// The clicked tile shows its enter state only if it is unlocked. Other unlocked tiles hide
    /// that state and show their offline collectable, except the region running in cGameplay, which
    /// hides it. Locked tiles only hide the enter state.
    /// </summary>
    public void RegionButtonClicked(ContinentID continentsID, RegionID regionID)
    {
        for (int j = 0; j < mapRefereence.regions.Length; j++)
        {
            string key = mapRefereence.regions[j].continentID + "-" + mapRefereence.regions[j].regionID;
            mRegionUnlockInfo regionUnlockInfo = _regionInfoDictionary[key];

            bool unlocked = Singleton<cPlayer>.Instance.CheckRegionUnlocked(mapRefereence.regions[j].continentID, mapRefereence.regions[j].regionID);

            bool isOnGameplay = Singleton<cGameplay>.Instance.CurrentContinentID == mapRefereence.regions[j].continentID &&
                                Singleton<cGameplay>.Instance.CurrentRegionID == mapRefereence.regions[j].regionID;

            if (unlocked)
            {
                if(mapRefereence.regions[j].continentID == continentsID && mapRefereence.regions[j].regionID == regionID)
                {
                    mapRefereence.regions[j].ShowEnterRegionState();
                }
                else
                {
                    if (!isOnGameplay)
                    {
                        double value = Singleton<cMap>.Instance.GetOfflineGeneration(mapRefereence.regions[j].continentID, mapRefereence.regions[j].regionID);
                        mapRefereence.regions[j].UpdateCollectable(value);
                    }
                    else
                    {
                        mapRefereence.regions[j].HideCollectable();
                    }
                    mapRefereence.regions[j].HideEnterRegionState();
                }
            }
            else
            {
                mapRefereence.regions[j].HideEnterRegionState();
            }
        }
    }

    public void MapZoomChanged(float zoom)
    {
        // Example: zoom 1 gives 0.75, clamped to 1, so scale is 1.1. Zoom 0.5 gives 1.5, so scale
        // is 1.65. Badges therefore grow as the map zooms out, up to that cap.
        float curve = Mathf.Clamp(0.75f / zoom, 1, 1.5f);
        foreach (var region in mapRefereence.regions)
        {
            region.lockedStateGameObject.transform.localScale = Vector3.one * curve * 1.1f;
        }
    }

    public void StartTomatoUnlockTutorial()
    {
        // Stops scrolling and shows the blocker so only the tutorial target stays usable.
        mapRefereence.mapScrollRect.enabled = false;
        mapRefereence.blocker.SetActive(true);
        
        // Assumes the Crops/Tomatto tile exists, since FindRegionPatchView returns null when it
        // does not.
        rRegion rRegion = FindRegionPatchView(ContinentID.Crops, RegionID.Tomatto);

        // Both parts are reparented with world positions kept, so they stay in place on screen.
        // They are appended as the last children of the map root, which puts them later in the UI
        // draw order.
        rRegion.regionBase.transform.SetParent(mapRefereence.transform, true);
        rRegion.transform.SetParent(mapRefereence.transform, true);
        
        cUtils.AddTutorialArrow(rRegion.unlockButton.transform, 30);
        FocusOnUnlockableRegion(false);
    }

    /// <summary>
    /// Linear search that returns the first tile matching both IDs, or null.
    /// </summary>
    public rRegion FindRegionPatchView(ContinentID continentID, RegionID regionID)
    {
        foreach (var region in mapRefereence.regions)
        {
            if(region.continentID == continentID && region.regionID == regionID)
            {
                return region;
            }
        }
        return null;
    }

    public rContinent FindContinentView(ContinentID continentID)
    {
        foreach (var continent in mapRefereence.continents)
        {
            if (continent.continentID == continentID)
            {
                return continent;
            }
        }
        return null;
    }

    /// <summary>
    /// Sets a fixed header height of 80 and keeps the header's existing width.
    /// </summary>
    public void AdjustForIPhoneX()
    {
        Vector2 sizeDelta = mapRefereence.headerRectTransform.sizeDelta;
        sizeDelta.y = 80f;
        mapRefereence.headerRectTransform.sizeDelta = sizeDelta;
    }
}
