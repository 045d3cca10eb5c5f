/*
 * Builds the full key catalogue for the image view. It holds fixed keys for file, image and
 * display settings, a range key with Min and Max children, and two image key sets. OriginalSet
 * combines the shared information keys, a current-view region set with the "CurrentView" id and
 * name, and a region list built from the observed data region keys. DifferenceSet is OriginalSet
 * copied with the "Difference" id and name, so it reads the same sources but has its own derived
 * keys.
 */
using System.Reactive.Disposables;
using ControlExtensions;
using ImageInterface;
using ReactiveUtility;
using Properties = ImageDebuggerResource.Properties;

namespace DataKeyValue;

public class DataKeys :
	IDisposable
{
	private readonly IReadonlyReactiveProperty<DisposableList<DataRegionKey>> _dataRegionKeys;
	private readonly DataKeyInformationSet _information;

	public readonly DataKey FolderName = new("FolderName", Properties.Resources.Text_FolderName.ToProperty());
	public readonly DataKey FileName = new("FileName", Properties.Resources.Text_FileName.ToProperty());
	public readonly DataKey FullImage = new("FullImage", Properties.Resources.Text_FullImage.ToProperty());
	public readonly DataKeySizeSet Size = DataKeySizeSet.CreateNew();
	public readonly DataKey BitLength = new("BitLength", Properties.Resources.Text_BitLength.ToProperty());
	public readonly DataKey Channels = new("Channels", Properties.Resources.Text_Channels.ToProperty());

	/// <summary>
	/// Kept private: callers see only the Min and Max keys derived from it.
	/// </summary>
	private readonly DataKey _range = new("Range", Properties.Resources.Text_BrightnessContrast.ToProperty());

	public DataKey RangeMin { get; }

	public DataKey RangeMax { get; }

	public readonly DataKey Difference = new("DifferenceImage", Properties.Resources.Text_DifferenceImage.ToProperty());
	public readonly DataKey DifferenceBlendRatio = new("DifferenceBlendRatio", Properties.Resources.Text_BlendRatio.ToProperty());
	public readonly DataKey DifferenceColorMapRange = new("DifferenceColorMapRange", Properties.Resources.Text_ColorMapRange.ToProperty());
	public readonly DataKey DifferenceGradation = new("DifferenceGradation", Properties.Resources.Text_Gradation.ToProperty());

	public DataKeyImageSet OriginalSet { get; }
	public DataKeyImageSet DifferenceSet { get; }

	public DataKeys(
		IReadonlyReactiveProperty<DisposableList<DataRegionKey>> dataRegionKeys,
		ImageSummaryKeysProperty imageSummaryKeysProperty)
	{
		_dataRegionKeys = dataRegionKeys;

		// A field initializer cannot read another instance field, so the keys derived from _range
		// are created in the constructor.
		RangeMin = _range.AddAfter("Min", Properties.Resources.Text_Min.ToProperty());
		RangeMax = _range.AddAfter("Max", Properties.Resources.Text_Max.ToProperty());

		// This base instance goes into OriginalSet as is, and it is also the source from which the
		// current-view and per-region information keys are derived.
		_information =
			new DataKeyInformationSet(
				new DataKey("Histogram", Properties.Resources.Text_Histogram.ToProperty()),
				new DataKeySummarySet(imageSummaryKeysProperty, k => k.CreateColorValueSet(), Disposable.Empty),
				Disposable.Empty);

		OriginalSet =
			new DataKeyImageSet(
				_information,

				new DataKeyRegionSet(
					new ImageCurrentRoiSelector(),

					new DataKey("FullWithCurrentRoi", Properties.Resources.Text_CurrentView_ImageWithRegion.ToProperty()),

					new DataKey("CurrentView", Properties.Resources.Text_CurrentViewImage.ToProperty()),

					Size.AddBefore("CurrentView", Properties.Resources.Text_CurrentViewShort.ToProperty(), true),

					_information.AddBefore("CurrentView", Properties.Resources.Text_CurrentViewShort.ToProperty(), true),

					Disposable.Empty),

				DataKeyRegionSetList.CreateDefault(_dataRegionKeys, Size, _information),

				Disposable.Empty);

		// Passing true gives the new set ownership of this freshly created name property.
		DifferenceSet = OriginalSet.AddBefore("Difference", Properties.Resources.Text_Difference.ToProperty(), true);
	}

	public void Dispose()
	{
		// The data region keys passed in are disposed here too, so this object takes ownership of
		// them.
		_dataRegionKeys.Dispose();
		FolderName.Dispose();
		FileName.Dispose();
		FullImage.Dispose();
		Size.Dispose();
		BitLength.Dispose();
		Channels.Dispose();
		_range.Dispose();
		_information.Dispose();
		Difference.Dispose();
		DifferenceBlendRatio.Dispose();
		DifferenceColorMapRange.Dispose();
		DifferenceGradation.Dispose();
		RangeMin.Dispose();
		RangeMax.Dispose();
		OriginalSet.Dispose();
		DifferenceSet.Dispose();
	}
}
