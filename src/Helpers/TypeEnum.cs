using System.ComponentModel;
namespace WebApplicationBedsRateApi.Helpers;

public enum type
{
    /// <summary>
    /// This member has no Description attribute, unlike Receheckrate below.
    /// </summary>
    CHECKRATE,

    [Description("RECHECKRATE")]
    Receheckrate

}
public static class typeEnumExtensions
{
    /// <summary>
    /// Extended method for the "type" enumeration.
    /// </summary>
    public static string ToDescriptionString(this type val)
    {
        return Utils.ToDescriptionString(val);
    }
}
