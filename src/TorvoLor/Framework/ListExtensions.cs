using System;
using System.Collections.Generic;

namespace TorvoLor.Framework
{
	public static class ListExtensions
	{
		private static readonly Random _random = new Random();

		/// <summary>
		/// An empty list gives the default value.
		/// </summary>
		public static T PickRandom<T>(this List<T> list)
		{
			return list.Count > 0 ? list[_random.Next(list.Count)] : default(T);
		}
	}
}
