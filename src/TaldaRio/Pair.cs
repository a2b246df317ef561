/*
 * A mutable pair holding two values of any types.
 */
namespace TaldaRio
{
	public class Pair<TFirst, TSecond>
	{
		public TFirst First;
		public TSecond Second;

		public Pair(TFirst first, TSecond second)
		{
			First = first;
			Second = second;
		}
	}
}
