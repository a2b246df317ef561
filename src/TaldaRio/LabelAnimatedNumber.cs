/*
 * Animates a tk2dTextMesh on the same object from the number currently shown to a new one over
 * Duration seconds, writing the locale-formatted value each frame.
 */
using TaldaRio.Extensions;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Counts its label's number from the shown value to the next value.</summary>
	public class LabelAnimatedNumber : MonoBehaviour
	{
		public float Duration = 1.5f;

		private long from;
		private long to;
		private long shown;
		private float time;
		private bool animating;

		public void SetNextValue(long value)
		{
			// Starting from shown rather than from the old target lets a new value set mid-count
			// continue from what is on screen.
			from = shown;
			to = value;
			time = 0;
			animating = true;
		}

		void Update()
		{
			if (!animating)
			{
				return;
			}
			time += Time.deltaTime;
			float k = Duration > 0 ? Mathf.Clamp01(time / Duration) : 1;
			// Counting from 100 to 1100 with Duration 1.5, k is 0.5 after 0.75 s and 600 is shown.
			shown = from + (long)((to - from) * (double)k);
			GetComponent<tk2dTextMesh>().text = shown.ToStringLocale();
			animating = k < 1;
		}
	}
}
