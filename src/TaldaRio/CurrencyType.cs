namespace TaldaRio
{
	/// <summary>
	/// Enum for all currency types over talsavik games.
	/// </summary>
	public enum CurrencyType
	{
		Coins,							//< The default currency in most of talsavik games. Project can overload this type for specific currencies.
		Credits,						//< Banking credits for the next spin
		Exp,							//< User experience is increasing the user level / type
		ItemPack,						//< Item pack type. Generally there are transactions of hard currencies.
		Subscription,					//< Transactions for subscripted monthly service. Most of detection is done by the receipt itself.
		/// <summary>
		/// Points is pinned to 254, while the other members run from 0 to 4. Members inserted
		/// before Points continue at 5 and do not collide with it.
		/// </summary>
		Points = 254					//< Points currency type. Generally just for database like sql transactions.
	}
}
