/*
 * Serializable pair of a compare view's recovery data and its window setting. The KnownType
 * attributes let the serializer write and read the interface-typed recover field as either the
 * file or the folder compare recover type.
 */
using System.Runtime.Serialization;

namespace ImageDebugger;

[DataContract(Name = nameof(RecoverHistoryList), Namespace = "")]
[KnownType(typeof(FileCompareBinderRecover))]
[KnownType(typeof(FolderCompareBinderRecover))]
public class CompareRecoverSetting
{
	[DataMember(Name = nameof(Recover), IsRequired = true)]
	private readonly ICompareBinderRecover _recover;
	[DataMember(Name = nameof(WindowSetting), IsRequired = true)]
	private readonly RecoverWindowSetting _windowSetting;

	public CompareRecoverSetting(ICompareBinderRecover recover, RecoverWindowSetting windowSetting)
	{
		_recover = recover;
		_windowSetting = windowSetting;
	}

	public ICompareBinderRecover Recover => _recover;
	public RecoverWindowSetting WindowSetting => _windowSetting;
}
