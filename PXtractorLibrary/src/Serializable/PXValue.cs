using System.Numerics;

namespace PXtractorLibrary.Serializable;

public class PXValue
{
    /// <summary>
    /// Create a bool PXValue type
    /// </summary>
    /// <param name="value"></param>
    public PXValue(bool value)
    {
        ValueType = PX_VALUE_TYPE.PX_VALUE_BOOL;
        BoolValue = value;
    }

    /// <summary>
    /// Create a color PXValue type
    /// </summary>
    /// <param name="value"></param>
    public PXValue(PXColor value)
    {
        ValueType = PX_VALUE_TYPE.PX_VALUE_COLOR;
        ColorValue = value;
    }

    /// <summary>
    /// Create a date PXValue type
    /// </summary>
    /// <param name="value"></param>
    public PXValue(DateOnly value)
    {
        ValueType = PX_VALUE_TYPE.PX_VALUE_DATE;
        DateValue = value;
    }

    /// <summary>
    /// Create a date-time PXValue type
    /// </summary>
    /// <param name="value"></param>
    public PXValue(DateTime value)
    {
        ValueType = PX_VALUE_TYPE.PX_VALUE_DATE_TIME;
        DateTimeValue = value;
    }

    /// <summary>
    /// Create a float PXValue type
    /// </summary>
    /// <param name="value"></param>
    public PXValue(float value)
    {
        ValueType = PX_VALUE_TYPE.PX_VALUE_FLOAT;
        FloatValue = value;
    }

    /// <summary>
    /// Create an int PXValue type
    /// </summary>
    /// <param name="value"></param>
    public PXValue(int value)
    {
        ValueType = PX_VALUE_TYPE.PX_VALUE_INT;
        IntValue = value;
    }

    /// <summary>
    /// Create a quaternion PXValue type
    /// </summary>
    /// <param name="value"></param>
    public PXValue(Quaternion value)
    {
        ValueType = PX_VALUE_TYPE.PX_VALUE_QUATERNION;
        QuaternionValue = value;
    }

    /// <summary>
    /// Create a time PXValue type
    /// </summary>
    /// <param name="value"></param>
    public PXValue(TimeOnly value)
    {
        ValueType = PX_VALUE_TYPE.PX_VALUE_TIME;
        TimeValue = value;
    }

    /// <summary>
    /// Create a uint16 PXValue type
    /// </summary>
    /// <param name="value"></param>
    public PXValue(ushort value)
    {
        ValueType = PX_VALUE_TYPE.PX_VALUE_UINT16;
        Uint16Value = value;
    }

    /// <summary>
    /// Create a uint8 PXValue type
    /// </summary>
    /// <param name="value"></param>
    public PXValue(byte value)
    {
        ValueType = PX_VALUE_TYPE.PX_VALUE_UINT8;
        ByteValue = value;
    }

    /// <summary>
    /// Create a uint PXValue type
    /// </summary>
    /// <param name="value"></param>
    public PXValue(uint value)
    {
        ValueType = PX_VALUE_TYPE.PX_VALUE_UINT;
        UintValue = value;
    }

    /// <summary>
    /// Create a string PXValue type
    /// </summary>
    /// <param name="value"></param>
    /// <param name="unicode"></param>
    public PXValue(string value, bool unicode = false)
    {
        if (unicode)
        {
            ValueType = PX_VALUE_TYPE.PX_VALUE_USTRING;
            UStringValue = value;
        }
        else
        {
            ValueType = PX_VALUE_TYPE.PX_VALUE_STRING;
            StringValue = value;
        }
    }

    /// <summary>
    /// Create a vector2 PXValue type
    /// </summary>
    /// <param name="value"></param>
    public PXValue(Vector2 value)
    {
        ValueType = PX_VALUE_TYPE.PX_VALUE_VECTOR2;
        Vector2Value = value;
    }

    /// <summary>
    /// Create a vector3 PXValue type
    /// </summary>
    /// <param name="value"></param>
    public PXValue(Vector3 value)
    {
        ValueType = PX_VALUE_TYPE.PX_VALUE_VECTOR3;
        Vector3Value = value;
    }

    /// <summary>
    /// Create a vector4 PXValue type
    /// </summary>
    /// <param name="value"></param>
    public PXValue(Vector4 value)
    {
        ValueType = PX_VALUE_TYPE.PX_VALUE_VECTOR4;
        Vector4Value = value;
    }

    /// <summary>
    /// Value type
    /// </summary>
    public PX_VALUE_TYPE ValueType { get; set; }

    /// <summary>
    /// Bool value
    /// </summary>
    public bool BoolValue { get; set; }

    /// <summary>
    /// Color value
    /// </summary>
    public PXColor ColorValue { get; set; }

    /// <summary>
    /// Date value
    /// </summary>
    public DateOnly DateValue { get; set; }

    /// <summary>
    /// Date-time value
    /// </summary>
    public DateTime DateTimeValue { get; set; }

    /// <summary>
    /// Float value
    /// </summary>
    public float FloatValue { get; set; }

