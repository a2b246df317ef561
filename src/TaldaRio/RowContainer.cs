/*
 * Lays out CellPrefab copies under Content, top to bottom in each column before moving right,
 * calling OnCellInit per cell and OnInitFinished once all exist. Scrolling slides Content left by
 * column widths with a NodeActionMoveTo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Grid of cells from CellPrefab under "Content", filled column by column, that scrolls by whole columns.</summary>
	public class RowContainer : Node
	{
		public delegate void CellInitDelegate(GameObject cell, int col, int row, int pos);

		public CellInitDelegate OnCellInit;
		public Action OnInitFinished;
		public GameObject CellPrefab;
		public Vector2 CellSize = new Vector2(300, 300);
		public int VisibleColumns = 3;
		public float ScrollTime = 0.3f;
		public float SpawnRate;

		private Transform content;
		private int columns;
		private int firstColumn;
		private NodeAction scroll;

		public List<GameObject> Cells { get; } = new List<GameObject>();
		public int Columns { get { return columns; } }
		/// <summary>The first column in view, where the last scroll goes.</summary>
		public int FirstColumn { get { return firstColumn; } }

		Transform Content
		{
			get
			{
				// Found or created on first use, then cached.
				if (content == null)
				{
					content = transform.Find("Content");
					if (content == null)
					{
						content = new GameObject("Content").transform;
						content.SetParent(transform, false);
					}
				}
				return content;
			}
		}

		public void BuildGrid(int count, int rows, float cellScale)
		{
			// Old cells are destroyed first so BuildGrid can be called again.
			foreach (GameObject cell in Cells)
			{
				Destroy(cell);
			}
			Cells.Clear();
			// Ceiling division: 7 cells in 3 rows give (7 + 2) / 3 = 3 columns.
			columns = (count + rows - 1) / rows;
			Spawn(count, rows, cellScale);
		}

		void Spawn(int count, int rows, float cellScale)
		{
			for (int pos = 0; pos < count; pos++)
			{
				// With 3 rows, pos 4 lands in column 1, row 1.
				int col = pos / rows;
				int row = pos % rows;
				GameObject cell = InstantiateObject(CellPrefab, Content);
				cell.transform.localPosition = new Vector3(col * CellSize.x, -row * CellSize.y, 0);
				cell.transform.localScale = Vector3.one * cellScale;
				Cells.Add(cell);
				if (OnCellInit != null)
				{
					OnCellInit(cell, col, row, pos);
				}
			}
			if (OnInitFinished != null)
			{
				OnInitFinished();
			}
		}

		/// <summary>Clamped to the ends.</summary>
		public void ScrollTo(int column)
		{
			// With 5 columns and 3 visible the range is 0..2; fewer columns than visible pin it at
			// 0.
			firstColumn = Mathf.Clamp(column, 0, Mathf.Max(0, columns - VisibleColumns));
			// The previous scroll is stopped so the new one starts from wherever Content is.
			StopAction(scroll);
			// Only x changes; y is kept from Content's current position.
			scroll = new NodeActionMoveTo(ScrollTime, new Vector2(-firstColumn * CellSize.x, Content.localPosition.y)) { GameObject = Content.gameObject };
			RunAction(scroll);
		}

		public void MoveRight(int count)
		{
			ScrollTo(firstColumn + count);
		}

		public void MoveLeft(int count)
		{
			ScrollTo(firstColumn - count);
		}
	}
}
