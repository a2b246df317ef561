/*
 * Places its active children on a grid centred on its own origin and keeps each child's z;
 * LayoutLater defers the work to LateUpdate, so several changes in one frame cost a single layout.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Lays its active children out in rows of Columns cells of CellSize, centred on itself.</summary>
	public class GridLayout : MonoBehaviour
	{
		public int Columns = 2;
		public Vector2 CellSize = new Vector2(200, 50);

		private bool pending;

		public void LayoutLater()
		{
			pending = true;
		}

		void LateUpdate()
		{
			if (pending)
			{
				pending = false;
				Layout();
			}
		}

		public void Layout()
		{
			List<Transform> items = new List<Transform>();
			foreach (Transform child in transform)
			{
				if (child.gameObject.activeSelf)
				{
					items.Add(child);
				}
			}
			// With 5 items and Columns 2 this gives cols 2 and rows 3; item 0 lands at (-100, 50)
			// and item 4 at (-100, -50). The floor of 1 avoids dividing by zero when there are no
			// items.
			int cols = Mathf.Max(1, Mathf.Min(Columns, items.Count));
			int rows = (items.Count + cols - 1) / cols;
			for (int i = 0; i < items.Count; i++)
			{
				float x = (i % cols - (cols - 1) / 2f) * CellSize.x;
				float y = ((rows - 1) / 2f - i / cols) * CellSize.y;
				items[i].localPosition = new Vector3(x, y, items[i].localPosition.z);
			}
		}
	}
}
