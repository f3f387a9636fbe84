using System.Collections.Generic;

namespace HTControl.Common.Entities
{
    /// <summary>
    /// A recorded series of one channel; Index is the channel, and so the table column.
    /// </summary>
    public interface IMeasureResult
    {
        int Index { get; }

        List<DataPoint> Result { get; }
    }

    /// <summary>
    /// A pressure series.
    /// </summary>
    public class DataResult : IMeasureResult
    {
        public int Index { get; set; }

        public List<DataPoint> Result { get; set; }

        public DataResult() : this(0)
        {
        }

        public DataResult(int index)
        {
            Index = index;
            Result = new List<DataPoint>();
        }
    }

    /// <summary>
    /// A solenoid PWM current series.
    /// </summary>
    public class PWMResult : DataResult
    {
        public PWMResult()
        {
        }

        public PWMResult(int index) : base(index)
        {
        }
    }
}
