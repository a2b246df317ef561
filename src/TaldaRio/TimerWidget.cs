using TaldaRio.Extensions;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>
	/// Shows the time left (CountDown) or run (CountUp) between two instants as hh:mm:ss in its
	/// label, and the elapsed share as the x scale of the child "Progress".
	/// </summary>
	public class TimerWidget : MonoBehaviour
	{
		public enum TimerMode { CountDown, CountUp }

		/// <summary>Right: the bar fills as time runs; Left: it empties.</summary>
		public enum ProgressDirection { Left, Right }

		private TimerMode mode;
		private ProgressDirection direction;
		private long startMillis;
		private long endMillis;
		private bool running;

		public void Init(TimerMode mode, long startMillis, long endMillis, ProgressDirection direction)
		{
			this.mode = mode;
			this.direction = direction;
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
			long total = System.Math.Max(1, endMillis - startMillis);
			long elapsed = System.Math.Min(total, System.Math.Max(0, TimeUtils.CurrentTimeMillis() - startMillis));
			long seconds = (mode == TimerMode.CountDown ? total - elapsed : elapsed) / 1000;

			tk2dTextMesh label = GetComponentInChildren<tk2dTextMesh>();
			if (label != null)
			{
				label.text = string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
			}
			Transform bar = transform.Find("Progress");
			if (bar != null)
			{
				float share = elapsed / (float)total;
				Vector3 s = bar.localScale;
				bar.localScale = new Vector3(direction == ProgressDirection.Right ? share : 1 - share, s.y, s.z);
			}
			running = elapsed < total;
		}
	}
}
