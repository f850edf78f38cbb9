using System.Collections.Generic;
using UnityEngine;

namespace AlleTro.Timer {
	public class TimerManager : MonoBehaviour {

		private class Timer {
			public float remaining;
			public System.Action callback;
			public object owner;
		}

		private List<Timer> timers = new List<Timer>();

		private static TimerManager instance;
		public static TimerManager Instance { get { return instance; } }

		private void Awake() {
			instance = this;
		}

		public void AddTimer(float seconds, System.Action callback, object owner) {
			timers.Add(new Timer { remaining = seconds, callback = callback, owner = owner });
		}

		public void RemoveAllTimersFrom(object owner) {
			timers.RemoveAll(timer => timer.owner == owner);
		}

		private void Update() {
			foreach (Timer timer in timers.ToArray()) {
				// A callback that ran before may have removed this timer.
				if ( !timers.Contains(timer) )
					continue;
				timer.remaining -= Time.deltaTime;
				if ( timer.remaining <= 0 ) {
					timers.Remove(timer);
					timer.callback();
				}
			}
		}
	}
}
