/*
 * Turns an arbitrary object graph into a PXObject tree by reflection. Each public property tagged
 * with PropertyIdAttribute becomes either a typed field or a nested child object, depending on the
 * attribute's ValueType. Serialize starts a shared index counter at 0, and
 * PopulatePXObjectFromObject recurses with that counter passed by ref. Each object and each field
 * takes the next index, matching the one-index-per-record numbering of the binary format. Children
 * receive their parent's PXObject and index, so the result can be handed to
 * PXObjectBinarySerializer.
 */
using System;
using System.Linq;
using System.Reflection;

namespace PXtractorLibrary.Serializable;

public class GenericSerializer
{
    public PXObject Serialize(object sourceObject)
    {
        int index = 0;
        // The root gets index 0. After the call, index holds the number of indices used, and that
        // count is discarded.
        return PopulatePXObjectFromObject(sourceObject, ref index);
    }

    /// <summary>
    /// Builds one PXObject for sourceObject and advances nextIndex past it, its fields and all its
    /// descendants. attributeId is the tagging property's Id, which is 0 for the root and for list
    /// items. A null parentObject marks a root, recorded with parent index -1.
    /// </summary>
    private PXObject PopulatePXObjectFromObject(object sourceObject, ref int nextIndex, uint attributeId = 0, PXObject parentObject = null)
    {
        PXObject output;

        if (parentObject != null)
        {
            output = new PXObject(nextIndex, parentObject.Index, parentObject, attributeId);
        }
        else
        {
            output = new PXObject(nextIndex, -1, null, attributeId);
        }

        // The object claims its own index before any field or child, so its children always get
        // higher indices than it has.
        nextIndex += 1;

        var properties = sourceObject.GetType().GetProperties();
        foreach (var propertyInfo in properties)
        {
            // Properties without the attribute are ignored entirely.
            if (propertyInfo.GetCustomAttributes(typeof(PropertyIdAttribute), false).FirstOrDefault() is PropertyIdAttribute propertyIdAttribute)
            {
                var value = propertyInfo.GetValue(sourceObject);

                var pxPropertyId = propertyIdAttribute.Id;

                // A null property value produces neither a field nor a child, and it uses no
                // index.
                if (value != null)
                {
                    PXValue? pxValue = null;

                    switch (propertyIdAttribute.ValueType)
                    {
                        case PX_VALUE_TYPE.PX_VALUE_INT:
                            // Each cast unboxes the property value, so the property's runtime type
                            // must match the declared ValueType exactly. For example, an int
                            // property tagged PX_VALUE_UINT throws InvalidCastException.
                            pxValue = new PXValue((int)value);
                            break;
                        case PX_VALUE_TYPE.PX_VALUE_UINT:
                            {
                                // A zero uint is left out: continue moves on to the next property,
                                // so no field is added and no index is used.
                                if ((uint)value == 0)
                                {
                                    // skip zeroes
                                    continue;
                                }
                                else
                                {
                                    pxValue = new PXValue((uint)value);
                                    break;
                                }
                            }
                        case PX_VALUE_TYPE.PX_VALUE_FLOAT:
                            pxValue = new PXValue((float)value);
                            break;
                        case PX_VALUE_TYPE.PX_VALUE_BOOL:
                            pxValue = new PXValue((bool)value);
                            break;
                        case PX_VALUE_TYPE.PX_VALUE_UINT16:
                            pxValue = new PXValue((ushort)value);
                            break;
                        case PX_VALUE_TYPE.PX_VALUE_UINT8:
                            pxValue = new PXValue((byte)value);
                            break;
                        case PX_VALUE_TYPE.PX_VALUE_STRING:
                            pxValue = new PXValue((string)value, false);
                            break;
                        case PX_VALUE_TYPE.PX_VALUE_VECTOR2:
                        case PX_VALUE_TYPE.PX_VALUE_VECTOR2_I:
                            // Both vector2 kinds are built from a float Vector2.
                            pxValue = new PXValue((System.Numerics.Vector2)value);
                            break;
                        case PX_VALUE_TYPE.PX_VALUE_VECTOR3:
                            pxValue = new PXValue((System.Numerics.Vector3)value);
                            break;
                        case PX_VALUE_TYPE.PX_VALUE_VECTOR4:
                            pxValue = new PXValue((System.Numerics.Vector4)value);
                            break;
                        case PX_VALUE_TYPE.PX_VALUE_QUATERNION:
                            pxValue = new PXValue((System.Numerics.Quaternion)value);
                            break;
                        case PX_VALUE_TYPE.PX_VALUE_UNKNOWN:
                            {
                                // With Id 0 the value is treated as a sequence, and each item
                                // becomes a child object with attributeId 0. The
                                // IEnumerable<object> cast only succeeds for sequences of
                                // reference types. Any other Id makes the value a single child
                                // object carrying that Id.
                                if (pxPropertyId == 0)
                                {
                                    // handle child object lists
                                    foreach (var item in (System.Collections.Generic.IEnumerable<object>)value)
                                    {
                                        var childPXObject = PopulatePXObjectFromObject(item, ref nextIndex, pxPropertyId, output);
                                        output.AddChildObject(childPXObject);
                                    }
                                }
                                else
                                {
                                    var childPXObject = PopulatePXObjectFromObject(value, ref nextIndex, pxPropertyId, output);
                                    output.AddChildObject(childPXObject);
                                }

                                break;
                            }
                        // Value types without a case here, such as dates, cannot be serialized by
                        // this method.
                        default:
                            throw new NotImplementedException();
                    }

                    // The child-object cases leave pxValue null, because the recursive call has
                    // already taken their indices.
                    if (pxValue != null)
                    {
                        var pxObjectField = new PXObjectField(pxPropertyId, pxValue);
                        output.AddField(pxObjectField);
                        // Each field is written as its own record, so it uses an index too.
                        nextIndex += 1;
                    }
                }
            }
        }

        return output;

    }


}
