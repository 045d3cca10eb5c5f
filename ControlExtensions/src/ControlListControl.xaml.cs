/*
 * Shows a titled list of controls bound to an array-like reactive property, with a plus/minus
 * counter that sets how many elements the list holds. Each value of the property clears the panel
 * and creates one control and binding per element. A counter change builds a list of the new
 * length and writes it back to the property, which then rebuilds the panel.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using ReactiveUtility;

namespace ControlExtensions;

/// <summary>
/// Interaction logic for ControlListControl.xaml
/// </summary>
public partial class ControlListControl : UserControl
{
	public string Title
	{
		set => TextBlockTitle.Text = value;
	}

	public ControlListControl()
	{
		InitializeComponent();
	}

	/// <summary>
	/// In the array form the list type is T[] itself, so enumerating and creating the list are
	/// identity and the count is Length.
	/// </summary>
	public IDisposable Bind<T>(
		IReactiveProperty<T[]> properties,
		IControlListElementFactory<T> elementFactory,
		Func<T, (UIElement, IDisposable)> createControlAndBind,
		Range<int> countRange) =>
		Bind(properties, elementFactory, createControlAndBind, countRange, l => l, l => l.Length, l => l);

	public IDisposable Bind<T, TList>(
		IReactiveProperty<TList> properties,
		IControlListElementFactory<T> elementFactory,
		Func<T, (UIElement, IDisposable)> createControlAndBind,
		Range<int> countRange,
		Func<TList, IEnumerable<T>> enumerate,
		Func<TList, int> getCount,
		Func<T[], TList> createList)
	{
		// Held as a double for the numeric counter and seeded once from the current list length.
		var countProperty = new ReactiveProperty<double>(getCount(properties.Value));

		// The element bindings, the counter binding, the count subscription and the count property
		// itself are all released by the one returned disposable; Skip(1) drops the first count
		// emission so only later counter changes rewrite the list.
		return new CompositeDisposable(
			properties.ValueChangedAsObservable().BindFromObservable(
				values =>
				{
					// Old controls go before the new set is added, so the panel shows only the
					// current value's elements.
					StackPanelCharts.Children.Clear();
					return new CompositeDisposable(
						enumerate(values)
							.Select(v =>
							{
								var (uiElement, bind) = createControlAndBind(v);
								StackPanelCharts.Children.Add(uiElement);
								return bind;
							}));
				}),
			NumericPlusMinusControlChartCount.Bind(
				countProperty,
				NumericalDecimalStyle.Zero,
				1,
				new Range<double>(countRange.Min, countRange.Max)),
			countProperty.ValueChangedAsObservable().Skip(1).Select(value => (int)Math.Round(value))
				.DistinctUntilChanged()
				.SubscribeWithCatch(count => properties.SetValue(createList(CreateNewElement(enumerate(properties.Value), count, elementFactory)))),
			countProperty);
	}

	private static T[] CreateNewElement<T>(IEnumerable<T> current, int count, IControlListElementFactory<T> factory)
	{
		var currentList = current.ToList();
		// An equal or shorter count keeps the first count elements. A longer count copies every
		// element and appends new ones built from the last element, or defaults when the list is
		// empty. Example: three items and count 5 give copies at 0 to 2, then CreateNew(3, last)
		// and CreateNew(4, last).
		return currentList.Count >= count
			? currentList.Take(count).Select((source, index) => factory.CreateCopy(index, source)).ToArray()
			: [
				.. currentList.Select((source, index) => factory.CreateCopy(index, source)),
				.. Enumerable.Range(currentList.Count, count - currentList.Count).Select(index => currentList.Any() ? factory.CreateNew(index, currentList.Last()) : factory.CreateDefault(index))
			];
	}
}
