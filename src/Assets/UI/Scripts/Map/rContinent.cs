/*
 * Shows one continent on the map in one of three looks and reports presses on its button. Awake
 * wires the button so that each click passes continentID to Singleton<cMap>.Instance.
 * UnlockContinent, DisableContinent and LockContinent each set all three overlay objects, so the
 * last one called fully decides the look.
 */
using UnityEngine.UI;
using UnityEngine.Events;

public class rContinent : UnityEngine.MonoBehaviour
{
    public ContinentID continentID;
    public UnityEngine.GameObject lockedContinentObject;
    public UnityEngine.GameObject lockedStateGameObject;
    public UnityEngine.GameObject disabledState;
    public Text continentUnlockCostTxt;
    
    public Button continentBtn;

    public void Awake()
    {
        continentBtn.onClick.AddListener(ContinentButtonPressed);    
    }

    void ContinentButtonPressed()
    {
         Singleton<cMap>.Instance.ContinentUnlockButtonPressed(continentID);
    }

    public void UnlockContinent()
    {
        lockedContinentObject.SetActive(false);
        lockedStateGameObject.SetActive(false);
        disabledState.SetActive(false);
    }

    public void DisableContinent()
    {
        lockedContinentObject.SetActive(true);
        lockedStateGameObject.SetActive(false);
        disabledState.SetActive(true);
    }

    public void LockContinent()
    {
        lockedContinentObject.SetActive(true);
        lockedStateGameObject.SetActive(true);
        disabledState.SetActive(false);
    }
}
