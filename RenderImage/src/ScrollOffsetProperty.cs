/*
 * Wraps a ScrollViewer's offset in a reactive property and offers two change streams, one for
 * scrolls started by the user through the scroll bars and one for changes made through SetValue.
 * SetValue updates the stored offset first, then scrolls the viewer.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Reactive;
using ControlExtensions;
using ReactiveUtility;

namespace RenderImage;

public class ScrollOffsetProperty : IDisposable
{
	private readonly ScrollViewer _scrollViewer;
	private readonly ReactiveProperty<Point> _offset;
	private readonly LockScope _lockScope = new ();
	
	public ScrollOffsetProperty(ScrollViewer scrollViewer, Point defaultOffset)
	{
		_scrollViewer = scrollViewer;
		_offset = new (defaultOffset);
	}
	
	private Point FromScrollViewer => new (_scrollViewer.HorizontalOffset, _scrollViewer.VerticalOffset);
	
	public IObservable<Point> ScrolledFromScrollBarAsObservable()
	{
		return _scrollViewer.ScrollChangedAsObservable()
			.Select(_ => FromScrollViewer)
			.Where(v => !v.Equals(_offset.Value));
	}
	
	public IObservable<Point> ScrolledFromValueAsObservable()
	{
		return _offset.ValueChangedAsObservable()
			.Where(_ => !_lockScope.Lock);
	}
	
	public Point Value => _offset.Value;

	public Size GetLimitSize()
	{
		return new (_scrollViewer.ScrollableWidth, _scrollViewer.ScrollableHeight);
	}
	
	public void SetValue(Point value, bool suppress)
	{
		using (suppress ? _lockScope.CreateLockScope() : Disposable.Empty)
		{
			_offset.SetValue(value);
		}
		_scrollViewer.SetScrollOffset(value);
		// Forces a layout pass so the deferred ScrollTo calls take effect at once and the viewer's
		// offsets are current right after SetValue.
		_scrollViewer.UpdateLayout();
	}

	public void Dispose()
	{
		_offset.Dispose();
	}
}
