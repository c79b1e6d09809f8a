/*
 * Holds the map screen's pieces and turns the back, prestige and collect buttons and the scroll
 * rect's zoom event into calls on Singleton<cMap>.Instance. Listeners are added in Awake, so every
 * referenced button and the scroll rect must be assigned before it runs.
 */
using UnityEngine.UI;
using UnityEngine.Events;

public class rMap : UnityEngine.MonoBehaviour {

    public UnityEngine.GameObject blocker;
    public PinchableScrollRect mapScrollRect;
    public rRegion[] regions;
    public rContinent[] continents;
    public Button backButton;
    public Button prestigeButton;
    public Button collectButton;
    public UnityEngine.RectTransform headerRectTransform;
    public vMapCurrency[] mapCurrencies;

    public void Awake()
    {
        backButton.onClick.AddListener(BackButtonClicked);
        prestigeButton.onClick.AddListener(PrestigeButtonClicked);
        collectButton.onClick.AddListener(CollectButtonClicked);
        mapScrollRect.OnZoom.AddListener(MapZoomChanged);
    }

    void BackButtonClicked()
    {
        Singleton<cMap>.Instance.BackButtonClicked();
    }

    void PrestigeButtonClicked()
    {
        Singleton<cMap>.Instance.PrestigeButtonClicked();
    }

    void CollectButtonClicked()
    {
        Singleton<cMap>.Instance.CollectButtonClicked();
    }

    /// <summary>
    /// The zoom value is passed on unchanged.
    /// </summary>
    void MapZoomChanged(float zoom)
    {
        Singleton<cMap>.Instance.MapZoomChanged(zoom);
    }
}
