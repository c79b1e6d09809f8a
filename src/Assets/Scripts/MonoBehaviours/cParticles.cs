/*
 * Loads two particle prefabs in Open. Each play call spawns a copy at the given world position and
 * schedules its destruction.
 */
using UnityEngine;

/// <summary>
/// One-shot particle effects: each plays where it is asked and is removed when it is over
/// </summary>
public class cParticles : Singleton<cParticles>
{
    private ParticleSystem coinsSpendingParticle;
    private ParticleSystem birdFeatherParticle;

    public void Open()
    {
        // Open must run first, because the play methods instantiate these loaded prefabs.
        coinsSpendingParticle = Resources.Load<ParticleSystem>("CoinsSpendingParticle");
        birdFeatherParticle = Resources.Load<ParticleSystem>("BirdFeatherParticle");
    }

    public void PlayCoinsSpendingAnimation(Vector3 position)
    {
        PlayParticle(coinsSpendingParticle, position);
    }

    public void PlayBirdFeatherAnimation(Vector3 position)
    {
        PlayParticle(birdFeatherParticle, position);
    }

    private void PlayParticle(ParticleSystem particlePrefab, Vector3 position)
    {
        ParticleSystem particle = Instantiate(particlePrefab);
        particle.transform.position = position;
        particle.Play();
        // Destroyed main.duration seconds from now, e.g. 1.5 seconds for a system of that
        // duration.
        Destroy(particle.gameObject, particle.main.duration);
    }
}
