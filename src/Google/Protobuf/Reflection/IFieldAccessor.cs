/*
 * Reads, writes and clears one field of a message, and exposes that field's descriptor.
 */
namespace Google.Protobuf.Reflection
{
    public interface IFieldAccessor
    {
        FieldDescriptor Descriptor { get; }

        void Clear(IMessage message);

        object GetValue(IMessage message);

        void SetValue(IMessage message, object value);
    }
}
