// Stand-in for the Chartboost interstitial ad service: it can't be reached here, so an interstitial
// is only logged, and only where the game's shouldDisplayInterstitial allows it.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation GameOver = new CBLocation("Game Over");

		private readonly string name;

		private CBLocation (string name)
		{
			this.name = name;
		}

		public override string ToString ()
		{
			return name;
		}
	}

	public static class Chartboost
	{
		public static event Action<CBLocation> didClickInterstitial;
		public static event Func<CBLocation, bool> shouldDisplayInterstitial;

		public static void cacheInterstitial (CBLocation location)
		{
			Debug.Log("Chartboost: interstitial cached for " + location);
		}

		public static void showInterstitial (CBLocation location)
		{
			if (shouldDisplayInterstitial == null || shouldDisplayInterstitial(location))
				Debug.Log("Chartboost: interstitial shown at " + location);
		}
	}
}
