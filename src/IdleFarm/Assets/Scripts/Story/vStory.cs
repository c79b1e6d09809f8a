/*
 * Builds and drives the story screen for cStory: Open creates the view through cViewStack, routes
 * the tap button back to cStory and starts playback. Pausing sets the Animator speed to zero and
 * shows the tap prompt; resuming restores speed 1 and hides it again.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;

public class vStory
{
    private rStory storyRefs;

    public void Open ()
    {
        GameObject storyView = Singleton<cViewStack>.Instance.CreateView ("StoryView", GameState.Story, Singleton<cStory>.Instance.Close, ViewScreenType.FullScreenMenu, Layer.Top, true);
        storyRefs = storyView.GetComponent<rStory> ();

        storyRefs.tapButton.onClick.AddListener (TapButtonClicked);

        storyRefs.container.SetActive (true);

        StartAnimation ();
    }

    public void Close ()
    {
        Object.Destroy (storyRefs.gameObject);
    }

    public void TapButtonClicked()
    {
        Singleton<cStory>.Instance.TapButtonClicked ();
    }

    private void StartAnimation()
    {
        storyRefs.animator.speed = 1f;
        storyRefs.tapButton.gameObject.SetActive (false);
        storyRefs.tapToContinue.gameObject.SetActive (false);
    }

    public void ResumeAnimationAndDisable()
    {
        storyRefs.animator.speed = 1f;
        storyRefs.tapButton.gameObject.SetActive (false);
        storyRefs.tapToContinue.gameObject.SetActive (false);
    }

    public void PauseAnimationAndWaitForTap()
    {
        // Speed zero freezes the Animator on its current frame, so the tap button is the only way
        // forward.
        storyRefs.animator.speed = 0;
        storyRefs.tapButton.gameObject.SetActive (true);
        storyRefs.tapToContinue.gameObject.SetActive (true);

        AnimateTapToContinue ();
    }

    private void AnimateTapToContinue()
    {
        // Bobs the tap prompt toward 1.2 times unit scale.
        Singleton<cAnimation>.Instance.PlayScaleBobAnimation (storyRefs.tapToContinue, 1f, Vector3.one * 1.2f, -1);
    }
}
