/*
 * Declares a single-member enum with value 0, tagged with its original schema name.
 */
using Google.Protobuf.Reflection;

namespace Google.Protobuf.WellKnownTypes
{
    public enum NullValue
    {
        [OriginalName("NULL_VALUE")]
        NullValue = 0
    }
}
