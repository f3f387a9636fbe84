namespace HTControl.Common.Entities
{
    /// <summary>
    /// One sample of a recorded series. Time is in milliseconds from the start of the run.
    /// </summary>
    public class DataPoint
    {
        public long Time { get; set; }

        public double Value { get; set; }
    }
}
