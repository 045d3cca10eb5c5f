/*
 * Turns a stream of drag-drop events into arrays of dropped file paths, ordered with
 * NaturalStringComparer. Drops that carry no file list are filtered out.
 */
using ControlExtensions;
using System.Reactive.Linq;
using System.Windows;

namespace ImageDebugger;

public static class DragObservableExtensions
{
	public static IObservable<string[]> ToStringArrayObservable(this IObservable<System.Reactive.EventPattern<DragEventArgs>> observable)
	{
		return observable
			.Select(a =>
			{
				var e = a.EventArgs;
				return e.Data.GetDataPresent(DataFormats.FileDrop) ? e.Data.GetData(DataFormats.FileDrop) as string[] : null;
			})
			.Where(nullable => nullable != null)
			.Select(nullable => nullable!.OrderBy(f => f, new NaturalStringComparer()).ToArray());
	}
}
