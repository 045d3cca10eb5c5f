/*
 * Binds the region settings panel: a list control edits the region dictionary, and each entry gets
 * its own RegionKindEditControl bound to that entry's key, its name property and the selected
 * image. Two check boxes are bound to the synchronize and show-in-image settings. The nested
 * factory supplies new, default and copied list entries keyed by their position in the list.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using FileInterface;
using ImageInterface;
using ReactiveUtility;
using ControlExtensions;

namespace RenderImage
{
	/// <summary>
	/// RegionsPropertyControl.xaml の相互作用ロジック
	/// </summary>
	public partial class RegionsPropertyControl
	{
		public RegionsPropertyControl()
		{
			InitializeComponent();
		}
		
		public IDisposable Bind(ImageRegionsProperty imageRegionsProperty, ImageCoreProperties selectedImage)
		{
			return new CompositeDisposable(
				ControlListControl.Bind(imageRegionsProperty.RegionDictionaryProperty, new RegionElementFactory(), p =>
				{
					RegionKindEditControl control = new ();
					// Pairs the new edit control with its binding disposable, so the list control
					// can release the binding when the entry goes away.
					return new (control, control.Bind(p.Key, p.Value, selectedImage));
				}, new Range<int>(0, 10)),
				CheckBoxSynchronize.ToCheckable().BindCheckable(imageRegionsProperty.Synchronize),
				CheckBoxShowInImage.ToCheckable().BindCheckable(imageRegionsProperty.ShowInImage));
		}

		private class RegionElementFactory : IControlListElementFactory<KeyValuePair<RegionKey, IReactiveProperty<RegionName>>>
		{
			public KeyValuePair<RegionKey, IReactiveProperty<RegionName>> CreateNew(
				int index,
				KeyValuePair<RegionKey, IReactiveProperty<RegionName>> currentLast)
			{
				// A new entry ignores the current last entry and is the same as a default one for
				// its index.
				return CreateDefault(index);
			}

			public KeyValuePair<RegionKey, IReactiveProperty<RegionName>> CreateDefault(int index)
			{
				// The key comes from the entry's position in the list, and the default name is
				// derived from that key.
				var regionKey = RegionKey.FromIndex(index);
				return new KeyValuePair<RegionKey, IReactiveProperty<RegionName>>(
					regionKey,
					new ReactiveProperty<RegionName>(RegionName.GetDefaultRegionKind(regionKey)));
			}

			public KeyValuePair<RegionKey, IReactiveProperty<RegionName>> CreateCopy(int index,
				KeyValuePair<RegionKey, IReactiveProperty<RegionName>> source)
			{
				// The copy receives a key for its own index and a fresh property holding the
				// source's current name, so later edits to one entry don't affect the other.
				return new KeyValuePair<RegionKey, IReactiveProperty<RegionName>>(
					RegionKey.FromIndex(index),
					new ReactiveProperty<RegionName>(source.Value.Value));
			}
		}
	}
}
