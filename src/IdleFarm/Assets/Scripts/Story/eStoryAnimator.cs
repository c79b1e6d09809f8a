/*
 * Relays Animator event calls from the story animation to the cStory singleton, which pauses the
 * view at each named beat.
 */
using UnityEngine;

public class eStoryAnimator : MonoBehaviour
{
    public void TychoonAnimationCompleted()
    {
        Singleton<cStory>.Instance.TychoonAnimationCompleted ();
    }

    public void FarmerHumiliationAnimationCompleted()
    {
        Singleton<cStory>.Instance.FarmerHumiliationAnimationCompleted ();
    }

    public void StoryEndAnimationCompleted()
    {
        Singleton<cStory>.Instance.StoryEndAnimationCompleted ();
    }
}
