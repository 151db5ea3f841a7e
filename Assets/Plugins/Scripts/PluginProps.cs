/*
 * Enums for ad placement and size, calendar units and in-app purchase outcomes.
 */
namespace PluginProps
{
    public enum AdPos { LEFT=1, TOP=2, RIGHT=4, BOTTOM=8, CENTER_VERTICAL=16, CENTER_HORIZONTAL=32, CENTER=64 }
    public enum AdType { BANNER=1, SQUARE=2, LEADERBOARD=3, LARGEBANNER=4, SMARTBANNER=5 }
    public enum AdUserType { BANNER = 1, SQUARE = 2 }
    /// <summary>
    /// Each user position is the sum of two AdPos flags. TOPRIGHT is RIGHT 4 plus TOP 2, giving 6.
    /// TOP is 32 + 2 = 34. TOPLEFT is written directly as 3, which equals LEFT 1 plus TOP 2.
    /// </summary>
    public enum AdUserPos { TOPLEFT = 3, TOP=(int)AdPos.CENTER_HORIZONTAL+(int)AdPos.TOP, TOPRIGHT=(int)AdPos.RIGHT+(int)AdPos.TOP, LEFT=(int)AdPos.CENTER_VERTICAL+(int)AdPos.LEFT, CENTER=(int)AdPos.CENTER_VERTICAL+(int)AdPos.CENTER_HORIZONTAL, RIGHT=(int)AdPos.CENTER_VERTICAL+(int)AdPos.RIGHT, BOTTOMLEFT=(int)AdPos.BOTTOM+(int)AdPos.LEFT, BOTTOM=(int)AdPos.CENTER_HORIZONTAL+(int)AdPos.BOTTOM, BOTTOMRIGHT=(int)AdPos.BOTTOM+(int)AdPos.RIGHT }

    /// <summary>
    /// The units are single bits from 1 &lt;&lt; 2 (4) up to 1 &lt;&lt; 8 (256), so they can be
    /// combined.
    /// </summary>
    public enum CalendarUnit
    {
        Year = (1 << 2),
        Month = (1 << 3),
        Day = (1 << 4),
        Hour = (1 << 5),
        Minute = (1 << 6),
        Second = (1 << 7),
        Week = (1 << 8)
    };

    public enum InAppType
    {
        InAppNoPayment,
        InAppNoWantToBuy,
        InAppWantToBuy,
        InAppFailed,
        InAppRestored,
        InAppRestoredFailed,
        InAppBuyed,
        InAppRefound
    }

}
