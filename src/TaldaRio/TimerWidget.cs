/*
 * Init records a start and end instant in milliseconds and refreshes at once; Update then rewrites
 * the label every frame until the time left reaches zero, after which the label stays at 00:00:00.
 */
using TaldaRio.Extensions;
using UnityEngine;

namespace TaldaRio
{
	// Shows the time left between two instants as hh:mm:ss in its label.
	public class TimerWidget : MonoBehaviour
	{
		public enum TimerMode { CountDown }

		public enum ProgressDirection { Right }

		private long startMillis;
		private long endMillis;
		private bool running;

		public void Init(TimerMode mode, long startMillis, long endMillis, ProgressDirection direction)
		{
			this.startMillis = startMillis;
			this.endMillis = endMillis;
			running = true;
			Refresh();
		}

		void Update()
		{
			if (running)
			{
				Refresh();
			}
		}

		void Refresh()
		{
			// At least 1 ms, so an end that is not after the start still gives a usable span.
			long total = System.Math.Max(1, endMillis - startMillis);
			long elapsed = System.Math.Min(total, System.Math.Max(0, TimeUtils.CurrentTimeMillis() - startMillis));
			// Example: 3,725,400 ms left gives 3725 s, shown as 01:02:05.
			long seconds = (total - elapsed) / 1000;

			GetComponentInChildren<tk2dTextMesh>().text = string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
			running = elapsed < total;
		}
	}
}
