/*
 * A local-space MoveTo with linear progress.
 */
using UnityEngine;

namespace TaldaRio
{
	public class NodeActionMoveToAxis : NodeActionMoveTo
	{
		public NodeActionMoveToAxis(float time, Vector2 position) : base(time, position, false)
		{
		}
	}
}
