/*
 * Holds Inspector-assigned audio sources for music, ambient sound and effects, and a clip for each
 * game sound; the bird kill sound alone is an array of clips.
 */
using UnityEngine;

public class rAudio : MonoBehaviour
{
    public AudioSource musicAudioSource;
    public AudioSource ambientAudioSource;
    public AudioSource sfxAudio;

    public AudioClip ambientBackgroundMusic;
    public AudioClip farmBackgroundMusic;

    public AudioClip farmPlace;
    public AudioClip btnClick;
    public AudioClip treeClick;
    public AudioClip cashCollect;
    public AudioClip[] birdKills;

    public AudioClip menuOpen;
    public AudioClip menuClose;

    public AudioClip tractorHorn;
    public AudioClip newsPaper;
    public AudioClip squarecrowEntry;

    public AudioClip upgrade;
    public AudioClip hireManager;

    public AudioClip spinWheelWithReward;

    public AudioClip addCoin;
    public AudioClip boostSuccess;
}
