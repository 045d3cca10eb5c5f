/*
 * An immutable four-value scalar with a channel count, stored as data contract fields. GetValues
 * exposes only the used values, in V0 to V3 order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace ImageProcess
{
    [DataContract(Namespace = "", Name = nameof(ImageProcessScalarSetting))]
    public class ImageProcessScalarSetting
    {
        /// <summary>
        /// Every member is required, so data missing any of the five fields fails to deserialize.
        /// </summary>
        [DataMember(Name = "V0", IsRequired = true)] private readonly double _v0;
        [DataMember(Name = "V1", IsRequired = true)] private readonly double _v1;
        [DataMember(Name = "V2", IsRequired = true)] private readonly double _v2;
        [DataMember(Name = "V3", IsRequired = true)] private readonly double _v3;
        [DataMember(Name = nameof(Channels), IsRequired = true)] private readonly int _channels;

        public ImageProcessScalarSetting(double v0, double v1, double v2, double v3, int channels)
        {
            _v0 = v0;
            _v1 = v1;
            _v2 = v2;
            _v3 = v3;
            _channels = channels;
        }

        public double V0 => _v0;
        public double V1 => _v1;
        public double V2 => _v2;
        public double V3 => _v3;
        public int Channels => _channels;

        public IEnumerable<double> GetValues()
        {
            // Take keeps the first Channels values. For example, 1 gives only V0 and 3 gives V0 to
            // V2; counts above 4 still give four values, and zero gives none.
            return new[] { _v0, _v1, _v2, _v3 }.Take(_channels);
        }

        /// <summary>
        /// Default has three zero channels; CreateDefault sets any other count.
        /// </summary>
        public static ImageProcessScalarSetting Default => CreateDefault(3);
        public static ImageProcessScalarSetting CreateDefault(int channels) => new ImageProcessScalarSetting(0, 0, 0, 0, channels);
    }
}
