/*
 * Holds one field of a PXObject: an id plus either a single PXValue or a non-empty list of them.
 * The constructor used fixes IsList, and IsList decides which of Value or Values may be read;
 * reading the other one throws. ValueType is copied from the value, or from the first list
 * element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Text;

namespace PXtractorLibrary.Serializable;

public class PXObjectField
{
    private PXValue? value;
    private List<PXValue>? values;

    public PXObjectField(uint fieldId, PXValue value)
    {
        this.FieldId = fieldId;
        this.Value = value;
        this.ValueType = value.ValueType;
    }

    /// <summary>
    /// Throws ArgumentException for a null or empty list, because ValueType is taken from the first
    /// element.
    /// </summary>
    public PXObjectField(uint fieldId, List<PXValue> values)
    {
        this.FieldId = fieldId;
        this.Values = values;
        this.IsList = true;

        if (values == null || values.Count == 0)
        {
            throw new ArgumentException();
        }

        this.ValueType = values.First().ValueType;
    }

    public bool IsList { get; private set; }

    public PX_VALUE_TYPE ValueType { get; set; }
    public uint FieldId { get; private set; }
    public PXValue Value
    {
        get
        {
            if(IsList)
            {
                throw new Exception();
            }

            return this.value;
        }
        private set
        {
            this.value = value;
        }
    }
    public List<PXValue> Values
    {
        get
        {
            if (!IsList)
            {
                throw new Exception();
            }

            return this.values;
        }
        private set
        {
            this.values = value;
        }
    }


    /// <summary>
    /// Shows the id as 8 lowercase hex digits, so id 0xABCD prints as 0x0000abcd, followed by the
    /// value or by the comma-separated list in braces.
    /// </summary>
    public override string ToString()
    {
        if(!IsList)
        {
            return $"Id: 0x{FieldId.ToString("X8").ToLower()} Value:{Value}";
        }
        else
        {
            var sb = new StringBuilder();

            sb.Append($"Id: 0x{FieldId.ToString("X8").ToLower()} ");

            sb.Append("{ ");

            foreach(var item in Values)
            {
                sb.Append($"{item.ToString()}, ");
            }

            sb.Append(" }");

            return sb.ToString();
        }
    }
}
