/*
 * Lets the user drag a region rectangle over an image, either moving it or resizing it from an
 * edge or corner. When a drag starts, GetDragAction picks an edit selector. A point-only region
 * can only be moved. For other regions, where the mouse was pressed inside the element decides,
 * per axis, whether the start edge, the end edge or neither changes. On each drag step,
 * RectangleDragAction turns the canvas offset into image units and asks the selector for a new
 * rectangle based on the one read at mouse down. It then writes that rectangle to the reactive
 * property. Moves keep the rectangle inside the image, and resizes keep each side at least 1 long.
 */
using System.Windows;
using System.Windows.Input;
using ImageInterface;
using ReactiveUtility;
using Rect = OpenCvSharp.Rect;
using Point = OpenCvSharp.Point;
using Size = OpenCvSharp.Size;

namespace RenderImage
{
    public class RectangleActionGetter : IMouseDragActionGetter<Rect>
    {
        private readonly IReactiveProperty<Rect> _rectProperty;
        /// <summary>
        /// The converter is fetched through this delegate each time a drag starts, so every drag
        /// uses the canvas-to-image scale current at its mouse down.
        /// </summary>
        private readonly Func<ImageCanvasSizeConverter> _getSizeConverter;
        private readonly Size _imageSize;
        private readonly IRegionType _regionType;
        private readonly IRectangleEditSelectorFactory _rectEditSelectorFactory;

        public RectangleActionGetter(IReactiveProperty<Rect> rectProperty, Func<ImageCanvasSizeConverter> getSizeConverter, Size imageSize, IRegionType regionType)
        {
            _rectProperty = rectProperty;
            _getSizeConverter = getSizeConverter;
            _imageSize = imageSize;
            _regionType = regionType;
            // The factory is fixed for the lifetime of this getter by the region type passed in
            // here.
            _rectEditSelectorFactory = regionType.IsOnlyPoint
                ? new RectangleEditSelectorFactoryMoveOnly()
                : new RectangleEditSelectorFactoryMoveAndResize();
        }

        public IMouseDragAction<Rect> GetDragAction(FrameworkElement element, MouseEventArgs args) =>
            new RectangleDragAction(_rectProperty, _regionType, _getSizeConverter(), _imageSize, _rectEditSelectorFactory.GetRectangleEditSelector(element, args));

        /// <summary>
        /// Chooses the resize behaviour for one axis from a 10-unit band at each end. With
        /// elementLength 100: position 5 gives Minus, 95 gives Plus (100 - 10 = 90 &lt;= 95), and
        /// 50 gives Null. With elementLength 10 or less the result is always Null, so such an
        /// element can only be moved. The start band is tested first, so where both bands overlap
        /// (length 15, position 7) Minus wins.
        /// </summary>
        private static IResizeValueGetter GetResizeValueGetter(double elementLength, double position)
        {
            var limitLength = 10;
            if (elementLength <= limitLength)
            {
                return new ResizeValueGetterNull();
            }

            if (position <= limitLength)
            {
                return new ResizeValueGetterMinus();
            }

            if (elementLength - limitLength <= position)
            {
                return new ResizeValueGetterPlus();
            }

            return new ResizeValueGetterNull();
        }

        private class RectangleEditSelectorFactoryMoveOnly : IRectangleEditSelectorFactory
        {
            public IRectangleEditSelector GetRectangleEditSelector(FrameworkElement element, MouseEventArgs args) => new RectangleEditSelectorMove();
        }

        private class RectangleEditSelectorFactoryMoveAndResize : IRectangleEditSelectorFactory
        {
            public IRectangleEditSelector GetRectangleEditSelector(FrameworkElement element, MouseEventArgs args)
            {
                var position = args.GetPosition(element);
                var resizeValueGetterX = GetResizeValueGetter(element.ActualWidth, position.X);
                var resizeValueGetterY = GetResizeValueGetter(element.ActualHeight, position.Y);
                // The interior (Null on both axes) acts as a move handle, a single edge resizes
                // one axis, and a corner resizes both.
                return resizeValueGetterX is ResizeValueGetterNull && resizeValueGetterY is ResizeValueGetterNull
                    ? new RectangleEditSelectorMove()
                    : new RectangleEditSelectorResize(resizeValueGetterX, resizeValueGetterY);
            }
        }

        private class RectangleEditSelectorMove : IRectangleEditSelector
        {
            /// <summary>
            /// Keeps the size and clamps the new top-left so the rectangle stays in the image. With
            /// an image width of 640 and a limit width of 540, Left 500 plus diff 80 gives 580,
            /// which is clamped to 540.
            /// </summary>
            public Rect GetNewRectangle(Rect original, Point diff, Size limitMoveSize, Size imageSize) =>
                new(new Point(
                        LimitIn(0, limitMoveSize.Width, original.Left + diff.X),
                        LimitIn(0, limitMoveSize.Height, original.Top + diff.Y)),
                    original.Size);

            public Cursor DraggingCursor => Cursors.SizeAll;
        }

        private class RectangleEditSelectorResize : IRectangleEditSelector
        {
            private readonly IResizeValueGetter _resizeValueGetterX;
            private readonly IResizeValueGetter _resizeValueGetterY;

