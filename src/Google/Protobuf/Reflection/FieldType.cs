/*
 * Lists the kinds a message field can take, from numeric scalars to strings, bytes, groups, nested
 * messages and enums.
 */
namespace Google.Protobuf.Reflection
{
    public enum FieldType
    {
        Double,
        Float,
        Int64,
        UInt64,
        Int32,
        Fixed64,
        Fixed32,
        Bool,
        String,
        Group,
        Message,
        Bytes,
        UInt32,
        SFixed32,
        SFixed64,
        SInt32,
        SInt64,
        Enum
    }
}
