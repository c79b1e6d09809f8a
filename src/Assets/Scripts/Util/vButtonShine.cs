/*
 * Loops a shine effect on a button while playShine is set. Each cycle plays the shine for three
 * times duration plus loopDelay (4.5 s for values of 1 and 0.5), resets it, then waits 20 to 40 s.
 */
using System.Collections;
using UnityEngine;
using Coffee.UIExtensions;

public class vButtonShine : MonoBehaviour {
    public UIShiny boostBtnUiShiny;

    bool playShine = false;

	private void Awake() {
        boostBtnUiShiny = GetComponent<UIShiny>();
    }

	private void OnEnable() {
		// Disabling stops the loop but keeps playShine set, so re-enabling restarts it.
		if(playShine)
			StartCoroutine (PlayShineAnimation ());
    }

    private void OnDisable() {
		StopAllCoroutines ();
    }

    public void PlayShine() {
		if(!playShine && gameObject.activeInHierarchy){
			playShine = true;
			StartCoroutine (PlayShineAnimation ());
		}
    }

	IEnumerator PlayShineAnimation(){
		float loopTime = (boostBtnUiShiny.duration + boostBtnUiShiny.loopDelay) * 3;

		while (playShine) {
			boostBtnUiShiny.Play ();
			yield return new WaitForSeconds (loopTime);
			ResetShine ();
			yield return new WaitForSeconds (Random.Range(20f, 40f));
		}
	}

    public void StopShine() {
        playShine = false;
        ResetShine();
    }

    void ResetShine() {
		boostBtnUiShiny.location = 0f;
		boostBtnUiShiny.play = false;
    }
}
