/*
 * Identifies a variable by a string that is serialized as "Id". New ids are fresh GUID strings,
 * while OriginalImage uses a fixed name, so ids compare by value rather than by reference.
 */
using System;
using System.Runtime.Serialization;

namespace ImageProcess
{
    [DataContract(Namespace = "", Name = nameof(ImageProcessVariableId))]
    public class ImageProcessVariableId
    {
        [DataMember(Name = "Id", IsRequired = true)]
        private readonly string _id;

        private ImageProcessVariableId(string id)
        {
            _id = id;
        }

        public static ImageProcessVariableId CreateNew()
        {
            return new ImageProcessVariableId(Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Each access returns a new instance, but all of them are equal by id.
        /// </summary>
        public static ImageProcessVariableId OriginalImage => new ImageProcessVariableId(nameof(OriginalImage));

        protected bool Equals(ImageProcessVariableId other)
        {
            return _id == other._id;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so a derived type's instance never equals a
            // base instance even with the same id.
            if (obj.GetType() != GetType()) return false;
            return Equals((ImageProcessVariableId)obj);
        }

        public override int GetHashCode()
        {
            // The hash comes from the same string that Equals compares, so equal ids hash alike.
            return _id.GetHashCode();
        }
    }
}
