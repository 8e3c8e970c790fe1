/*
 * Declares a Clone method that returns a value of type T.
 */
namespace Google.Protobuf
{
    public interface IDeepCloneable<T>
    {
        T Clone();
    }
}
