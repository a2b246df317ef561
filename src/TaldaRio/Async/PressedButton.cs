namespace TaldaRio.Async
{
	/// <summary>Button that acts while held: callers read Selected to repeat; it shows PressedSprite meanwhile.</summary>
	public class PressedButton : Button
	{
		public string PressedSprite;

		public override void TouchBegin()
		{
			base.TouchBegin();
			if (Selected && !string.IsNullOrEmpty(PressedSprite))
			{
				GetComponent<tk2dBaseSprite>().SetSprite(PressedSprite);
			}
		}

		public override void TouchEnd()
		{
			base.TouchEnd();
			if (!string.IsNullOrEmpty(PressedSprite))
			{
				UpdateSpriteCollection();
			}
		}
	}
}
