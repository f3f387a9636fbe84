/*
 * Holds one result-table row: a time, a step name and sixteen result slots, each with an optional
 * value, difference and expectation flag.
 */
using System.Collections.Generic;

namespace HTControlViewer.ViewModels
{
    public class ResultTableRow
    {
        public int Time { get; set; }

        public string StepName { get; set; }

        public List<ResultTableItem> Results { get; set; }

        public ResultTableRow()
        {
            Results = new List<ResultTableItem>();
            // Pre-fills sixteen null slots, so callers can assign by index 0 to 15 without adding
            // first.
            for (int i = 0; i < 16; i++)
            {
                Results.Add(null);
            }
        }
    }

    public class ResultTableItem
    {
        public double? Value { get; set; }

        public double? Diff { get; set; }

        public bool? IsExpected { get; set; }

        #region statics

        public static ResultTableItem EmptyItem { get { return new ResultTableItem() { Value = null, Diff = null, IsExpected = null }; } }

        #endregion
    }
}
