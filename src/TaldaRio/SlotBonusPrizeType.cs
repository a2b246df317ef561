namespace TaldaRio
{
	/// <summary>
	/// Enum representing types of bonus prizes.
	/// </summary>
	public enum SlotBonusPrizeType
	{
		/// <summary>
		/// Coins is 0, so an unset prize type reads as a coin prize.
		/// </summary>
		Coins,				//< Coins prize
		Multiplicator,		//< Multiplicatior prize
		Special,			//< Special prize
		Dead,				//< A dead prize (game over)
		Empty				//< Place for nothing
	}

	/// <summary>
	/// Types of special slot elements on walking bonus.
	/// </summary>
	public enum BonusSpecialMultiOptionsType
	{
		/// <summary>
		/// None is 0, so an unset option means no special field.
		/// </summary>
		None,				//< A null field
		FreeSpins,			//< Gain some more spins
		Bonus,				//< Jump into bonus game
		Special,			//< Special prize type
		Coins,				//< Special coin prize type
		WildExpandible,		//< Type for expanding wilds around win position
		WildReplace			//< Type for wild replacing win position
	}
}
