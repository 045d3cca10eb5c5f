/*
 * Exposes a display file path as a chart file whose name is the path from the root and whose
 * equality and hash follow the path, so two instances for the same path compare equal and hash
 * alike.
 */
using Chart;
using ImageInterface;

namespace RenderImage
{
    public class ChartDisplayFile : IChartFile
    {
        private readonly DisplayFilePath _displayFilePath;

        public ChartDisplayFile(DisplayFilePath displayFilePath)
        {
            _displayFilePath = displayFilePath;
        }

        public string DisplayName
        {
            get { return _displayFilePath.GetPathFromRoot(); }
        }

        /// <summary>
        /// Delegates to DisplayFilePath.Equals; the public override reaches it only for objects of
        /// exactly the same type.
        /// </summary>
        protected bool Equals(ChartDisplayFile other)
        {
            return _displayFilePath.Equals(other._displayFilePath);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((ChartDisplayFile)obj);
        }

        public override int GetHashCode()
        {
            return _displayFilePath.GetHashCode();
        }
    }
}
