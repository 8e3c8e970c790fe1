/*
 * Declares the short name, the full name and the owning file of a descriptor.
 */
namespace Google.Protobuf.Reflection
{
    public interface IDescriptor
    {
        string Name { get; }

        string FullName { get; }

        FileDescriptor File { get; }
    }
}
