/*
 * Declares a message that supplies its own diagnostic text through ToDiagnosticString.
 */
namespace Google.Protobuf
{
    public interface ICustomDiagnosticMessage : IMessage
    {
        string ToDiagnosticString();
    }
}
