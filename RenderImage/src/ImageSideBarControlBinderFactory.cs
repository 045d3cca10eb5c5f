/*
 * Maps each side-bar setting to a binder that builds one WPF control and wires it to the reactive
 * image properties, returning the control with one disposable for that wiring. ToControlBinder
 * picks the binder by the setting's exact runtime type. Each binder creates its control,
 * subscribes to selected-image changes, all-image changes or both, and passes each new value to a
 * bind call through BindFromObservable. The two difference binders also tie the control's
 * visibility to the difference image property. Every binder exposes a file selector, either
 * ImageSideBarControlFileSelectorAll or ImageSideBarControlFileSelectorOnlyDifference.
 */
using ControlExtensions;
using FileInterface;
using ImageInterface;
using ImageProcessScript;
using OpenCvSharp.WpfExtensions;
using ReactiveUtility;
using ReactiveUnit = System.Reactive.Unit;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;

namespace RenderImage;

public static class ImageSideBarControlBinderFactory
{
	/// <summary>
	/// The lookup uses setting.GetType(), so it matches only the exact listed types: a derived
	/// setting type or an unlisted one makes the indexer throw KeyNotFoundException, and a null
	/// setting throws on GetType. The dictionary is rebuilt on every call, and the chosen factory
	/// makes a new binder each time.
	/// </summary>
	public static IImageSideBarControlBinder ToControlBinder(this FileInterface.IImageSideBarControlSetting setting) => new Dictionary<Type, Func<IImageSideBarControlBinder>>
	{
		{ typeof(ImageSideBarControlSettingImageSummary), () => new ImageSideBarControlBinderImageSummary() },
		{ typeof(ImageSideBarControlSettingBrightnessRange), () => new ImageSideBarControlBinderBrightnessRange() },
		{ typeof(ImageSideBarControlSettingDifferenceSummary), () => new ImageSideBarControlBinderDifferenceSummary() },
		{ typeof(ImageSideBarControlSettingDifferenceColorMap), () => new ImageSideBarControlBinderDifferenceColorMap() },
		{ typeof(ImageSideBarControlSettingImageChart), () => new ImageSideBarControlBinderImageChart() },
		{ typeof(ImageSideBarControlSettingRegions), () => new ImageSideBarControlBinderRegions() },
		{ typeof(ImageSideBarControlSettingImageProcess), () => new ImageSideBarControlBinderImageProcess() },
	}[setting.GetType()]();

	/// <summary>
	/// Sets the control's Visibility from whether the current difference value is non-null, via
	/// ToVisibleOrCollapse, on every change; disposing the result stops updating it.
	/// </summary>
	private static IDisposable BindDifferenceControlVisibility(DisplayImageProperty displayImageProperty , UIElement control) => displayImageProperty.DifferenceImageProperty.ValueChangedAsObservable().SubscribeWithCatch(v => control.Visibility = (v is not null).ToVisibleOrCollapse());


	private class ImageSideBarControlBinderImageSummary : IImageSideBarControlBinder
	{
		public (UIElement control, IDisposable ControlBind) CreateControlAndBind(ImageFileProperty selectedFile, IReadonlyReactiveProperty<ImageCoreProperties> selectedImage, ImageFileProperties imageFileProperties, ImageFileViewProperties imageFileViewProperties, FileInterface.IImageSideBarControlSetting[] showSettings, SideBarLayoutSelector layoutSelector)
		{
			var control = new ImageInformationControl();
			// Each new selected image is bound as an original-image summary, using the original
			// footer and the original ROI selector.
			return (control, selectedImage.ValueChangedAsObservable().BindFromObservable(select => ImageSummaryBinder.BindImageSummary(
													control,
													ImageSummaryBindParameter.CreateOriginalImage(select.RenderImageProperty),
													select.DisplayImageProperty.OriginalRenderImageProperty.ImageTypeConverter.GetImageType(),
													imageFileViewProperties.SideBarProperty.ImageFooterProperty.OriginalFooterProperty,
													imageFileViewProperties,
													imageFileViewProperties.SideBarProperty.OriginalImageRoiSelector)
											)
					);
		}

