using System.ComponentModel;
namespace WebApplicationBedsRateApi.Helpers;

/// <summary>
/// This enum has one member. Its code comes from the Description attribute, not from the member
/// name.
/// </summary>
public enum option
{
    [Description("Y")]
    Yes
}

public static class optionEnumExtensions
{
    /// <summary>
    /// Extended method for the "cardType" enumeration.
    /// </summary>
    public static string ToDescriptionString(this cardType val)
    {
        return Utils.ToDescriptionString(val);
    }
}
