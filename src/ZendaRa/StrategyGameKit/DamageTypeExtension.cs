/*
 * Adds AsString to DamageType, which returns what the enum's ToString gives, normally the member
 * name.
 */
namespace ZendaRa.StrategyGameKit
{
    public static class DamageTypeExtension
    {
        public static string AsString(this DamageType type)
        {
            return type.ToString();
        }
    }
}
