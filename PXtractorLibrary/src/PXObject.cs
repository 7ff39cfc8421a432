/*
 * Tree node for parsed objects, with children keyed by index and fields keyed by field id.
 * AddChildObject places a new object under whichever node in the subtree has an index equal to the
 * new object's ParentIndex, searching depth-first. Lookups search by index through all
 * descendants, or by attribute id among direct children only. Field id 0 is treated as an array,
 * so repeated values with that id collect in one field's Values list. If all children have
 * attribute id 0, the parent counts as a collection.
 */
using PXtractorLibrary.Serializable;

namespace PXtractorLibrary
{
    public class PXObject
    {
        /// <summary>
        /// AddChildObject never sets ParentObject, so the caller supplies the parent here.
        /// IsCollectionItem depends on it.
        /// </summary>
        public PXObject(int index, int parentIndex, PXObject parentObject, uint attributeId)

        {
            Fields = new Dictionary<uint, PXObjectField>();
            ChildObjects = new Dictionary<int, PXObject>();
            Index = index;
            ParentObject = parentObject;
            ParentIndex = parentIndex;
            AttributeId = attributeId;
        }

        public int Index { get; set; }
        public int ParentIndex { get; set; }

        public PXObject? ParentObject { get; set; }

        public uint AttributeId { get; set; }

        public Dictionary<int, PXObject> ChildObjects { get; set; }

        public Dictionary<uint, PXObjectField> Fields { get; set; }

        /// <summary>
        /// Needs at least one child, and every child must have attribute id 0, so an object with no
        /// children is never a collection.
        /// </summary>
        public bool IsCollection => (ChildObjects.Count > 0 && ChildObjects.All(e => e.Value.AttributeId == 0));

        public bool IsCollectionItem => AttributeId == 0 && ParentObject != null && ParentObject.IsCollection;

        public void AddField(PXObjectField objectField)
        {
            // A repeated nonzero id is logged and dropped, so the first value wins.
            if (Fields.ContainsKey(objectField.FieldId))
            {
                if (objectField.FieldId != 0)
                {
                    Console.WriteLine($"FieldId '{objectField.FieldId}' has already been added to object {Index}");
                    return;
                }
                else
                {
                    // It's an array? add item to array.
                    Fields[objectField.FieldId].Values.Add(objectField.Value);

                    Console.WriteLine($"Added FieldId '{objectField.FieldId}' {objectField.Value.ValueType} to existing array in object {Index} {objectField.Value.StringValue}");
                }
            }
            else
            {
                if (objectField.FieldId != 0)
                {
                    Fields.Add(objectField.FieldId, objectField);
                }
                else
                {
                    // Start a new array holding this value.
                    var newField = new PXObjectField(objectField.FieldId, new List<PXValue> { objectField.Value });

                    Fields.Add(objectField.FieldId, newField);
                    Console.WriteLine($"Added FieldId '{objectField.FieldId}' {objectField.Value.ValueType} to NEW array in object {Index} {objectField.Value.StringValue}");
                }

            }
        }

        /// <summary>
        /// Returns true once the object is placed, and false if no node in this subtree has the
        /// parent index. The search stops at the first success, in dictionary order. Throws if that
        /// parent already has a child with the same index.
        /// </summary>
        public bool AddChildObject(PXObject newObject)
        {
            if (Index == newObject.ParentIndex)
            {
                if (ChildObjects.ContainsKey(newObject.Index))
                {
                    throw new Exception($"ObjectId '{newObject.Index}' has already been added to object {Index}");
                }
                else
                {
                    ChildObjects.Add(newObject.Index, newObject);
                    return true;
                }
            }
            else
            {
                // It's not us, pass it down...
                foreach (var childObject in ChildObjects)
                {
                    if (childObject.Value.AddChildObject(newObject))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Depth-first search that checks each child before its descendants. The object itself is
        /// never matched.
        /// </summary>
        public PXObject? GetChildByIndex(int index)
        {
            foreach (var childObject in ChildObjects)
            {
                if (childObject.Value.Index == index)
                {
                    return childObject.Value;
                }

                var subLevelObject = childObject.Value.GetChildByIndex(index);

                if (subLevelObject != null)
                {
                    return subLevelObject;
                }
            }

            return null;
        }

        /// <summary>
        /// Checks direct children only and returns the first match in dictionary order, or null.
        /// </summary>
        public PXObject? GetChildById(uint fieldId)
        {
            foreach (var childObject in ChildObjects)
            {
                if (childObject.Value.AttributeId == fieldId)
                {
                    return childObject.Value;
                }
            }

            return null;
        }

        public List<PXObject> GetChildrenById(uint fieldId)
        {
            List<PXObject> childObjects = new List<PXObject>();

            foreach (var childObject in ChildObjects)
            {
                if (childObject.Value.AttributeId == fieldId)
                {
                    childObjects.Add(childObject.Value);
                }
            }

            return childObjects;
        }

        /// <summary>
        /// Scans the fields instead of using a key lookup; the result is the same because AddField
        /// keys every field by its FieldId.
        /// </summary>
        public PXValue? GetFieldById(UInt32 fieldId)
        {
            foreach (var field in Fields)
            {
                if (field.Value.FieldId == fieldId)
                {
                    return field.Value.Value;
                }
            }

            return null;
        }

        public override string ToString()
        {
            // AttributeId is printed as eight lowercase hex digits, so 255 shows as "0x000000ff".
            return $"Index:{Index} Parent:{ParentIndex} Id: 0x{AttributeId.ToString("X8").ToLower()}" + $" ChildCount:{ChildObjects.Count} FieldCount:{Fields.Count}";
        }
    }
}
