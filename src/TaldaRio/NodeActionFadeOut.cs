namespace TaldaRio
{
	/// <summary>Fades the alpha under the subject from its current value to 0.</summary>
	public class NodeActionFadeOut : NodeActionFadeIn
	{
		public NodeActionFadeOut(float time) : base(time, 0)
		{
		}
	}
}
