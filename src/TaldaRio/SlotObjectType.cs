namespace TaldaRio
{
	/// <summary>
	/// Enum representing some special slot image types.
	/// </summary>
	public enum SlotObjectType
	{
		Normal,				//< Normal slot image
		Scatter,			//< Scatter slot image
		Wild,				//< Wild slot image
		Bonus,				//< Bonus slot image
		Jackpot				//< Jackpot slot image
	}

	/// <summary>
	/// Types of slot game states
	/// </summary>
	public enum StateType
	{
		/// <summary>
		/// Scatter and Bonus here are separate from SlotObjectType's members: Bonus is 2 here but 3
		/// there. Do not cast between the two enums.
		/// </summary>
		Spin,				//< Normal spin state
		Scatter,			//<  Scatter Bonus state
		Bonus				//< Additional  Bonus state mode
	}
}