            public RectangleEditSelectorResize(IResizeValueGetter resizeValueGetterX, IResizeValueGetter resizeValueGetterY)
            {
                _resizeValueGetterX = resizeValueGetterX;
                _resizeValueGetterY = resizeValueGetterY;
            }

            public Rect GetNewRectangle(Rect original, Point diff, Size limitMoveSize, Size imageSize)
            {
                // An axis whose getter is Null keeps its original location and length.
                var (x, width) = _resizeValueGetterX.GetLocationAndLength(original.Location.X, original.Width, diff.X, imageSize.Width);
                var (y, height) = _resizeValueGetterY.GetLocationAndLength(original.Location.Y, original.Height, diff.Y, imageSize.Height);
                return new Rect(new Point(x, y), new Size(width, height));
            }

            public Cursor DraggingCursor
            {
                get
                {
                    // Only the Y axis resizing gives a vertical cursor, and only X gives a
                    // horizontal one. The same getter type on both axes (both Minus for the
                    // top-left corner, both Plus for the bottom-right) gives the NW-SE diagonal,
                    // and mixed types give NE-SW.
                    if (_resizeValueGetterX is ResizeValueGetterNull)
                    {
                        return Cursors.SizeNS;
                    }

                    if (_resizeValueGetterY is ResizeValueGetterNull)
                    {
                        return Cursors.SizeWE;
                    }

                    return _resizeValueGetterX.GetType() == _resizeValueGetterY.GetType()
                        ? Cursors.SizeNWSE
                        : Cursors.SizeNESW;
                }
            }
        }

        private class ResizeValueGetterPlus : IResizeValueGetter
        {
            /// <summary>
            /// The start stays fixed and the length is clamped to [1, max - location]. Example:
            /// location 600, max 640, size 30, diff 50 gives 80, which is clamped to 40. If max -
            /// location is below 1, LimitIn returns 1.
            /// </summary>
            public (int, int) GetLocationAndLength(int originalLocation, int originalSize, int diff, int max) =>
                (originalLocation, LimitIn(1, max - originalLocation, originalSize + diff));
        }

        private class ResizeValueGetterMinus : IResizeValueGetter
        {
            public (int, int) GetLocationAndLength(int originalLocation, int originalSize, int diff, int max)
            {
                // The far edge (location + size) stays fixed while the start moves, clamped to [0,
                // far edge - 1] so the length stays at least 1. Example: location 100, size 50,
                // diff 70 gives 170, clamped to 149, so the length is 1. A diff of -150 gives -50,
                // clamped to 0, so the length is 150.
                var after = LimitIn(0, originalLocation + originalSize - 1, originalLocation + diff);
                return (after, originalLocation + originalSize - after);
            }
        }

        private class ResizeValueGetterNull : IResizeValueGetter
        {
            public (int, int) GetLocationAndLength(int originalLocation, int originalSize, int diff, int max) => (originalLocation, originalSize);
        }

        /// <summary>
        /// Math.Min is applied before Math.Max, so when min exceeds max the result is min.
        /// </summary>
        private static int LimitIn(int min, int max, int target) => Math.Max(min, Math.Min(max, target));

        private class RectangleDragAction : IMouseDragAction<Rect>
        {
            private readonly IReactiveProperty<Rect> _rectProperty;
            private readonly IRegionType _regionType;
            private readonly ImageCanvasSizeConverter _sizeConverter;
            private readonly Size _imageSize;
            private readonly IRectangleEditSelector _rectangleEditSelector;

            public RectangleDragAction(IReactiveProperty<Rect> rectProperty, IRegionType regionType, ImageCanvasSizeConverter sizeConverter, Size imageSize,
                IRectangleEditSelector rectangleEditSelector)
            {
                _rectProperty = rectProperty;
                _regionType = regionType;
                _sizeConverter = sizeConverter;
                _imageSize = imageSize;
                _rectangleEditSelector = rectangleEditSelector;
            }

            /// <summary>
            /// SetValueOnMouseDrag works from its value argument and the diff, not from a fresh
            /// read of the property.
            /// </summary>
            public Rect GetValueOnMouseDown() => _rectProperty.Value;

            public void SetValueOnMouseDrag(Rect value, Vector diff)
            {
                // The size the region type reports for the rectangle sets only the move limits. It
                // is not passed as the rectangle to edit.
                var rect = _regionType.GetRect(value);

                // The offset is converted per axis from canvas to image coordinates. The limit
                // size is how far the top-left may travel before the rectangle leaves the image.
                var newRect = _rectangleEditSelector.GetNewRectangle(
                    value, new Point(_sizeConverter.GetImageX(diff.X), _sizeConverter.GetImageY(diff.Y)),
                    new Size(_imageSize.Width - rect.Width, _imageSize.Height - rect.Height), _imageSize);
                _rectProperty.SetValue(newRect);
            }

            public Cursor DraggingCursor => _rectangleEditSelector.DraggingCursor;
        }

        private interface IRectangleEditSelector
        {
            Rect GetNewRectangle(Rect original, Point diff, Size limitMoveSize, Size imageSize);

            Cursor DraggingCursor { get; }
        }

        private interface IRectangleEditSelectorFactory
        {
            IRectangleEditSelector GetRectangleEditSelector(FrameworkElement element, MouseEventArgs args);
        }

        private interface IResizeValueGetter
        {
            (int, int) GetLocationAndLength(int originalLocation, int originalSize, int diff, int max);
        }
    }
}
