/*
 * Gathers the image file properties of a set of FileContentPropertySet sources and publishes them
 * once none is still loading. CreateFileList builds a new list each time the displayed items
 * change. It keeps only the displayed properties, in display order.
 */
using FileInterface;
using ReactiveUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using RenderImage;
using ControlExtensions;

namespace ImageDebugger
{
    //表示対象のファイルプロパティ一覧
    public class FilePropertyList : IDisposable
    {
        private readonly ReactiveProperty<ImageFileProperty[]> _subject;
        private readonly IDisposable _bind;
        public FilePropertyList(IReadonlyReactiveProperty<FileContentPropertySet>[] properties)
        {
            _subject = new([]);
            // On any change of any source, the list is emptied. The content properties of all
            // sources are then collected again and observed.
            _bind = properties.Select(p => p.ValueChangedAsObservable()).Merge().BindFromObservable((a) =>
            {
                // Emptying first means observers see no images while the new contents load.
                _subject.SetValue([]);
                var contentProperties = properties.SelectMany(p => p.Value.FileContentProperties.Select(f => f.ContentProperty)).ToArray();
                // A value is pushed only when no entry is a LoadingFileContentProperty, and
                // entries that are not ImageFileProperty are dropped. With three entries and one
                // still loading, nothing is pushed; once it loads, two images and one other file
                // push an array of two.
                return contentProperties.Select(f => f.ValueChangedAsObservable()).Merge().Select(_ => contentProperties.Select(p => p.Value).ToArray()).
                    Where((fs) => fs.All(f => f is not LoadingFileContentProperty)).
                    SubscribeWithCatch((fs) => _subject.SetValue(fs.OfType<ImageFileProperty>().ToArray()));
            });
        }
        public IObservable<ImageFileProperties> ImageFileChangeAsObservable()
        {
            // The array comparer keeps a list equal to the previous one from reaching subscribers
            // again.
            return _subject.ValueChangedAsObservable().DistinctUntilChanged(new ArrayEqualityComparer<ImageFileProperty>()).Select(p => new ImageFileProperties(p));
        }

        public void Dispose()
        {
            _bind.Dispose();
            _subject.Dispose();
        }
        public static IReadonlyReactiveProperty<FilePropertyList> CreateFileList<TProperty>(TProperty[] properties, IReadonlyReactiveProperty<TProperty[]> displayProperties)
            where TProperty : class, IFileComparableProperty
        {
            return displayProperties.ToReadonlyReactivePropertyForDisposable(d =>
            {
                var displayPropertyDictionary = d.Select((p, i) => new KeyValuePair<TProperty, int>(p, i)).ToDictionary(v => v.Key, v => v.Value);
                // Only displayed properties are kept, ordered by display index: properties A, B, C
                // shown as C, A give C then A. ToDictionary throws if the same property appears
                // twice in the display list.
                return new FilePropertyList(properties.Where(p => displayPropertyDictionary.ContainsKey(p)).OrderBy(p => displayPropertyDictionary[p]).Select(p => p.FileProperty).ToArray());
            });
        }

    }
}
