/*
 * Keeps two positions, the image's own and one received from another source, both starting at the
 * same default. SetFromOtherPosition stores the received value and also copies it into the own
 * position. It does so inside a lock scope, and OwnPositionProperty passes values only while that
 * lock is not held, so it reports just positions set through UpdateOwnPosition. GetCurrentPosition
 * reflects both kinds of update.
 */
using ImageInterface;
using ReactiveUtility;
using System;
using System.Reactive.Linq;

namespace RenderImage
{
	public class ImageRenderSynchronizeProperty : IDisposable
	{
		public ImageRenderSynchronizeProperty(ImageRenderPosition defaultPosition)
		{
			_ownPositionProperty = new ReactiveProperty<ImageRenderPosition>(defaultPosition);
			_otherProperty = new ReactiveProperty<ImageRenderPosition>(defaultPosition);
		}

		private readonly ReactiveProperty<ImageRenderPosition> _ownPositionProperty;
		private readonly ReactiveProperty<ImageRenderPosition> _otherProperty;
		private readonly LockScope _ownPositionValueChangedLock = new();
		public ImageRenderPosition GetCurrentPosition() => _ownPositionProperty.Value;

		/// <summary>
		/// 画像的に値が変更されたときのプロパティ
		/// </summary>
		public IObservable<ImageRenderPosition> OwnPositionProperty => _ownPositionProperty.ValueChangedAsObservable().Where(_ => _ownPositionValueChangedLock.Lock == false);

		public void UpdateOwnPosition(ImageRenderPosition position) => _ownPositionProperty.SetValue(position);
		
		/// <summary>
		/// 他の値から受け取ったプロパティ
		/// </summary>
		public IObservable<ImageRenderPosition> FromOtherPositionProperty => _otherProperty.ValueChangedAsObservable();
		public void SetFromOtherPosition(ImageRenderPosition position)
		{
			_otherProperty.SetValue(position);
			// The own-position change made here happens while the lock is held, so
			// OwnPositionProperty filters it out; otherwise a received position would be
			// republished as if it had been set locally.
			using (_ownPositionValueChangedLock.CreateLockScope())
			{
				UpdateOwnPosition(position);
			}
		}

		public void Dispose()
		{
			_ownPositionProperty.Dispose();
			_otherProperty.Dispose();
		}

	}
}
