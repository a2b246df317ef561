using System;
using System.Collections.Generic;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Wheel of slices from SlicePrefab, slice i turned by i/n of a turn; Spin turns it until StopAt eases it onto a slice.</summary>
	public class Roulette : Node
	{
		public event Action OnSpined;
		public event Action<RouletteSlice> OnSliceSelected;

		public GameObject SlicePrefab;
		/// <summary>Degrees per second while spinning.</summary>
		public float Speed = 540;
		/// <summary>Whole turns made while slowing down.</summary>
		public int StopTurns = 1;

		protected readonly List<RouletteSlice> Slices = new List<RouletteSlice>();
		private bool stopping;

		public bool IsSpinning { get; private set; }

		protected Transform Wheel
		{
			get { return transform.Find("Wheel"); }
		}

		protected void CreateSlices(IList<long> values)
		{
			for (int i = 0; i < values.Count; i++)
			{
				GameObject go = InstantiateObject(SlicePrefab, Wheel);
				go.transform.localRotation = Quaternion.Euler(0, 0, i * 360f / values.Count);
				RouletteSlice slice = go.GetComponent<RouletteSlice>();
				slice.Value = values[i];
				Slices.Add(slice);
				slice.Init(this, i);
			}
		}

		public virtual void Spin()
		{
			StartSpin();
		}

		protected void StartSpin()
		{
			if (IsSpinning)
			{
				return;
			}
			IsSpinning = true;
			stopping = false;
			if (OnSpined != null)
			{
				OnSpined();
			}
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			if (IsSpinning && !stopping)
			{
				Wheel.Rotate(0, 0, -Speed * Time.deltaTime);
			}
		}

		/// <summary>Quadratic ease-out from Speed so the slice stops under the pointer.</summary>
		public void StopAt(int index)
		{
			if (stopping)
			{
				return;
			}
			StartSpin();
			stopping = true;
			Transform wheel = Wheel;
			float target = -index * 360f / Slices.Count;
			float remaining = ((wheel.localEulerAngles.z - target) % 360 + 360) % 360 + 360 * StopTurns;
			RouletteSlice slice = Slices[index];
			RunAction(new NodeActionRotateBy(2 * remaining / Speed, -remaining, new Interpolator(t => 1 - (1 - t) * (1 - t)))
			{
				GameObject = wheel.gameObject
			}.OnFinish(a =>
			{
				IsSpinning = false;
				if (OnSliceSelected != null)
				{
					OnSliceSelected(slice);
				}
			}));
		}
	}
}
