namespace TaldaRio
{
	/// <summary>
	/// Enum representing the screen aspect ratio's.
	/// </summary>
	public enum ScreenAspectRatio
	{
		Ratio16X9,								//< Aspect ratio of 16:9
		Ratio16X10,								//< Aspect ratio of 16:10
		Ratio3X2,								//< Aspect ratio of 3:2
		Ratio4X3,								//< Aspect ratio of 4:3
		Ratio3X4,								//< Aspect ratio of 3:4 (portrait version of 4:3)
		/// <summary>
		/// Unknown is last, with value 5, so an unset value reads as Ratio16X9 rather than Unknown.
		/// </summary>
		Unknown									//< An unknown ratio
	}
}
