/*
 * Adds Pop to lists: it removes and returns the last item, or default(T) for a null or empty list.
 */
using System.Collections.Generic;

namespace ListExt
{
	public static class ListExtension
	{
		public static T Pop<T>(this List<T> list)
		{
			if(list == null || list.Count == 0)
				return default(T);
			
			T lastObject = list[list.Count - 1];
			list.RemoveAt(list.Count - 1);
			return lastObject;
		}	
	}
}
