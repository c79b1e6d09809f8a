/*
 * Once the player owns more than one farm, tries to spawn a bird at random intervals for as long
 * as the coroutine runs. A bird appears only when a rewarded ad is ready; otherwise that interval
 * passes with no bird.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cBirdHandler : Singleton<cBirdHandler>
{
    private Coroutine spawningCoroutine;

    public void Open()
    {
        spawningCoroutine = StartCoroutine(StartSpawningBird());
    }

    public void Close()
    {
        if (spawningCoroutine != null)
        {
            StopCoroutine(spawningCoroutine);
        }
    }

    public IEnumerator StartSpawningBird()
    {
        yield return new WaitUntil(()=> Singleton<cPlayer>.Instance.GetPlayerFarms().Count > 1);

        while (true)
        {
            // Float Range, so the wait is any number of seconds between the prefs' minimum and
            // maximum.
            float randomSpawnTime = UnityEngine.Random.Range(Singleton<cMasterPrefs>.Instance.GetBirdMinSpawnTime(), Singleton<cMasterPrefs>.Instance.GetBirdMaxSpawnTime());

            yield return new WaitForSeconds(randomSpawnTime);

            if (Singleton<cAds>.Instance.IsAdsAvaiable)
            {
                Singleton<cGameplay>.Instance.SpawnBird();
            }
        }
    }
}
