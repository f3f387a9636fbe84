/*
 * Checks the step timing of a three-step scenario lasting 1.5, 2 and 0.25 seconds: steps start at
 * 0, 1500 and 3500 ms, and each millisecond maps to a step name.
 */
using System.Collections.Generic;
using HTControl.Common.Entities;
using Xunit;

namespace HTControl.Common.Tests
{
    public class TestScenarioTests
    {
        readonly HTCTestScenario _scenario = new HTCTestScenario()
        {
            Steps = new List<HTCTestStep>()
            {
                new HTCTestStep() { Index = 0, Name = "Idle", Duration = 1.5 },
                new HTCTestStep() { Index = 1, Name = "Shift", Duration = 2 },
                new HTCTestStep() { Index = 2, Name = "Hold", Duration = 0.25 }
            }
        };

        [Fact]
        public void StepTimesAreTheRunningSumOfDurations()
        {
            Assert.Equal(new long[] { 0, 1500, 3500 }, _scenario.GetStepTimesArray());
        }

        /// <summary>
        /// A step's end is exclusive, so at 1500 the next step is running and 3750 falls past the
        /// last step; -1 comes before every step.
        /// </summary>
        [Theory]
        [InlineData(0, "Idle")]
        [InlineData(1499, "Idle")]
        [InlineData(1500, "Shift")]
        [InlineData(3749, "Hold")]
        [InlineData(3750, "")]
        [InlineData(-1, "")]
        public void PeriodNameIsTheStepRunningAtThatTime(long time, string name)
        {
            Assert.Equal(name, _scenario.GetPeriodNameByTime(time));
        }
    }
}
