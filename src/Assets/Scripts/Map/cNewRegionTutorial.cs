using UnityEngine;

/// <summary>
/// Tutorial for the first new crop: once the player can pay for Tomato, it takes them to the map and
/// points at Tomato's unlock button (everything else blocked)
/// </summary>
public class cNewRegionTutorial : Singleton<cNewRegionTutorial>
{
    public void Open()
    {
        // the map may already be open: start from a fresh one
        Singleton<cMap>.Instance.Close();
        Singleton<cGame>.Instance.LoadRespectiveGameState(GameState.Map);
        Singleton<cMap>.Instance.StartTomatoUnlockTutorial();
    }
}
