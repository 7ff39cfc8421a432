/*
 * Rebuilds a PXObject tree from the binary layout that PXObjectBinarySerializer writes. The blob
 * starts with a record count and a constant 3, then holds that many 12-byte records, then a data
 * area for out-of-line values. FromByteArray walks the records in order: container records create
 * objects and link them to an earlier parent by record index. The three content kinds become
 * fields on the most recently read container, each decoded by one of the Read...Node helpers.
 * Those helpers share the reader through the binaryReader field, which holds an open reader only
 * while FromByteArray runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Text;

namespace PXtractorLibrary.Serializable;

public class PXObjectBinaryDeserializer
{
    /// <summary>
    /// The node kind is stored in the sixth byte of each record. These numeric values are part of
    /// the file format, and the serializer writes them too.
    /// </summary>
    public enum SERIALIZED_NODE_TYPE : byte
    {
        undefined = 0,
        CONTAINER = 1,
        CONTENT = 2,
        ARRAY_CONTENT = 4,
        EMBEDDED_CONTENT = 10
    }

    /// <summary>
    /// Shared with the Read...Node helpers so they read and seek in the same stream. It is assigned
    /// in FromByteArray's using block.
    /// </summary>
    private BinaryReader? binaryReader;
    public PXObject? FromFile(string filePath)
    {
        var blob = File.ReadAllBytes(filePath);
        return FromByteArray(blob);
    }

    /// <summary>
    /// Returns the root object, or null when the record count is zero. Throws if two roots appear,
    /// if a child precedes the root, or if a node type or value type is not handled.
    /// </summary>
    public PXObject? FromByteArray(byte[] blob)
    {
        PXObject? output = null;

        using (MemoryStream stream = new MemoryStream(blob))
        using (binaryReader = new BinaryReader(stream, System.Text.Encoding.ASCII))
        {
            // Containers are keyed by record number, so a parent must appear before any record
            // that names it. An unknown parent index makes the dictionary lookup throw.
            Dictionary<int, PXObject> objects = new Dictionary<int, PXObject>();

            // Content records attach to this, the latest container read, so every field must come
            // after its own object's record and before the next container.
            PXObject? currentObject = null;

            int nObjects = binaryReader.ReadInt32();
            // Out-of-line values are addressed relative to the end of the record table, which is 8
            // header bytes plus 12 bytes per record. With 5 records the data area starts at byte
            // 68, and a content offset of 10 points to byte 78.
            int dataBaseOffset = nObjects * 12 + 8;

            binaryReader.ReadInt32AndAssert(3);

            for (int i = 0; i < nObjects; i++)
            {
                // Record layout is a uint attribute or field id, a 4-byte slot, a value-type byte,
                // a node-type byte and two zero bytes. The slot holds a parent index for
                // containers, a data-area offset for content and array content, and the value
                // itself for embedded content.
                var attributeId = binaryReader.ReadUInt32();
                var parentIndex = binaryReader.ReadInt32();
                PX_VALUE_TYPE valueType = (PX_VALUE_TYPE)binaryReader.ReadByte();

                // The four accepted values are the SERIALIZED_NODE_TYPE members other than
                // undefined.
                var type = (SERIALIZED_NODE_TYPE)binaryReader.ReadByteAndAssert([0x1, 0x2, 0x4, 0xA]);

                binaryReader.ReadInt16AndAssert(0);

                switch (type)
                {
                    case SERIALIZED_NODE_TYPE.CONTAINER:
                        {
                            if (parentIndex == -1)
                            {
                                // A container's index is its record number i, which is the same
                                // number its children store as their parent index.
                                currentObject = new PXObject(i, parentIndex, null, attributeId);
                            }
                            else
                            {
                                currentObject = new PXObject(i, parentIndex, objects[parentIndex], attributeId);
                            }

                            objects.Add(i, currentObject);

                            // Only one root (parent -1) is allowed, and it must be the first
                            // container so that every later child has a tree to join.
                            if (currentObject.ParentIndex == -1)
                            {
                                if (output != null)
                                {
                                    throw new Exception("Two root objects found.");
                                }
                                output = currentObject;
                            }
                            else
                            {
                                if (output == null)
                                {
                                    throw new Exception("Child object found before root object.");
                                }
                                if (!objects[currentObject.ParentIndex].AddChildObject(currentObject))
                                {
                                    throw new Exception($"Failed to add object {currentObject.Index}, parent {currentObject.ParentIndex} not found.");
                                }
                            }

                            break;
                        }
                    case SERIALIZED_NODE_TYPE.CONTENT:
                        {
                            ArgumentNullException.ThrowIfNull(currentObject, "currentObject");
                            // For content nodes the slot read as parentIndex is an offset into the
                            // data area, which is made absolute here.
                            var field = ReadContentNode(i, attributeId, valueType, dataBaseOffset + parentIndex);
                            currentObject.AddField(field);
                            break;
                        }
                    case SERIALIZED_NODE_TYPE.ARRAY_CONTENT:
                        {
                            ArgumentNullException.ThrowIfNull(currentObject, "currentObject");

                            var field = ReadArrayContentNode(i, attributeId, valueType, dataBaseOffset + parentIndex);
                            currentObject.AddField(field);
                            break;
                        }
                    case SERIALIZED_NODE_TYPE.EMBEDDED_CONTENT:
                        {
                            ArgumentNullException.ThrowIfNull(currentObject, "currentObject");

                            // For embedded nodes the slot holds the value itself and is passed
                            // through unchanged.
                            var field = ReadEmbeddedContentNode(i, attributeId, valueType, parentIndex);
                            currentObject.AddField(field);

                            break;
                        }
                    default:
                        {
                            throw new Exception();
                        }
                }
            }
        }

        return output;
    }

    private PXObjectField ReadContentNode(int itemIndex, uint attributeId, PX_VALUE_TYPE valueType, int valueOffset)
    {
        ArgumentNullException.ThrowIfNull(binaryReader, "binaryReader");

        // The reader has just consumed the whole 12-byte record, so this is the record's start. It
        // is used only in the error message.
        var currentPosition = binaryReader.BaseStream.Position - 12;

        switch (valueType)
        {
            case PX_VALUE_TYPE.PX_VALUE_STRING:
                return new PXObjectField(attributeId, binaryReader.ReadStringValue(valueOffset));
            case PX_VALUE_TYPE.PX_VALUE_VECTOR2:
                return new PXObjectField(attributeId, binaryReader.ReadVector2Value(valueOffset));
            case PX_VALUE_TYPE.PX_VALUE_VECTOR3:
                return new PXObjectField(attributeId, binaryReader.ReadVector3Value(valueOffset));
            case PX_VALUE_TYPE.PX_VALUE_VECTOR4:
                return new PXObjectField(attributeId, binaryReader.ReadVector4Value(valueOffset));
            case PX_VALUE_TYPE.PX_VALUE_QUATERNION:
                return new PXObjectField(attributeId, binaryReader.ReadQuaternionValue(valueOffset));
            // Integer vector2 values are read with the same reader as plain vector2.
            case PX_VALUE_TYPE.PX_VALUE_VECTOR2_I:
                return new PXObjectField(attributeId, binaryReader.ReadVector2Value(valueOffset));
            // This is the only place in these files where PX_VALUE_DATE is handled.
            case PX_VALUE_TYPE.PX_VALUE_DATE:
                return new PXObjectField(attributeId, binaryReader.ReadDateValue(valueOffset));

            default:
                throw new NotImplementedException($"{itemIndex} {currentPosition}: {attributeId:X} {valueType:X} UNKNOWN DATA");
        }
    }

    /// <summary>
    /// Array values live in the data area, and the value type selects which reader decodes the list
    /// at valueOffset. Only five element types are accepted.
    /// </summary>
    private PXObjectField ReadArrayContentNode(int itemIndex, uint attributeId, PX_VALUE_TYPE valueType, int valueOffset)
    {
        ArgumentNullException.ThrowIfNull(binaryReader, "binaryReader");

        switch (valueType)
        {
            case PX_VALUE_TYPE.PX_VALUE_INT:
                return new PXObjectField(attributeId, binaryReader.ReadIntArrayValue(valueOffset));
            case PX_VALUE_TYPE.PX_VALUE_UINT:
                return new PXObjectField(attributeId, binaryReader.ReadUIntArrayValue(valueOffset));
            case PX_VALUE_TYPE.PX_VALUE_FLOAT:
                return new PXObjectField(attributeId, binaryReader.ReadFloatArrayValue(valueOffset));
            case PX_VALUE_TYPE.PX_VALUE_VECTOR3:
                return new PXObjectField(attributeId, binaryReader.ReadVector3ArrayValue(valueOffset));
            case PX_VALUE_TYPE.PX_VALUE_UINT8:
                return new PXObjectField(attributeId, binaryReader.ReadByteArrayValue(valueOffset));
            default:
                throw new NotImplementedException($"{itemIndex} {binaryReader.BaseStream.Position - 12}: {attributeId:X} {valueType:X} UNKNOWN DATA");
        }
    }

    /// <summary>
    /// Decodes a value packed into the record's 4-byte slot, which has already been read as the
    /// signed int embeddedValue.
    /// </summary>
    private PXObjectField ReadEmbeddedContentNode(int itemIndex, uint attributeId, PX_VALUE_TYPE valueType, int embeddedValue)
    {
        ArgumentNullException.ThrowIfNull(binaryReader, "binaryReader");

        switch (valueType)
        {
            // The float is taken straight from the stream rather than converted from
            // embeddedValue. The position is at the record's end, so 8 bytes back is the slot.
            // After that read, the seek of 4 returns to the record's end so the next record reads
            // correctly.
            case PX_VALUE_TYPE.PX_VALUE_FLOAT:
                {
                    // rewind 8 bytes and then read as single
                    binaryReader.BaseStream.Seek(-8, SeekOrigin.Current);
                    var value = binaryReader.ReadSingleAndAssert();
                    binaryReader.BaseStream.Seek(4, SeekOrigin.Current);

                    return new PXObjectField(attributeId, new PXValue(value));
                }
            case PX_VALUE_TYPE.PX_VALUE_STRING:
                {
                    // Each of the four slot bytes, in BitConverter order, becomes one character.
                    // Zero bytes are skipped wherever they fall, so a slot of bytes 0x41, 0x42, 0,
                    // 0 yields a two-character string.
                    var bytes = BitConverter.GetBytes(embeddedValue);
                    var value = "";

                    if (bytes[0] != 0)
                        value += (char)bytes[0];
                    if (bytes[1] != 0)
                        value += (char)bytes[1];
                    if (bytes[2] != 0)
                        value += (char)bytes[2];
                    if (bytes[3] != 0)
                        value += (char)bytes[3];

                    return new PXObjectField(attributeId, new PXValue(value, false));
                }
            case PX_VALUE_TYPE.PX_VALUE_BOOL:
                {
                    bool value;

                    // Only 0 and 1 are accepted; any other slot value throws.
                    if (embeddedValue == 0)
                    {
                        value = false;
                    }
                    else if (embeddedValue == 1)
                    {
                        value = true;
                    }
                    else
                    {
                        throw new NotImplementedException();
                    }

                    return new PXObjectField(attributeId, new PXValue(value));
                }
            // These casts reinterpret the int's bits or keep its low bits. A slot of -1 gives
            // 4294967295 as uint, 65535 as ushort and 255 as byte.
            case PX_VALUE_TYPE.PX_VALUE_UINT:
                {
                    return new PXObjectField(attributeId, new PXValue((uint)embeddedValue));
                }
            case PX_VALUE_TYPE.PX_VALUE_UINT16:
                {
                    return new PXObjectField(attributeId, new PXValue((ushort)embeddedValue));
                }
            case PX_VALUE_TYPE.PX_VALUE_INT:
                return new PXObjectField(attributeId, new PXValue(embeddedValue));
            case PX_VALUE_TYPE.PX_VALUE_UINT8:
                return new PXObjectField(attributeId, new PXValue((byte)embeddedValue));
            default:
                throw new NotImplementedException($"{itemIndex} {binaryReader.BaseStream.Position - 12}: {attributeId:X} {valueType:X} UNKNOWN DATA");
        }
    }
}