		/// <summary>
		/// A new selector instance is returned on every read.
		/// </summary>
		public IImageSideBarControlFileSelector FileSelector => new ImageSideBarControlFileSelectorAll();
	}

	private class ImageSideBarControlBinderBrightnessRange : IImageSideBarControlBinder
	{
		public (UIElement control, IDisposable ControlBind) CreateControlAndBind(ImageFileProperty selectedFile, IReadonlyReactiveProperty<ImageCoreProperties> selectedImage, ImageFileProperties imageFileProperties, ImageFileViewProperties imageFileViewProperties, FileInterface.IImageSideBarControlSetting[] showSettings, SideBarLayoutSelector layoutSelector)
		{
			var control = new BrightnessRangeControl();
			return (control, selectedImage.ValueChangedAsObservable().BindFromObservable(
				select => control.Bind(select, ImageSummaryBindParameter.CreateOriginalImage(select.RenderImageProperty), imageFileViewProperties, showSettings.Contains(new ImageSideBarControlSettingImageSummary()) == false)));
		}

		public IImageSideBarControlFileSelector FileSelector => new ImageSideBarControlFileSelectorAll();
	}

	private class ImageSideBarControlBinderDifferenceSummary : IImageSideBarControlBinder
	{
		public (UIElement control, IDisposable ControlBind) CreateControlAndBind(ImageFileProperty selectedFile, IReadonlyReactiveProperty<ImageCoreProperties> selectedImage, ImageFileProperties imageFileProperties, ImageFileViewProperties imageFileViewProperties, FileInterface.IImageSideBarControlSetting[] showSettings, SideBarLayoutSelector layoutSelector)
		{
			var control = new ImageInformationControl();
			return (control, selectedImage.ValueChangedAsObservable().BindFromObservable(select =>
			{
				var displayProperty = select.DisplayImageProperty;
				// Binds the summary to the difference image property of the current selection,
				// using the difference ROI selector instead of the original one.
				var differenceObjDisposable = DifferenceImagePropertyBinder.Bind(
					displayProperty.DifferenceImageProperty,
					differenceImageProperty => ImageSummaryBinder.BindImageSummary(control,
																				ImageSummaryBindParameter.CreateDifference(differenceImageProperty, select.RenderImageProperty),
																				displayProperty.OriginalRenderImageProperty.ImageTypeConverter.GetImageType(),
																				imageFileViewProperties.SideBarProperty.ImageFooterProperty.OriginalFooterProperty,
																				imageFileViewProperties,
																				imageFileViewProperties.SideBarProperty.DifferenceRoiSelector)
					);
				var visibilityDisposable = BindDifferenceControlVisibility(displayProperty, control);

				// Both subscriptions are combined so that one disposal releases the summary
				// binding and the visibility binding together.
				return new CompositeDisposable(differenceObjDisposable, visibilityDisposable);
			}));
		}

		public IImageSideBarControlFileSelector FileSelector => new ImageSideBarControlFileSelectorOnlyDifference();
	}

	private class ImageSideBarControlBinderDifferenceColorMap : IImageSideBarControlBinder
	{
		public (UIElement control, IDisposable ControlBind) CreateControlAndBind(ImageFileProperty selectedFile, IReadonlyReactiveProperty<ImageCoreProperties> selectedImage, ImageFileProperties imageFileProperties, ImageFileViewProperties imageFileViewProperties, FileInterface.IImageSideBarControlSetting[] showSettings, SideBarLayoutSelector layoutSelector)
		{
			var control = new DifferenceColorMapControl();
			// Two levels of binding: the outer one fires when any image's core properties change,
			// and the inner one fires when the selection changes. The inner bind sees both the
			// current selection and the latest allImages.
			return (control, imageFileProperties.CorePropertiesChangedAsObservable().BindFromObservable(allImages =>
				selectedImage.ValueChangedAsObservable().BindFromObservable(select =>
				{
					// The flag is true when the difference-summary setting is not also shown,
					// compared by Equals against a new instance.
					var mapDisposable = control.Bind(select, allImages, imageFileViewProperties, showSettings.Contains(new ImageSideBarControlSettingDifferenceSummary()) == false);
					var visibilityDisposable = BindDifferenceControlVisibility(select.DisplayImageProperty, control);

					return new CompositeDisposable(mapDisposable, visibilityDisposable);
				})
			));
		}

