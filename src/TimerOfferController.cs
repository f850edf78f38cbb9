using System;
using UnityEngine;

public class TimerOfferController : MonoBehaviour {

	[SerializeField]
	private float durationInHours;

	// The offer starts the first time it is asked about, and that moment is saved.
	public bool OfferHasExpired() {
		if ( PlayerPrefs.GetString("StarterOfferStart") == "" )
			PlayerPrefs.SetString("StarterOfferStart", DateTime.UtcNow.Ticks.ToString());
		DateTime start = new DateTime(long.Parse(PlayerPrefs.GetString("StarterOfferStart")));
		return DateTime.UtcNow - start >= TimeSpan.FromHours(durationInHours);
	}
}
