/*
 * Class attribute carrying a PXClassID, which stays PXClassID.BASE unless Id is set where the
 * attribute is applied.
 */
using System;

namespace PXtractorLibrary.Serializable
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ClassIdAttribute : Attribute
    {
        private PXClassID id;

        public ClassIdAttribute()
        {
            id = PXClassID.BASE;
        }

        public PXClassID Id { get => id; set => id = value; }
    }
}
