/*
 * Holds int choices and a current index that two child buttons step through, skipping any value a
 * validator rejects. Stepping wraps past an end only when that side's Cycle flag is set. Every
 * index change goes through SetIndex, which rewrites the label, raises OnValueChanged and enables
 * each button only if a valid value lies that way. Bind finds the children lazily, so public calls
 * work before Awake.
 */
using TaldaRio.Extensions;

namespace TaldaRio.DataTypes
{
	/// <summary>Picks a value with left/right buttons; a value is taken only if every NewValueValidator accepts it.</summary>
	public class RangeSpinnerWidget : Node
	{
		public delegate void ValueChangedDelegate(long newValue);
		public delegate bool ValueValidatorDelegate(long newValue);

		public event ValueChangedDelegate OnValueChanged;
		public event ValueValidatorDelegate NewValueValidator;

		public bool CycleLeft;
		public bool CycleRight;

		private int[] values = new int[0];
		private Button buttonLeft;
		private Button buttonRight;
		private tk2dTextMesh labelValue;

		public int CurrentValueIndex { get; private set; }

		public long CurrentValue
		{
			// An empty array reads as 0 here and in MaxValue; MaxValue is the last entry, the
			// largest only when the values ascend.
			get { return values.Length > 0 ? values[CurrentValueIndex] : 0; }
		}

		public long MaxValue
		{
			get { return values.Length > 0 ? values[values.Length - 1] : 0; }
		}

		/// <summary>Setting the values selects the first one the validators accept.</summary>
		public int[] Values
		{
			get { return values; }
			set
			{
				// Null is stored as an empty array, so later reads never meet null.
				values = value ?? new int[0];
				CurrentValueIndex = 0;
				for (int i = 0; i < values.Length; i++)
				{
					if (TryUpdateValue(i))
					{
						return;
					}
				}
				// When no value passes, index 0 is shown anyway and OnValueChanged still fires.
				SetIndex(0);
			}
		}

		protected override void OnAwake()
		{
			base.OnAwake();
			Bind();
		}

		// Also called before this node's own Awake, since a parent may set values from its Awake.
		void Bind()
		{
			// buttonLeft serves as the bound flag, so the lookups and touch handlers are set only
			// once.
			if (buttonLeft == null)
			{
				buttonLeft = GetChildButton("ButtonLeft");
				buttonRight = GetChildButton("ButtonRight");
				labelValue = GetChildLabel("LabelValue");
				buttonLeft.OnTouched = (b) => Move(-1);
				buttonRight.OnTouched = (b) => Move(1);
			}
		}

		public bool TryUpdateValue(int index)
		{
			if (index < 0 || index >= values.Length || !IsValid(values[index]))
			{
				return false;
			}
			SetIndex(index);
			return true;
		}

		public bool TryUpdateMaxPossibleValue()
		{
			// Scans from the end, so with ascending values this selects the largest value the
			// validators allow.
			for (int i = values.Length - 1; i >= 0; i--)
			{
				if (TryUpdateValue(i))
				{
					return true;
				}
			}
			return false;
		}

		public void TryEnableButtons()
		{
			Bind();
			buttonLeft.Enable(FindNext(-1) >= 0);
			buttonRight.Enable(FindNext(1) >= 0);
		}

		public void DisableButtons()
		{
			Bind();
			buttonLeft.Disable();
			buttonRight.Disable();
		}

		void Move(int direction)
		{
			int next = FindNext(direction);
			if (next >= 0)
			{
				SetIndex(next);
			}
		}

		/// <summary>-1 if none.</summary>
		int FindNext(int direction)
		{
			bool cycle = direction < 0 ? CycleLeft : CycleRight;
			// Stepping stops below Length, so the current index is never tried again; with 4
			// values at index 3 and CycleRight, the steps reach indices 0, 1 and 2.
			for (int step = 1; step < values.Length; step++)
			{
				int i = CurrentValueIndex + direction * step;
				if (i < 0 || i >= values.Length)
				{
					if (!cycle)
					{
						return -1;
					}
					i = (i + values.Length) % values.Length;
				}
				if (IsValid(values[i]))
				{
					return i;
				}
			}
			return -1;
		}

		bool IsValid(long value)
		{
			if (NewValueValidator != null)
			{
				// Each subscriber is asked on its own, because invoking a multicast bool delegate
				// returns only the last result.
				foreach (ValueValidatorDelegate validator in NewValueValidator.GetInvocationList())
				{
					if (!validator(value))
					{
						return false;
					}
				}
			}
			return true;
		}

		void SetIndex(int index)
		{
			CurrentValueIndex = values.Length > 0 ? index : 0;
			Bind();
			labelValue.text = CurrentValue.ToStringLocale();
			if (OnValueChanged != null)
			{
				OnValueChanged(CurrentValue);
			}
			TryEnableButtons();
		}
	}
}
