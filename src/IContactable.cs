/// <summary>
/// Declares a single parameterless Contact method with no return value.
/// </summary>
public interface IContactable
{
    void Contact();
}