    /// <summary>
    /// Int value
    /// </summary>
    public int IntValue { get; set; }

    /// <summary>
    /// Quaternion value
    /// </summary>
    public Quaternion QuaternionValue { get; set; }

    /// <summary>
    /// String value
    /// </summary>
    public string StringValue { get; set; }

    /// <summary>
    /// Time value
    /// </summary>
    public TimeOnly TimeValue { get; set; }

    /// <summary>
    /// Uint16 value
    /// </summary>
    public ushort Uint16Value { get; set; }

    /// <summary>
    /// Uint8 value
    /// </summary>
    public byte ByteValue { get; set; }

    /// <summary>
    /// Uint value
    /// </summary>
    public uint UintValue { get; set; }

    /// <summary>
    /// Unicode string value
    /// </summary>
    public string UStringValue { get; set; }

    /// <summary>
    /// Vector2 value
    /// </summary>
    public Vector2 Vector2Value { get; set; }

    /// <summary>
    /// Integer vector2 value
    /// </summary>
    public Vector2 Vector2IValue { get; set; }

    /// <summary>
    /// Vector3 value
    /// </summary>
    public Vector3 Vector3Value { get; set; }

    /// <summary>
    /// Vector4 value
    /// </summary>
    public Vector4 Vector4Value { get; set; }

    public object ValueAsObject()
    {
        switch (ValueType)
        {
            case PX_VALUE_TYPE.PX_VALUE_INT:
                return IntValue;
            case PX_VALUE_TYPE.PX_VALUE_UINT:
                return UintValue;
            case PX_VALUE_TYPE.PX_VALUE_FLOAT:
                return FloatValue;
            case PX_VALUE_TYPE.PX_VALUE_STRING:
                return StringValue;
            case PX_VALUE_TYPE.PX_VALUE_USTRING:
                return UStringValue;
            case PX_VALUE_TYPE.PX_VALUE_VECTOR2:
                return Vector2Value;
            case PX_VALUE_TYPE.PX_VALUE_VECTOR3:
                return Vector3Value;
            case PX_VALUE_TYPE.PX_VALUE_VECTOR4:
                return Vector4Value;
            case PX_VALUE_TYPE.PX_VALUE_QUATERNION:
                return QuaternionValue;
            case PX_VALUE_TYPE.PX_VALUE_COLOR:
                return ColorValue;
            case PX_VALUE_TYPE.PX_VALUE_DATE:
                return DateValue;
            case PX_VALUE_TYPE.PX_VALUE_TIME:
                return TimeValue;
            case PX_VALUE_TYPE.PX_VALUE_DATE_TIME:
                return DateTimeValue;
            case PX_VALUE_TYPE.PX_VALUE_BOOL:
                return BoolValue;
            case PX_VALUE_TYPE.PX_VALUE_UINT16:
                return Uint16Value;
            case PX_VALUE_TYPE.PX_VALUE_UINT8:
                return ByteValue;
            case PX_VALUE_TYPE.PX_VALUE_VECTOR2_I:
                return Vector2Value;
        }

        throw new NotImplementedException();
    }

    public override string ToString()
    {
        switch (ValueType)
        {
            case PX_VALUE_TYPE.PX_VALUE_INT:
                return IntValue.ToString();
            case PX_VALUE_TYPE.PX_VALUE_UINT:
                return UintValue.ToString();
            case PX_VALUE_TYPE.PX_VALUE_FLOAT:
                return FloatValue.ToString();
            case PX_VALUE_TYPE.PX_VALUE_STRING:
                return StringValue;
            case PX_VALUE_TYPE.PX_VALUE_USTRING:
                return UStringValue;
            case PX_VALUE_TYPE.PX_VALUE_VECTOR2:
                return Vector2Value.ToString();
            case PX_VALUE_TYPE.PX_VALUE_VECTOR3:
                return Vector3Value.ToString();
            case PX_VALUE_TYPE.PX_VALUE_VECTOR4:
                return Vector4Value.ToString();
            case PX_VALUE_TYPE.PX_VALUE_QUATERNION:
                return QuaternionValue.ToString();
            case PX_VALUE_TYPE.PX_VALUE_COLOR:
                return ColorValue.ToString();
            case PX_VALUE_TYPE.PX_VALUE_DATE:
                return DateValue.ToString();
            case PX_VALUE_TYPE.PX_VALUE_TIME:
                return TimeValue.ToString();
            case PX_VALUE_TYPE.PX_VALUE_DATE_TIME:
                return DateTimeValue.ToString();
            case PX_VALUE_TYPE.PX_VALUE_BOOL:
                return BoolValue.ToString();
            case PX_VALUE_TYPE.PX_VALUE_UINT16:
                return Uint16Value.ToString();
            case PX_VALUE_TYPE.PX_VALUE_UINT8:
                return ByteValue.ToString();
            case PX_VALUE_TYPE.PX_VALUE_VECTOR2_I:
                return Vector2Value.ToString();
        }

        throw new NotImplementedException();
    }
}
