namespace TaldaRio
{
	public static class AnimationConstants
	{
		/// <summary>Event an AnimationInstance sends when a 2D animation ends (or is stopped with notice).</summary>
		public const string MANAGER_NOTIFIES_ANIM_END_2D = "AnimEnd2D";
	}
}
