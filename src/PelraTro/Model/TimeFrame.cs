/*
 * Maps chart intervals from BarsInterval to TimeFrame objects, each holding a display name, a
 * short name, a length in seconds and a Calculator. Five common frames are shared static
 * instances. CreateTimeFrame returns those for their intervals and builds a new instance for any
 * other interval, taking the display name from GetTimeFrameName. Interval values that match no
 * enum case are read as volume bars when negative and as range bars otherwise.
 */
using static PelteTra.Bar;

namespace PelraTro.Model
{
    /// <summary>
    /// Период
    /// </summary>
    public class TimeFrame
    {
        /// <summary>
        /// Second is 0 for the tick frame because a tick bar has no fixed duration.
        /// </summary>
        public static readonly TimeFrame TimeFrameTick = new TimeFrame("Tick", "Tick", 0) { Calculator = new TimeFrameTick() };
        public static readonly TimeFrame TimeFrame1Min = new TimeFrame("1 Min", "1Min", 60) { Calculator = new TimeFrameMinute(1) };
        public static readonly TimeFrame TimeFrame5Min = new TimeFrame("5 Min", "5Min", 300) { Calculator = new TimeFrameMinute(5) };
        public static readonly TimeFrame TimeFrame10Min = new TimeFrame("10 Min", "10Min", 600) { Calculator = new TimeFrameMinute(10) };
        public static readonly TimeFrame TimeFrame30Min = new TimeFrame("30 Min", "30Min", 1800) { Calculator = new TimeFrameMinute(30) };

        /// <summary>
        /// Holds only the five shared instances, ordered tick first and then by rising minute
        /// length.
        /// </summary>
        public static readonly TimeFrame[] StandardTimeFrames = new[] { TimeFrameTick, TimeFrame1Min, TimeFrame5Min, TimeFrame10Min, TimeFrame30Min };

        /// <summary>
        /// Not readonly because the Name setter writes to it.
        /// </summary>
        private string name;
        private readonly string shortName;
        private readonly int second;

        /// <summary>
        /// Display name for an interval; values not listed give an empty string.
        /// </summary>
        public static string GetTimeFrameName(BarsInterval timeframe)
        {
            // The Minutes and Hours helpers and the larger fixed frames take their display name
            // from here. An interval missing from this switch therefore gets an empty name.
            switch (timeframe)
            {
                case BarsInterval.Tick:
                    {
                        return "Tick";
                    }
                case BarsInterval.Full:
                    {
                        return "All ticks";
                    }
                case BarsInterval.Minute1:
                    {
                        return "1 Min";
                    }
                case BarsInterval.Minute2:
                    {
                        return "2 Min";
                    }
                case BarsInterval.Minute3:
                    {
                        return "3 Min";
                    }
                case BarsInterval.Minute4:
                    {
                        return "4 Min";
                    }
                case BarsInterval.Minute5:
                    {
                        return "5 Min";
                    }
                case BarsInterval.Minute6:
                    {
                        return "6 Min";
                    }
                case BarsInterval.Minute10:
                    {
                        return "10 Min";
                    }
                case BarsInterval.Minute15:
                    {
                        return "15 Min";
                    }
                case BarsInterval.Minute30:
                    {
                        return "30 Min";
                    }
                case BarsInterval.Hour1:
                    {
                        return "1 Hour";
                    }
                case BarsInterval.Hour2:
                    {
                        return "2 Hour";
                    }
                case BarsInterval.Hour4:
                    {
                        return "4 Hour";
                    }
                case BarsInterval.Day:
                    {
                        return "1 Day";
                    }
                case BarsInterval.Week:
                    {
                        return "1 Week";
                    }
                case BarsInterval.Month:
                    {
                        return "1 Month";
                    }
                case BarsInterval.Quarter:
                    {
                        // The spelling "Quater" is part of the returned text; callers that match
                        // on it depend on it.
                        return "1 Quater";
                    }
                case BarsInterval.Year:
                    {
                        return "1 Year";
                    }
                // Range and volume values land here and get an empty string, so CreateTimeFrame
                // builds its own names for them.
                default:
                    break;
            }
            return "";
        }

