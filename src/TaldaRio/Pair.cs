namespace TaldaRio
{
	/// <summary>Two values kept together.</summary>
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
