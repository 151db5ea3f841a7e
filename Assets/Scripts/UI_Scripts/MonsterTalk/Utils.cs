/*
 * Joins a list of lists into one new list, keeping their order.
 */
using System.Collections.Generic;

public static class Utils
{
	public static List<T> Flatten<T>(List<List<T>> lists)
	{
		List<T> all = new List<T>();
		foreach (List<T> l in lists)
			all.AddRange(l);
		return all;
	}
}
