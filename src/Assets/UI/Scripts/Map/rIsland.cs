/*
 * Forwards each click on its island button to Singleton<cMap>.Instance, along with this
 * component's islandID.
 */
using UnityEngine.UI;
using UnityEngine.Events;

public class rIsland : UnityEngine.MonoBehaviour
{
    public IslandID islandID;

    public Button islandButton;

    void Awake()
    {
        islandButton.onClick.AddListener(IslandButtonClicked);
    }

    void IslandButtonClicked()
    {
        Singleton<cMap>.Instance.IslandButtonClicked(islandID);
    }
}
