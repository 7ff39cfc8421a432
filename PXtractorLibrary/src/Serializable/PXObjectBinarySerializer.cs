/*
 * Writes a PXObject tree into the binary layout that PXObjectBinaryDeserializer reads: an 8-byte
 * header, one 12-byte record per object and per field, and then a data area. Records go to one
 * stream, while out-of-line values (long strings, vectors, arrays) go to a second stream. Each
 * such record stores its value's position in that second stream, which is appended after the
 * records at the end. WriteObject walks the tree depth-first, writing an object's record, then its
 * fields, then its children. The deserializer needs that order because it attaches fields to the
 * last container it read. The record count must be known before any record is written, so
 * CalculateObjectCount walks the tree first.
 */
using System;
using System.IO;
using System.Numerics;

namespace PXtractorLibrary.Serializable;

public class PXObjectBinarySerializer
{
    public void ToFile(PXObject pxObject, string filePath)
    {
        var blob = ToByteArray(pxObject);
        File.WriteAllBytes(filePath, blob);
    }

    /// <summary>
    /// Returns the whole file image. The tree's ParentIndex values are written as given, so they
    /// must already match the depth-first record order.
    /// </summary>
    public byte[] ToByteArray(PXObject pxObject)
    {
        using (var byteDataStream = new MemoryStream())
        using (var writer = new BinaryWriter(byteDataStream))
        using (var offsetDataStream = new MemoryStream())
        using (var offsetWriter = new BinaryWriter(offsetDataStream))
        {
            var objectCount = CalculateObjectCount(pxObject);

            // This is the same formula as the deserializer's data base: for 5 records, 12 * 5 + 8
            // = 68.
            var dataStart = 12 * objectCount + 8;

            // Extending the stream leaves the position at 0, so the header and records overwrite
            // this zeroed space. Once exactly objectCount records are written, the position sits
            // at dataStart, where the data area is appended.
            byteDataStream.SetLength(dataStart);

            // objectCount is a uint and 3 is an int, both 4 bytes. The reader takes the count as
            // Int32 and checks for the 3.
            writer.Write(objectCount);
            writer.Write(3);

            WriteObject(pxObject, writer, offsetWriter);
            // Offsets stored in records are relative to the start of the data area, which is why
            // it must begin right after the last record.
            writer.Write(offsetDataStream.ToArray());
            return byteDataStream.ToArray();
        }
    }

    private void WriteObject(PXObject pxObject, BinaryWriter writer, BinaryWriter offsetBinaryWriter)
    {
        // A container record holds the attribute id, the parent index (-1 for the root), a zero
        // value type, CONTAINER and two zero bytes.
        writer.Write(pxObject.AttributeId);
        writer.Write(pxObject.ParentIndex);

        writer.Write((byte)0); // value type is always 0 for PXObjects
        writer.Write((byte)PXObjectBinaryDeserializer.SERIALIZED_NODE_TYPE.CONTAINER);
        writer.Write((short)0);

        foreach (var kvp in pxObject.Fields)
        {
            // List fields are written as array content, whatever their element type.
            if (kvp.Value.IsList)
            {
                WriteArrayContentNode(kvp.Value, writer, offsetBinaryWriter);
                continue;
            }

            switch (kvp.Value.ValueType)
            {
                case PX_VALUE_TYPE.PX_VALUE_INT:
                case PX_VALUE_TYPE.PX_VALUE_UINT:
                case PX_VALUE_TYPE.PX_VALUE_FLOAT:
                case PX_VALUE_TYPE.PX_VALUE_BOOL:
                case PX_VALUE_TYPE.PX_VALUE_UINT16:
                case PX_VALUE_TYPE.PX_VALUE_UINT8:
                    {
                        WriteEmbeddedContentNode(kvp.Value, writer);
                        break;
                    }

                case PX_VALUE_TYPE.PX_VALUE_STRING:
                    {
                        // Up to 4 characters fit in the 4-byte slot of an embedded record. A
                        // 5-character string such as "abcde" goes to the data area instead.
                        if (kvp.Value.Value.StringValue.Length < 5)
                        {
                            WriteEmbeddedContentNode(kvp.Value, writer);
                            break;
                        }
                        WriteContentNode(kvp.Value, writer, offsetBinaryWriter);
                        break;
                    }
                case PX_VALUE_TYPE.PX_VALUE_VECTOR2:
                case PX_VALUE_TYPE.PX_VALUE_VECTOR3:
                case PX_VALUE_TYPE.PX_VALUE_VECTOR4:
                case PX_VALUE_TYPE.PX_VALUE_QUATERNION:
                case PX_VALUE_TYPE.PX_VALUE_VECTOR2_I:
                    {
                        WriteContentNode(kvp.Value, writer, offsetBinaryWriter);
                        break;
                    }

                default:
                    {
                        throw new NotImplementedException();
                    }
            }
        }

        // Children are written after all of this object's fields, because the deserializer adds
        // each field to the most recent container.
        foreach (var kvp in pxObject.ChildObjects)
        {
            WriteObject(kvp.Value, writer, offsetBinaryWriter);
        }
    }

