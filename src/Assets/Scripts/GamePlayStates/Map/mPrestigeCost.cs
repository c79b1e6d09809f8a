/*
 * Pairs one prestige level's income multiplier with its unlock cost; the empty constructor leaves
 * both at zero.
 */
using System;
using UnityEngine;

[Serializable]
public class mPrestigeCost {
    
    private float _regionMultiplier;
    private double _unlockCost;

	public mPrestigeCost()
    {
      
    }

    public float RegionMultiplier
    {
        get { return _regionMultiplier; }
        set { _regionMultiplier = value; }
    }

    public double UnlockCost
    {
        get { return _unlockCost; }
        set { _unlockCost = value; }
    }
   
}
