/*
 * Counts a span down by the dt given to Update and reports when it runs out, once or repeatedly,
 * with a new random span in minTime..maxTime each cycle. It stays idle until StartOnce or
 * StartRepeat.
 */
using UnityEngine;

	public class CountdownTimer {

		private float minTime;
		private float maxTime;
		private float timeLeft;
		private bool repeat;

		public CountdownTimer(float minTime, float maxTime) {
			this.minTime = minTime;
			this.maxTime = maxTime;
			timeLeft = 0;
		}

		public CountdownTimer(float maxTime) {
			this.minTime = maxTime;
			this.maxTime = maxTime;
			timeLeft = 0;
		}

		/// <summary>
		/// Updates the CountdownTimer.
		/// </summary>
		/// <returns>True if it finished.</returns>
		/// <param name="dt">delta time</param>
		public bool Update(float dt) {
			if(timeLeft <= 0) {
				return false;
			}
			timeLeft -= dt;
			if(timeLeft <= 0) {
				if(repeat) {
					// Adding keeps the overshoot: at 0.1 left and dt 0.3, a new span of 2 leaves
					// 1.8.
					timeLeft += GetNewTimeLeft();
				}
				return true;
			} else {
				return false;
			}
		}

		public void SetTimeLeft(float timeLeft) {
			this.timeLeft = timeLeft;
		}

		public void StartOnce() {
			timeLeft = GetNewTimeLeft();
			repeat = false;
		}

		public void StartRepeat() {
			timeLeft = GetNewTimeLeft();
			repeat = true;
		}

		private float GetNewTimeLeft() {
			return Random.Range(minTime, maxTime);	
		}

		public float GetTimeLeft() {
			return timeLeft;
		}
	}