    /// <summary>
    /// Appends the value to the data area and writes a CONTENT record whose slot holds the value's
    /// start offset within that area.
    /// </summary>
    private void WriteContentNode(PXObjectField field, BinaryWriter writer, BinaryWriter offsetBinaryWriter)
    {
        writer.Write(field.FieldId);

        // Captured before writing, so the record points at this value's length prefix.
        var position = offsetBinaryWriter.BaseStream.Position;

        switch (field.ValueType)
        {
            case PX_VALUE_TYPE.PX_VALUE_STRING:
                {
                    // A string is stored as a byte count that includes a terminating zero, then
                    // one byte per character (its low 8 bits), then the zero. "Hello" takes 4 + 5
                    // + 1 = 10 bytes, with a prefix of 6.
                    offsetBinaryWriter.Write(field.Value.StringValue.Length + 1);
                    foreach (var c in field.Value.StringValue.ToCharArray())
                    {
                        offsetBinaryWriter.Write((byte)c);
                    }
                    offsetBinaryWriter.Write((byte)0);
                    break;
                }
            case PX_VALUE_TYPE.PX_VALUE_VECTOR2:
            case PX_VALUE_TYPE.PX_VALUE_VECTOR2_I:
                {
                    // Vector values are prefixed with their size in bytes, 4 per float component:
                    // 8, 12 or 16.
                    offsetBinaryWriter.Write((uint)8);
                    offsetBinaryWriter.Write(field.Value.Vector2Value.X);
                    offsetBinaryWriter.Write(field.Value.Vector2Value.Y);
                    break;
                }
            case PX_VALUE_TYPE.PX_VALUE_VECTOR3:
                {
                    offsetBinaryWriter.Write((uint)12);
                    offsetBinaryWriter.Write(field.Value.Vector3Value.X);
                    offsetBinaryWriter.Write(field.Value.Vector3Value.Y);
                    offsetBinaryWriter.Write(field.Value.Vector3Value.Z);
                    break;
                }
            case PX_VALUE_TYPE.PX_VALUE_VECTOR4:
                {
                    offsetBinaryWriter.Write((uint)16);
                    offsetBinaryWriter.Write(field.Value.Vector4Value.X);
                    offsetBinaryWriter.Write(field.Value.Vector4Value.Y);
                    offsetBinaryWriter.Write(field.Value.Vector4Value.Z);
                    offsetBinaryWriter.Write(field.Value.Vector4Value.W);
                    break;
                }
            case PX_VALUE_TYPE.PX_VALUE_QUATERNION:
                {
                    offsetBinaryWriter.Write((uint)16);
                    offsetBinaryWriter.Write(field.Value.QuaternionValue.X);
                    offsetBinaryWriter.Write(field.Value.QuaternionValue.Y);
                    offsetBinaryWriter.Write(field.Value.QuaternionValue.Z);
                    offsetBinaryWriter.Write(field.Value.QuaternionValue.W);
                    break;
                }
            default:
                {
                    throw new NotImplementedException();
                }
        }


        // The id was written first; these writes complete the 12-byte record in the layout the
        // deserializer reads.
        writer.Write((uint)position);
        writer.Write((byte)field.ValueType);
        writer.Write((byte)PXObjectBinaryDeserializer.SERIALIZED_NODE_TYPE.CONTENT);
        writer.Write((short)0);
    }

