/*
 * Relays PlayHarvestingEffect to the assigned Farmer, which acts only while harvesting.
 */
using UnityEngine;

public class eFarmerAnimation : MonoBehaviour
{
    public Farmer farmer;

    public void PlayHarvestingEffect()
    {
        farmer.PlayHarvestingEffect();
    }
}