		public IImageSideBarControlFileSelector FileSelector => new ImageSideBarControlFileSelectorOnlyDifference();
	}

	private class ImageSideBarControlBinderImageChart : IImageSideBarControlBinder
	{
		public (UIElement control, IDisposable ControlBind) CreateControlAndBind(ImageFileProperty selectedFile, IReadonlyReactiveProperty<ImageCoreProperties> selectedImage, ImageFileProperties imageFileProperties, ImageFileViewProperties imageFileViewProperties, FileInterface.IImageSideBarControlSetting[] showSettings, SideBarLayoutSelector layoutSelector)
		{
			var control = new ChartListControl();
			// Rebinds only when the core properties of all images change. selectedImage is passed
			// as a live property, so the chart control follows selection changes itself.
			return (control, imageFileProperties.CorePropertiesChangedAsObservable().BindFromObservable(
				allImages => control.Bind(
							allImages,
							selectedImage,
							layoutSelector.ChartLayoutSelector,
							imageFileViewProperties.SideBarProperty.ImageChartProperty,
							imageFileViewProperties.SideBarProperty.DataKeys,
							imageFileViewProperties.SideBarProperty.ImageRegionsProperty)));
		}

		public IImageSideBarControlFileSelector FileSelector => new ImageSideBarControlFileSelectorAll();
	}

	private class ImageSideBarControlBinderRegions:IImageSideBarControlBinder
	{
		public (UIElement control, IDisposable ControlBind) CreateControlAndBind(ImageFileProperty selectedFile, IReadonlyReactiveProperty<ImageCoreProperties> selectedImage, ImageFileProperties imageFileProperties, ImageFileViewProperties imageFileViewProperties, FileInterface.IImageSideBarControlSetting[] showSettings, SideBarLayoutSelector layoutSelector)
		{
			var control = new RegionsPropertyControl();

			// Rebinds the regions control to the shared regions property each time the selection
			// changes.
			return (control, selectedImage.ValueChangedAsObservable().BindFromObservable(select => control.Bind(imageFileViewProperties.SideBarProperty.ImageRegionsProperty, select)));
		}


		public IImageSideBarControlFileSelector FileSelector => new ImageSideBarControlFileSelectorAll();
	}

	/// <summary>
	/// Rebinds to the file of each selected image, matched on cell path and display path; a
	/// reprocess of the same file keeps the binding.
	/// </summary>
	private class ImageSideBarControlBinderImageProcess : IImageSideBarControlBinder
	{
		public (UIElement control, IDisposable ControlBind) CreateControlAndBind(ImageFileProperty selectedFile, IReadonlyReactiveProperty<ImageCoreProperties> selectedImage, ImageFileProperties imageFileProperties, ImageFileViewProperties imageFileViewProperties, FileInterface.IImageSideBarControlSetting[] showSettings, SideBarLayoutSelector layoutSelector)
		{
			var control = new ImageProcessEditControl();

			return (control, selectedImage.ValueChangedAsObservable()
				.Select(select => imageFileProperties.FileProperties.First(f =>
					f.CellPath.Equals(select.CellPath) && f.DisplayFilePath.Equals(select.DisplayFilePath)))
				.DistinctUntilChanged()
				.BindFromObservable(file => control.Bind(imageFileViewProperties, file)));
		}


		/// <summary>
		/// A new all-files selector is returned on every read.
		/// </summary>
		public IImageSideBarControlFileSelector FileSelector => new ImageSideBarControlFileSelectorAll();
	}
}
