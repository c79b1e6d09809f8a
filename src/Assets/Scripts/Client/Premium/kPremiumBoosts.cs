/*
 * Declares one shared constant, kTotalCoinBoosts, fixed at 3 and readable without an instance.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

public class kPremiumBoosts
{
	public const int kTotalCoinBoosts = 3;
}