    /// <summary>
    /// Works like WriteContentNode, but the data-area value is a list: a byte count followed by the
    /// elements back to back.
    /// </summary>
    private void WriteArrayContentNode(PXObjectField field, BinaryWriter writer, BinaryWriter offsetBinaryWriter)
    {
        writer.Write(field.FieldId);

        var position = offsetBinaryWriter.BaseStream.Position;

        switch (field.ValueType)
        {
            case PX_VALUE_TYPE.PX_VALUE_INT:
                {
                    // The prefix is the total byte size, not the element count. Three Vector3
                    // items give 3 * 4 * 3 = 36, and three bytes give 3.
                    offsetBinaryWriter.Write(field.Values.Count * 4);
                    foreach(var item in field.Values)
                    {
                        offsetBinaryWriter.Write(item.IntValue);
                    }
                    break;
                }
            case PX_VALUE_TYPE.PX_VALUE_UINT:
                {
                    offsetBinaryWriter.Write(field.Values.Count * 4);
                    foreach (var item in field.Values)
                    {
                        offsetBinaryWriter.Write(item.UintValue);
                    }
                    break;
                }
            case PX_VALUE_TYPE.PX_VALUE_FLOAT:
                {
                    offsetBinaryWriter.Write((uint)field.Values.Count * 4);
                    foreach (var item in field.Values)
                    {
                        offsetBinaryWriter.Write(item.FloatValue);
                    }
                    break;
                }
            case PX_VALUE_TYPE.PX_VALUE_VECTOR3:
                {
                    offsetBinaryWriter.Write(field.Values.Count * 4 * 3);

                    foreach (var item in field.Values)
                    {
                        offsetBinaryWriter.Write(item.Vector3Value.X);
                        offsetBinaryWriter.Write(item.Vector3Value.Y);
                        offsetBinaryWriter.Write(item.Vector3Value.Z);
                    }
                    break;
                }
            case PX_VALUE_TYPE.PX_VALUE_UINT8:
                {
                    offsetBinaryWriter.Write(field.Values.Count * 1);
                    foreach (var item in field.Values)
                    {
                        offsetBinaryWriter.Write(item.ByteValue);
                    }
                    break;
                }
            default:
                {
                    throw new NotImplementedException();
                }
        }

        writer.Write((uint)position);
        writer.Write((byte)field.ValueType);
        writer.Write((byte)PXObjectBinaryDeserializer.SERIALIZED_NODE_TYPE.ARRAY_CONTENT);
        writer.Write((short)0);
    }

    /// <summary>
    /// Writes a complete EMBEDDED_CONTENT record with the value packed into the 4-byte slot. Every
    /// case writes exactly 4 bytes, so the record stays 12 bytes long.
    /// </summary>
    private void WriteEmbeddedContentNode(PXObjectField field, BinaryWriter writer)
    {
        writer.Write(field.FieldId);

        switch (field.ValueType)
        {
            case PX_VALUE_TYPE.PX_VALUE_FLOAT:
                writer.Write(field.Value.FloatValue);
                break;
            case PX_VALUE_TYPE.PX_VALUE_STRING:
                {
                    var charArray = field.Value.StringValue.ToCharArray();
                    // Characters are written as their low byte and padded with zeros to 4, so "ab"
                    // becomes 'a', 'b', 0, 0.
                    for (int i = 0; i < 4; i++)
                    {
                        if (charArray.Length > i)
                        {
                            writer.Write((byte)charArray[i]);
                        }
                        else
                        {
                            writer.Write((byte)0);
                        }
                    }
                    break;
                }
            case PX_VALUE_TYPE.PX_VALUE_BOOL:
                {
                    if (field.Value.BoolValue)
                    {
                        // Writes an int, so true and false each fill the whole slot as 1 or 0.
                        writer.Write(1);
                    }
                    else
                    {
                        writer.Write(0);
                    }
                    break;
                }

            case PX_VALUE_TYPE.PX_VALUE_UINT:
                writer.Write(field.Value.UintValue);
                break;
            case PX_VALUE_TYPE.PX_VALUE_UINT16:
                // Narrower values are widened and negative ints are reinterpreted to fill the
                // slot. The deserializer narrows them back with casts.
                writer.Write((uint)field.Value.Uint16Value);
                break;
            case PX_VALUE_TYPE.PX_VALUE_INT:
                writer.Write((uint)field.Value.IntValue);
                break;
            case PX_VALUE_TYPE.PX_VALUE_UINT8:
                writer.Write((uint)field.Value.ByteValue);
                break;
            default:
                throw new NotImplementedException();
        }

        writer.Write((byte)field.ValueType);
        writer.Write((byte)PXObjectBinaryDeserializer.SERIALIZED_NODE_TYPE.EMBEDDED_CONTENT);
        writer.Write((short)0);
    }

    /// <summary>
    /// Counts the records WriteObject emits for this subtree, following the same traversal. An
    /// object with 2 fields and one child holding 1 field gives 1 + 2 + (1 + 1) = 5.
    /// </summary>
    private uint CalculateObjectCount(PXObject pXObject)
    {
        uint count = 1; // the object itself
        foreach (var kvp in pXObject.Fields)
        {
            // every field, list or not, is written as a single node
            count += 1;
        }

        foreach (var kvp in pXObject.ChildObjects)
        {
            count += CalculateObjectCount(kvp.Value);
        }

        return count;
    }
}
