/*
 * Tags a property with the field id and value type that GenericSerializer uses.
 */
using System;

namespace PXtractorLibrary.Serializable;

[AttributeUsage(AttributeTargets.Property)]
public class PropertyIdAttribute : Attribute
{
    public uint Id { get; set; }
    public PX_VALUE_TYPE ValueType { get; set; }
}
