using System;
using System.Collections.Generic;

namespace HTControl.Common.Entities
{
    /// <summary>
    /// A pressure sensor or a solenoid of a gearbox; Index is its channel.
    /// </summary>
    public interface IMeasuredObject
    {
        int Index { get; }

        string DisplayName { get; }

        string PreferredColor { get; }
    }

    public class MeasuredObject : IMeasuredObject
    {
        public int Index { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// A colour name or #RRGGBB text; empty for the channel's default colour.
        /// </summary>
        public string PreferredColor { get; set; }
    }

    /// <summary>
    /// A gearbox profile, stored as its XML in a .prfl file.
    /// </summary>
    public class GearBoxProfile
    {
        public string Name { get; set; }

        public List<MeasuredObject> Pressures { get; set; } = new List<MeasuredObject>();

        public List<MeasuredObject> Solenoids { get; set; } = new List<MeasuredObject>();

        public HTCTestScenario MainTestScenario { get; set; }
    }

    public class HTCTestStep
    {
        public int Index { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// In seconds.
        /// </summary>
        public double Duration { get; set; }
    }

    /// <summary>
    /// The steps of a test, run one after another in list order.
    /// </summary>
    public class HTCTestScenario
    {
        public List<HTCTestStep> Steps { get; set; } = new List<HTCTestStep>();

        /// <summary>
        /// Each step's start in milliseconds: 0 for the first, then the running sum of the
        /// durations, so durations 1.5 and 2 give [0, 1500].
        /// </summary>
        public long[] GetStepTimesArray()
        {
            long[] times = new long[Steps.Count];
            for (int i = 1; i < Steps.Count; i++)
                times[i] = times[i - 1] + (int)(Steps[i - 1].Duration * 1000f);
            return times;
        }

        /// <summary>
        /// The name of the step running at the given millisecond, or an empty string outside
        /// every step.
        /// </summary>
        public string GetPeriodNameByTime(long time)
        {
            long start = 0;
            foreach (var step in Steps)
            {
                long end = start + (int)(step.Duration * 1000f);
                if (time >= start && time < end)
                    return step.Name;
                start = end;
            }
            return String.Empty;
        }
    }
}
