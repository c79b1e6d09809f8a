/*
 * Loads the Audio prefab from Resources, takes its music, ambient and effect sources and its clip
 * references, and starts the music and ambient loops. Music and ambient always share one volume,
 * capped at half the prefab's initial music volume, and FadeMusic moves both toward a target in
 * small timed steps. One-shot effects play on the shared effect source after an optional light
 * vibration, while each looping effect gets its own AudioSource on the prefab instance, keyed by
 * its enum value. Open must run first, since every other method uses the fields it sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using gs.sx2;

/// <summary>
/// Controls all the Audios of the game
/// </summary>
public class cGameAudio : Singleton<cGameAudio>
{
    // taken from the Audio prefab's rAudio in Open()
    public AudioSource musicAudioSource;
    public AudioSource ambientAudioSource;
    public AudioSource sfxAudio;

    // private members
    private Dictionary<int, AudioSource> audioSourceDict;

    /// <summary>
    /// Holds the saved preferences; IsMusicOn and IsSoundOn are read when music starts, when an
    /// effect plays and when a loop starts.
    /// </summary>
    private cMasterPrefs masterPrefsInstance;

    /// <summary>
    /// Instance of the Audio prefab; it hosts the extra looping sources that PlaySfxInLoop adds and
    /// StopSfxInLoop destroys.
    /// </summary>
    private GameObject audioGameObject;

    private float lowMusicFactor;
    /// <summary>
    /// Ceiling for music and ambient volume, set once in Open, for example 0.8 prefab volume times
    /// 0.5 gives 0.4.
    /// </summary>
    private float maxVolume;

    public rAudio audioRefs;

    private Coroutine playSoundAfterTimeCoroutine;

    /// <summary>
    /// Called when cGameAudio singleton instance is created for the first time and loading/initialization is complete. <para />
    /// Can be used as initialization.
    /// </summary>
    public void Open()
    {
        masterPrefsInstance = Singleton<cMasterPrefs>.Instance;
        audioGameObject = GameObject.Instantiate(Resources.Load<GameObject>("Audio"));
        audioRefs = audioGameObject.GetComponent<rAudio>();

        musicAudioSource = audioRefs.musicAudioSource;
        sfxAudio = audioRefs.sfxAudio;
        ambientAudioSource = audioRefs.ambientAudioSource;

        lowMusicFactor = 0.5f;
        maxVolume = musicAudioSource.volume * lowMusicFactor;

        PlayMusic();
    }

    public void PlayMusic()
    {
        musicAudioSource.clip = audioRefs.farmBackgroundMusic;
        ambientAudioSource.clip = audioRefs.ambientBackgroundMusic;

        if (!masterPrefsInstance.IsMusicOn)
        {
            MuteMusic();
        }

        // Resets both sources to the ceiling on every call, so a level left by an earlier fade is
        // replaced.
        musicAudioSource.volume = maxVolume;
        ambientAudioSource.volume = maxVolume;
        // The isPlaying checks keep a repeat call from restarting a clip that is already playing.
        if(!musicAudioSource.isPlaying)
        {
            musicAudioSource.Play();
        }

        if (!ambientAudioSource.isPlaying)
        {
            ambientAudioSource.Play();
        }
    }

    public void UnMuteMusic()
    {
        musicAudioSource.mute = false;
        ambientAudioSource.mute = false;
    }

    public void MuteMusic()
    {
        musicAudioSource.mute = true;
        ambientAudioSource.mute = true;
    }

    public void FadeMusic(float value)
    {
        // The requested level is halved and then clamped, so with a ceiling of 0.4, FadeMusic(1)
        // targets 0.4 and FadeMusic(0.2) targets 0.1.
        value *= lowMusicFactor;

        if (value > maxVolume)
        {
            value = maxVolume;
        }

        StartCoroutine(FadeMusicCoroutine(value));
    }

    IEnumerator FadeMusicCoroutine(float value)
    {
        // Starts from the music source's current volume and writes each step to the ambient source
        // as well, keeping the two in step.
        float currentValue = musicAudioSource.volume;

        if (currentValue > value)
        {
            // Moves 0.05 every 0.1 seconds, and the clamp makes the last step land exactly on the
            // target; 0.4 down to 0.1 takes about six steps.
            while (currentValue > value)
            {
                currentValue -= 0.05f;
                if (currentValue < value) currentValue = value;

                musicAudioSource.volume = currentValue;
                ambientAudioSource.volume = currentValue;
                yield return new WaitForSeconds(0.1f);
            }

            yield break;
        }

        while (currentValue < value)
        {
            currentValue += 0.05f;
            if (currentValue > value) currentValue = value;

            musicAudioSource.volume = currentValue;
            ambientAudioSource.volume = currentValue;
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void PlaySFX(kAudio.SFX sfxClip)
    {
        // Vibration happens before the sound preference is checked, so it still fires with sound
        // turned off.
        Vibrate(sfxClip);

        if (!masterPrefsInstance.IsSoundOn) { return; }

        switch (sfxClip)
        {
            case kAudio.SFX.ButtonClick:
                sfxAudio.PlayOneShot(audioRefs.btnClick);
                break;

            case kAudio.SFX.CashCollect:
                sfxAudio.PlayOneShot(audioRefs.cashCollect);
                break;

            case kAudio.SFX.TreeClick:
                sfxAudio.PlayOneShot(audioRefs.treeClick);
                break;

            case kAudio.SFX.FarmPlace:
                sfxAudio.PlayOneShot(audioRefs.farmPlace);
                break;

            case kAudio.SFX.BirdKill:

                // The integer Random.Range excludes its upper bound, so the modulo leaves the
                // index unchanged; with an empty birdKills array the modulo throws
                // DivideByZeroException.
                int randomIndex = Random.Range(0, audioRefs.birdKills.Length);
                randomIndex = randomIndex % audioRefs.birdKills.Length;

                sfxAudio.PlayOneShot(audioRefs.birdKills[randomIndex]);
                break;

            case kAudio.SFX.FarmBG:
                sfxAudio.PlayOneShot(audioRefs.farmBackgroundMusic);
                break;

            case kAudio.SFX.MenuOpen:
                sfxAudio.PlayOneShot(audioRefs.menuOpen);
                break;

            case kAudio.SFX.MenuClose:
                sfxAudio.PlayOneShot(audioRefs.menuClose);
                break;

            case kAudio.SFX.TractorHorn:
                sfxAudio.PlayOneShot(audioRefs.tractorHorn);
                break;

            case kAudio.SFX.NewsPaper:
                sfxAudio.PlayOneShot(audioRefs.newsPaper);
                break;

            case kAudio.SFX.squarecrowEntry:
                sfxAudio.PlayOneShot(audioRefs.squarecrowEntry);
                break;

            case kAudio.SFX.Upgrade:
                sfxAudio.PlayOneShot(audioRefs.upgrade);
                break;

            case kAudio.SFX.HireManager:
                sfxAudio.PlayOneShot(audioRefs.hireManager);
                break;

            case kAudio.SFX.SpinWheelWithReward:
                sfxAudio.PlayOneShot(audioRefs.spinWheelWithReward);
                break;

            case kAudio.SFX.AddCoin:
                sfxAudio.PlayOneShot(audioRefs.addCoin);
                break;

            case kAudio.SFX.BoostSuccess:
                sfxAudio.PlayOneShot(audioRefs.boostSuccess);
                break;
        }
    }

    public void Vibrate(kAudio.SFX sfxClip)
    {
        switch (sfxClip)
        {
            case kAudio.SFX.ButtonClick:
            case kAudio.SFX.CashCollect:            
            case kAudio.SFX.FarmPlace:
            case kAudio.SFX.BirdKill:
            case kAudio.SFX.MenuOpen:
            case kAudio.SFX.MenuClose:
            case kAudio.SFX.squarecrowEntry:
            case kAudio.SFX.Upgrade:
            case kAudio.SFX.HireManager:
            case kAudio.SFX.BoostSuccess:
                Vibration.Vibrate(50, TapticPlugin.ImpactFeedback.Light);
                break;
        }
    }

    /// <summary>
    /// Only FarmBG maps to a clip; any other value returns null, giving a looping source with no
    /// clip.
    /// </summary>
    private AudioClip GetAudioClip(kAudio.SFX soundClip)
    {
        switch (soundClip)
        { 
            case kAudio.SFX.FarmBG:
                return audioRefs.farmBackgroundMusic;

            default:
                return null;
        }
    }

    public void PlaySfxInLoop(kAudio.SFX soundClip)
    {
        if(audioSourceDict == null)
        {
            audioSourceDict = new Dictionary<int, AudioSource>();
        }

        // A new source is added on every call, and Add throws ArgumentException if that sound is
        // already looping.
        AudioSource audioSource = audioGameObject.AddComponent<AudioSource>();

        audioSourceDict.Add((int)soundClip, audioSource);
        audioSource.clip = GetAudioClip(soundClip);
        audioSource.loop = true;

        // The sound preference is read only when the loop starts.
        if (!masterPrefsInstance.IsSoundOn)
        {
            audioSource.mute = true;
        }

        audioSource.Play();
    }

    public void StopSfxInLoop(kAudio.SFX soundClip)
    {
        // Throws KeyNotFoundException if the sound is not looping; removing the key afterwards
        // lets the same sound be looped again.
        AudioSource audioSource = audioSourceDict[(int)soundClip];

        audioSource.Stop();
        Destroy(audioSource);
        audioSourceDict.Remove((int)soundClip);
    }

    public void PlaySoundAfterTime(kAudio.SFX soundClip, float startDelay, float time, float playAfterEvery)
    {
        // Only the latest coroutine is remembered, so StopPlaySoundAfterTimeCoroutine cannot stop
        // earlier ones.
        playSoundAfterTimeCoroutine = StartCoroutine(PlaySoundAfterTimeCoroutine(soundClip, startDelay, time, playAfterEvery));
    }

    IEnumerator PlaySoundAfterTimeCoroutine(kAudio.SFX soundClip, float startDelay, float time, float playAfterEvery)
    {
        yield return new WaitForSeconds(startDelay);

        float elapsedTime = 0;

        // Elapsed time is counted in steps of playAfterEvery, so time 3 with playAfterEvery 1
        // plays at 0, 1 and 2 seconds; a step of zero or less never ends the loop.
        while (elapsedTime < time)
        {
            // Going through PlaySFX applies vibration and the sound preference to every repeat.
            Singleton<cGameAudio>.Instance.PlaySFX(soundClip);

            elapsedTime += playAfterEvery;

            yield return new WaitForSeconds(playAfterEvery);
        }
    }

    public void StopPlaySoundAfterTimeCoroutine()
    {
        if(playSoundAfterTimeCoroutine != null)
        {
            StopCoroutine(playSoundAfterTimeCoroutine);
        }
    }

    public void Close()
    {
        // Only the clip references are released; the prefab instance and its sources stay in the
        // scene.
        this.audioRefs = null;
    }
}
