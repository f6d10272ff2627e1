/*
 * Ad kinds, each carrying a camel-case string key in its Description attribute.
 */
using System.ComponentModel;

public enum AdType
{
    [Description("default")]
    DEFAULT,

    [Description("bonusCoinsPerLevel")]
    BONUS_COINS_PER_LEVEL,

    [Description("bonusDailyReward")]
    BONUS_COINS_DAILY_REWARD


}
