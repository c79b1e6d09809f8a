/*
 * Runs the story sequence: Open shows the view and mutes music, animation events pause it at each
 * beat, and taps either resume it or, after the final beat, close the view, unmute music, mark the
 * story seen and invoke the caller's callback.
 */
using UnityEngine;
using UnityEngine.Events;

public class cStory : Singleton<cStory>
{
    private vStory _storyView;
    private bool storyAnimationEnded;
    private UnityAction storyEndedAction;

    public void Open(UnityAction action)
    {
        _storyView = new vStory();
        _storyView.Open ();

        storyEndedAction = action;

        Singleton<cGameAudio>.Instance.MuteMusic ();
    }

    public void Close()
    {
        _storyView.Close ();

        Singleton<cGameAudio>.Instance.UnMuteMusic ();
    }

    private void StoryEnded()
    {
        Close ();

        Singleton<cMasterPrefs>.Instance.StorySeen = true;

        if (storyEndedAction != null)
        {
            storyEndedAction.Invoke();
        }
    }

    public void TychoonAnimationCompleted()
    {
        _storyView.PauseAnimationAndWaitForTap ();
    }

    public void FarmerHumiliationAnimationCompleted()
    {
        _storyView.PauseAnimationAndWaitForTap ();
    }

    public void StoryEndAnimationCompleted()
    {
        _storyView.PauseAnimationAndWaitForTap ();

        storyAnimationEnded = true;
    }

    /// <summary>
    /// A tap before the final beat resumes the animation; once StoryEndAnimationCompleted has set
    /// the flag, a tap finishes the story instead.
    /// </summary>
    public void TapButtonClicked()
    {
        if (storyAnimationEnded)
        {
            StoryEnded ();
        }
        else
        {
            _storyView.ResumeAnimationAndDisable ();
        }
    }
}
