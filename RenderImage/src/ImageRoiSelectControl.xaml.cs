/*
 * Binds the ROI combo box to a property whose set of selectable ROIs can change. On each new set,
 * the combo box is rebuilt with the first selector as the default, and each item's text follows
 * that selector's name property.
 */
using ControlExtensions;
using ImageInterface;
using ReactiveUtility;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Controls;

namespace RenderImage
{
	public partial class ImageRoiSelectControl
	{
		public ImageRoiSelectControl()
		{
			InitializeComponent();
		}

		public IDisposable Bind(RoiSelectProperty roiSelectProperty)
		{
			return roiSelectProperty.SelectableRoiProperty.ValueChangedAsObservable().BindFromObservable(selectable =>
			{
				// ToDictionary throws if two entries share the same RoiSelector.
				var roiSelectorToNames = selectable.AllRoiSelectorWithNames.ToDictionary(r => r.RoiSelector, r => r.NameProperty);
				// Collects the per-item name subscriptions created below, so they are disposed
				// together with the combo box binding for this ROI set.
				var composite = new CompositeDisposable();
				return new CompositeDisposable
					(
						ComboBoxRoiSelector.BindComboBox(
							roiSelectProperty.RoiSelectorProperty, 
							SelectableItemGetterFactory.CreateForFirstDefault(selectable.AllRoiSelectorWithNames.Select(r => r.RoiSelector).ToArray()),
							s =>
							{
								var item = new ComboBoxItem();
								// Renaming an ROI updates the item's content in place, without
								// rebuilding the combo box.
								var binder = roiSelectorToNames[s].ValueChangedAsObservable().SubscribeWithCatch(name => {
									item.Content = name;
								});
								composite.Add(binder);
								return item;
							}
							),
						Disposable.Create(() => composite.Dispose())
					);
			});
		}
	}
}
