/*
 * Drives the loading screen found as the scene object "Loading". Open fetches its rLoading
 * references, starts the tractor animation and the delayed logo animation, then hands control to
 * cLoading.StartLoading; Close destroys that object. Coroutines run on the cLoading singleton
 * because this plain class is not a MonoBehaviour.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class vLoading
{
    private rLoading loadingRefs;

    public void Open()
    {
        loadingRefs = GameObject.Find("Loading").GetComponent<rLoading>();

        PlayStartAnimation();

        Singleton<cLoading>.Instance.StartLoading();
    }

    public void Close()
    {

        Object.Destroy(loadingRefs.gameObject);
    }

    // Animation
    public void PlayStartAnimation()
    {
        loadingRefs.logo.gameObject.SetActive(false);

        Singleton<cAnimation>.Instance.PlayAnimation(AnimationType.TopToBottom, loadingRefs.tractor.transform, 10.0f, 600.0f, -1400.0f);

        Singleton<cLoading>.Instance.StartCoroutine(StartLogoAnimation());
    }

    public IEnumerator StartLogoAnimation()
    {
        yield return new WaitForSeconds(1.7f);

        loadingRefs.logo.gameObject.SetActive(true);

        Singleton<cAnimation>.Instance.PlayPunchAnimation(loadingRefs.logo.transform, 0.3f, 0.2f);
    }
}
