/*
 * A queue that can also put an item at the front, by rebuilding itself.
 */
using System.Collections.Generic;

public class SoundsQueue<T> : Queue<T>
{
	public void InsertFirst(T item)
	{
		T[] array = ToArray();
		Clear();
		Enqueue(item);
		T[] array2 = array;
		foreach (T item2 in array2)
		{
			Enqueue(item2);
		}
	}
}
