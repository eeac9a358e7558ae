/*
 * Declares three enums whose members each carry a [Description] attribute with the same text as
 * the member name, so code reading the description through reflection gets exactly that string.
 * Values are explicit and start at zero, so reordering members does not change their numbers.
 */
using System.ComponentModel;

namespace WebApplicationBedsRateApi.Helpers {
    public enum type {
        [Description("AD")]
        AD = 0,
        [Description("CH")]
        CH = 1,
    }

    public enum cardType {
        [Description("AMEX")]
        AMEX = 0,
        [Description("EURO6000")]
        EURO6000 = 1,
        [Description("JCB")]
        JCB = 2,
        [Description("DINERS")]
        DINERS = 3,
        [Description("MASTERCARD")]
        MASTERCARD = 4,
        [Description("VISA")]
        VISA = 5,
        [Description("MAESTRO")]
        MAESTRO = 6,
        [Description("SWITCH")]
        SWITCH = 7,
        [Description("SOLO_GB")]
        SOLO_GB = 8,
        [Description("AIRPLUS")]
        AIRPLUS = 9,
        [Description("CHINAUNIONPAY")]
        CHINAUNIONPAY = 10,
        [Description("DISCOVER")]
        DISCOVER = 11,
    }

    public enum option {
        [Description("PROVIDED")]
        PROVIDED = 0,
        [Description("REQUESTED")]
        REQUESTED = 1,
    }
}
