/*
 * Immutable pair of an OxyPlot marker type and its size.
 */
using OxyPlot;

namespace Chart
{
	public class MarkerStyles
	{
		private readonly MarkerType _type;
		private readonly int _size;

		public MarkerStyles(MarkerType type, int size)
		{
			_type = type;
			_size = size;
		}

		public MarkerType Type => _type;
		public int Size => _size;
	}
}
