using UnityEngine;

namespace TaldaRio
{
	/// <summary>Moves the local x and y to a position, keeping z.</summary>
	public class NodeActionMoveToAxis : NodeActionMoveTo
	{
		public NodeActionMoveToAxis(float time, Vector2 position) : base(time, position, false)
		{
		}
	}
}
