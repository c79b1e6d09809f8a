/*
 * Plays a one-shot boost effect and then destroys the object. A bolt shrinks from ten times its
 * size to normal over 0.2 s while a flash object shows for two frames. After a further 1/30 s the
 * world is shaken, and 0.15 s later the object is destroyed, about 0.38 s in all. SetGlowColor
 * tints both images.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BoostAnimation : MonoBehaviour
{
    public Transform bolt;
    public Image boltImage;
    public GameObject flashObject;
    public Image flashImage;

	void Start () {
        PlayAnimation();
    }

    void PlayAnimation()
    {
        // Starting at 10x makes the tween to Vector3.one read as a zoom-in.
        bolt.localScale = Vector3.one * 10;
        StartCoroutine(PlayFlashEffect());
        DOTween.Sequence()
            .Append(bolt.DOScale(Vector3.one, .2f))
            .SetEase(Ease.Linear)
            .AppendInterval(1f/30)
            .AppendCallback(ShakeWorld)
            .AppendInterval(.15f)
            .AppendCallback(AnimationEnded);
    }

    IEnumerator PlayFlashEffect()
    {
        // Skip one frame before showing the flash, then keep it active for two frames.
        yield return null;
        flashObject.SetActive(true);
        yield return null;
        yield return null;
        flashObject.SetActive(false);
    }

    void ShakeWorld()
    {
        cGameplay.Instance.ShakeWorld(7, 0.15f, 0);
    }

    void AnimationEnded()
    {
        Destroy(this.gameObject);
    }

    public void SetGlowColor(Color color)
    {
        flashImage.color = color;
        // Color is a struct copy, so flashImage keeps the passed alpha while the bolt keeps its
        // own.
        color.a = boltImage.color.a;
        boltImage.color = color;
    }
}
