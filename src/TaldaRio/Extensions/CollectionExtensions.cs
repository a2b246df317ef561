/*
 * Small sequence helpers: random pick, cross product, lowercase copy, enum name lists, and a call
 * that skips null or destroyed objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TaldaRio.Extensions
{
	public static class CollectionExtensions
	{
		public static T PickRandom<T>(this IList<T> list)
		{
			// Unity's int Range excludes its max, so the index is 0..Count-1; an empty list throws
			// on the index.
			return list[UnityEngine.Random.Range(0, list.Count)];
		}

		public static IEnumerable<Pair<A, B>> Product<A, B>(this IEnumerable<A> first, IEnumerable<B> second)
		{
			// Pairs come first-major: [1,2] with [a,b] gives (1,a), (1,b), (2,a), (2,b); second is
			// enumerated once per element of first.
			return first.SelectMany(a => second.Select(b => new Pair<A, B>(a, b)));
		}

		public static T GetFirstOrDefault<T>(this IEnumerable<T> items)
		{
			return items.FirstOrDefault();
		}

		public static List<string> ToLower(this IEnumerable<string> items)
		{
			return items.Select(s => s.ToLowerInvariant()).ToList();
		}

		/// <summary>Runs action when the object exists (a destroyed engine object counts as missing).</summary>
		public static void Map<T>(this T obj, Action<T> action) where T : class
		{
			UnityEngine.Object engineObject = obj as UnityEngine.Object;
			// A plain object only needs to be non-null; an engine object goes through its bool
			// test, which is false once destroyed.
			if (engineObject is null ? obj != null : engineObject) action(obj);
		}

		public static List<string> EnumNames(this Type enumType, bool distinct = false, bool sorted = false)
		{
			IEnumerable<string> names = Enum.GetNames(enumType);
			// Keeps one name per numeric value, the first that GetNames lists, so aliases
			// collapse.
			if (distinct) names = names.GroupBy(n => Convert.ToInt64(Enum.Parse(enumType, n))).Select(g => g.First());
			if (sorted) names = names.OrderBy(n => n, StringComparer.Ordinal);
			return names.ToList();
		}
	}
}
