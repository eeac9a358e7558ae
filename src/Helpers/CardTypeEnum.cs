using System.ComponentModel;

namespace WebApplicationBedsRateApi.Helpers;

/// <summary>
/// Each card's short code lives in its Description attribute. Renaming a member keeps the code.
/// </summary>
public enum cardType
{
    [Description("VI")]
    Visa,
    [Description("CA")]
    Mastercard
}

public static class cardTypeEnumExtensions
{
    /// <summary>
    /// Extended method for the "cardType" enumeration.
    /// </summary>
    public static string ToDescriptionString(this cardType val)
    {
        return Utils.ToDescriptionString(val);
    }
}
