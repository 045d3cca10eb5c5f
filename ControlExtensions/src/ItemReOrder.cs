/*
 * Moves the selected items as one block, in their original order, to a position given as an index
 * into the original array.
 */
namespace ControlExtensions;

public static class ItemReOrder
{
	public static T[] ReOrder<T>(T[] items, int[] selectedIndexes, int movePosition)
	{
		if (movePosition is < 0 || movePosition > items.Length)
			throw new ArgumentOutOfRangeException(nameof(movePosition));
		
		var selectedIndexHashSet = new HashSet<int>(selectedIndexes);
		var movedItems = selectedIndexes.Distinct().OrderBy(i => i).Select(i => items[i]).ToList();
		var remainingItems = new List<T>();
		for (var i = 0; i < items.Length; ++i)
		{
			if (!selectedIndexHashSet.Contains(i))
				remainingItems.Add(items[i]);
		}
		// Each selected index before movePosition moves the insert point left by one. For A to E
		// with 1 and 3 selected and movePosition 5, A, C and E remain, and B and D are inserted at
		// 3.
		var insertPosition = movePosition - selectedIndexes.Count(i => i < movePosition);
		insertPosition = Math.Clamp(insertPosition, 0, remainingItems.Count);
		remainingItems.InsertRange(insertPosition, movedItems);
		return remainingItems.ToArray();
	}
}
