/*
 * Percentile input: binds a plus/minus numeric control to the given value with zero decimal places
 * and a range of 0 to 100.
 */
using ReactiveUtility;
using ControlExtensions;
using System;
using System.Windows.Controls;

namespace RenderImage
{
    public partial class ImagePercentileControl : UserControl
    {
        public ImagePercentileControl() {
            InitializeComponent();
        }

        public IDisposable Bind( IReactiveProperty<double> value ) {

            return NumericPlusMinusControl.Bind( value, NumericalDecimalStyle.Zero, 1, new Range<double>( 0, 100 ) );
        }
    }
}
