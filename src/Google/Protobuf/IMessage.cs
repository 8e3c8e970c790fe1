/*
 * Declares the message contract: merge from a coded input stream, write to a coded output stream,
 * compute the encoded size and expose a descriptor. The generic form adds merging from another T,
 * along with equality and cloning.
 */
using System;
using Google.Protobuf.Reflection;

namespace Google.Protobuf
{
    public interface IMessage
    {
        void MergeFrom(CodedInputStream input);

        void WriteTo(CodedOutputStream output);

        int CalculateSize();

        MessageDescriptor Descriptor { get; }
    }

    public interface IMessage<T> : IMessage, IEquatable<T>, IDeepCloneable<T> where T : IMessage<T>
    {
        void MergeFrom(T message);
    }
}