        /// <summary>
        /// The time frame of a chart interval. Positive values past the standard intervals are
        /// range bars (price range * 100000) and negative values volume bars (-volume).
        /// </summary>
        public static TimeFrame CreateTimeFrame(BarsInterval interval)
        {
            // The five standard intervals return shared instances, so setting Name or Calculator
            // on the result changes it for every caller.
            switch (interval)
            {
                case BarsInterval.Tick:
                    return TimeFrameTick;
                case BarsInterval.Full:
                    // Full gets a fresh instance on each call, with short name "T". It is separate
                    // from the shared tick frame but uses the same calculator type.
                    return new TimeFrame(GetTimeFrameName(interval), "T", 0) { Calculator = new TimeFrameTick() };
                case BarsInterval.Minute1:
                    return TimeFrame1Min;
                case BarsInterval.Minute5:
                    return TimeFrame5Min;
                case BarsInterval.Minute10:
                    return TimeFrame10Min;
                case BarsInterval.Minute30:
                    return TimeFrame30Min;
                case BarsInterval.Minute2:
                    return Minutes(interval, 2);
                case BarsInterval.Minute3:
                    return Minutes(interval, 3);
                case BarsInterval.Minute4:
                    return Minutes(interval, 4);
                case BarsInterval.Minute6:
                    return Minutes(interval, 6);
                case BarsInterval.Minute15:
                    return Minutes(interval, 15);
                case BarsInterval.Hour1:
                    return Hours(interval, 1);
                case BarsInterval.Hour2:
                    return Hours(interval, 2);
                case BarsInterval.Hour4:
                    return Hours(interval, 4);
                case BarsInterval.Day:
                    // Day, week, month, quarter and year build a new object on each call, so two
                    // calls never return the same instance.
                    return new TimeFrame(GetTimeFrameName(BarsInterval.Day), "1D", 86400) { Calculator = new TimeFrameDay() };
                case BarsInterval.Week:
                    return new TimeFrame(GetTimeFrameName(interval), "1W", 604800) { Calculator = new TimeFrameWeek() };
                case BarsInterval.Month:
                    // Month uses a fixed 30 days (30 * 86400 = 2592000 s). Quarter uses 90 days
                    // and year uses 365 days.
                    return new TimeFrame(GetTimeFrameName(interval), "1M", 2592000) { Calculator = new TimeFrameMonth() };
                case BarsInterval.Quarter:
                    return new TimeFrame(GetTimeFrameName(interval), "1Q", 7776000) { Calculator = new TimeFrameQuater() };
                case BarsInterval.Year:
                    return new TimeFrame(GetTimeFrameName(interval), "1Y", 31536000) { Calculator = new TimeFrameYear() };
            }
            // Reached only when no case matched, so the raw enum value carries the bar parameter.
            long value = (long)interval;
            // Example: a value of -500 gives name "Volume 500", short name "V500" and
            // TimeFrameVolume(500).
            if (value < 0)
                return new TimeFrame("Volume " + -value, "V" + -value, 0) { Calculator = new TimeFrameVolume(-value) };
            // Example: 25000 / 100000 = 0.25 gives "Range 0.25" and "R0.25". The float is
            // formatted with the current culture, so the decimal separator can differ.
            float range = value / 100000f;
            return new TimeFrame("Range " + range, "R" + range, 0) { Calculator = new TimeFrameRange(range) };
        }

        /// <summary>
        /// Example: Minute15 gives name "15 Min", short name "15Min" and 15 * 60 = 900 seconds.
        /// </summary>
        private static TimeFrame Minutes(BarsInterval interval, int minutes)
        {
            return new TimeFrame(GetTimeFrameName(interval), minutes + "Min", minutes * 60) { Calculator = new TimeFrameMinute(minutes) };
        }

        /// <summary>
        /// Example: Hour4 gives name "4 Hour", short name "4H" and 4 * 3600 = 14400 seconds.
        /// </summary>
        private static TimeFrame Hours(BarsInterval interval, int hours)
        {
            return new TimeFrame(GetTimeFrameName(interval), hours + "H", hours * 3600) { Calculator = new TimeFrameHour(hours) };
        }

        /// <summary>
        /// Calculator is left null here; every factory path in this class sets it with an object
        /// initializer.
        /// </summary>
        public TimeFrame(string name, string shortName, int second)
        {
            this.name = name;
            this.shortName = shortName;
            this.second = second;
        }

        /// <summary>
        /// Name can be changed, but the shared static instances are used everywhere, so a change
        /// shows up for all users.
        /// </summary>
        public string Name { 
            get { return name; } 
            set { name = value; }
        }
        public string ShortName { get { return shortName; } }
        /// <summary>
        /// Length of one bar in seconds. It is 0 for tick, full, volume and range frames, which
        /// have no fixed duration.
        /// </summary>
        public int Second { get { return second; } }

        /// <summary>
        /// Расчетчик сжатия бара
        /// </summary>
        public TimeFrameCalculator Calculator { get; set; }

        /// <summary>
        /// Returns the current name, so a renamed shared instance prints its new name everywhere.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }
}
