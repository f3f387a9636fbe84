/*
 * Checks that profiles and recorded results read back through Configuration. A profile's XML gives
 * its channels and steps. XML and zipped results round-trip through the TestResult save methods. A
 * hand-written binary file is read field by field. A wrong root element or an unknown extension
 * gives null. Each test instance gets its own temporary folder, which is deleted with all its
 * files when xUnit disposes the instance after the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using HTControl.Common.Entities;
using Xunit;

namespace HTControl.Common.Tests
{
    public class FileFormatTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh folder and files
        /// from one test never meet another's.
        /// </summary>
        readonly string _folder = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            // The delete is recursive because the tests leave files in the folder; without true it
            // would throw on a non-empty directory.
            Directory.Delete(_folder, true);
        }

        string Write(string name, string text)
        {
            string path = Path.Combine(_folder, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void ProfileOpensWithItsPressuresSolenoidsAndSteps()
        {
            // The second pressure omits PreferredColor, so only the first pressure's colour is
            // asserted below.
            string path = Write("a.prfl", @"<GearBoxProfile>
  <Name>6HP</Name>
  <Pressures>
    <MeasuredObject><Index>0</Index><DisplayName>Line</DisplayName><PreferredColor>#FF0000</PreferredColor></MeasuredObject>
    <MeasuredObject><Index>3</Index><DisplayName>Clutch A</DisplayName></MeasuredObject>
  </Pressures>
  <Solenoids>
    <MeasuredObject><Index>1</Index><DisplayName>EDS 1</DisplayName></MeasuredObject>
  </Solenoids>
  <MainTestScenario><Steps>
    <HTCTestStep><Index>0</Index><Name>Idle</Name><Duration>1.5</Duration></HTCTestStep>
    <HTCTestStep><Index>1</Index><Name>Shift</Name><Duration>2</Duration></HTCTestStep>
  </Steps></MainTestScenario>
</GearBoxProfile>");

            GearBoxProfile profile = Configuration.OpenProfile(path);

            Assert.Equal("6HP", profile.Name);
            // Indices keep the values written in the file, 0 then 3, rather than being renumbered
            // by list position.
            Assert.Equal(new[] { 0, 3 }, profile.Pressures.ConvertAll(p => p.Index));
            Assert.Equal("#FF0000", profile.Pressures[0].PreferredColor);
            Assert.Equal("EDS 1", Assert.Single(profile.Solenoids).DisplayName);
            Assert.Equal(new[] { "Idle", "Shift" }, profile.MainTestScenario.Steps.ConvertAll(s => s.Name));
            Assert.Equal(1.5, profile.MainTestScenario.Steps[0].Duration);
        }

        [Fact]
        public void FileHoldingNoProfileGivesNull()
        {
            // The root element is TestResult, so CanDeserialize refuses it and OpenProfile returns
            // null instead of throwing.
            Assert.Null(Configuration.OpenProfile(Write("b.prfl", "<TestResult />")));
        }

        /// <summary>
        /// The upper-case RSLZ shows that OpenFileResult lower-cases the extension before matching
        /// it.
        /// </summary>
        [Theory]
        [InlineData("run.rslt")]
        [InlineData("run.RSLZ")]
        public void SavedResultOpensWithTheSameSeries(string name)
        {
            var saved = new TestResult()
            {
                Date = new DateTime(2024, 5, 6, 7, 8, 9),
                DataResults = new List<DataResult>() { new DataResult(2), new DataResult(5) },
                PWMResults = new List<PWMResult>() { new PWMResult(1) }
            };
            saved.DataResults[0].Result.Add(new DataPoint() { Time = 0, Value = 1.25 });
            saved.DataResults[0].Result.Add(new DataPoint() { Time = 20, Value = 3.5 });
            saved.PWMResults[0].Result.Add(new DataPoint() { Time = 100, Value = 0.75 });
            string path = Path.Combine(_folder, name);
            // EndsWith is case-sensitive here, so run.RSLZ takes the zip branch.
            if (name.EndsWith("rslt"))
                saved.SaveToXML(path);
            else
                saved.SaveToZip(path);

            TestResult opened = Configuration.OpenFileResult(path);

            Assert.Equal(saved.Date, opened.Date);
            Assert.Equal(new[] { 2, 5 }, opened.DataResults.ConvertAll(r => r.Index));
            Assert.Equal(new long[] { 0, 20 }, opened.DataResults[0].Result.ConvertAll(p => p.Time));
            Assert.Equal(new[] { 1.25, 3.5 }, opened.DataResults[0].Result.ConvertAll(p => p.Value));
            // The second series was saved with no points and must come back as an empty list.
            Assert.Empty(opened.DataResults[1].Result);
            Assert.Equal(1, Assert.Single(opened.PWMResults).Index);
            Assert.Equal(0.75, opened.PWMResults[0].Result[0].Value);
        }

        [Fact]
        public void BinaryResultOpens()
        {
            string path = Path.Combine(_folder, "run.rslb");
            var date = new DateTime(2023, 1, 2, 3, 4, 5);
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                // Layout traced: ticks, then 1 pressure series with index 4 and 2 points, (0 ms,
                // 2.5) and (2 ms, 3.5), then 2 PWM series: index 0 with 0 points, and index 7 with
                // 1 point at (10 ms, 0.5).
                writer.Write(date.Ticks);
                // Plain int literals write Int32 and the L suffix writes Int64, matching ReadInt32
                // and ReadInt64; dropping an L would shift every later field by four bytes.
                writer.Write(1);
                writer.Write(4);
                writer.Write(2);
                writer.Write(0L);
                writer.Write(2.5);
                writer.Write(2L);
                writer.Write(3.5);
                writer.Write(2);
                writer.Write(0);
                writer.Write(0);
                writer.Write(7);
                writer.Write(1);
                writer.Write(10L);
                writer.Write(0.5);
            }

            TestResult opened = Configuration.OpenFileResult(path);

            Assert.Equal(date, opened.Date);
            DataResult pressure = Assert.Single(opened.DataResults);
            Assert.Equal(4, pressure.Index);
            Assert.Equal(new long[] { 0, 2 }, pressure.Result.ConvertAll(p => p.Time));
            Assert.Equal(new[] { 2.5, 3.5 }, pressure.Result.ConvertAll(p => p.Value));
            Assert.Equal(new[] { 0, 7 }, opened.PWMResults.ConvertAll(r => r.Index));
            // A zero point count ends the inner loop at once, so the next Int32 is read as the
            // following series' index.
            Assert.Empty(opened.PWMResults[0].Result);
            Assert.Equal(10, opened.PWMResults[1].Result[0].Time);
            Assert.Equal(0.5, opened.PWMResults[1].Result[0].Value);
        }

        [Fact]
        public void UnknownExtensionGivesNull()
        {
            // The file holds result XML, so the null comes from the .txt extension alone.
            Assert.Null(Configuration.OpenFileResult(Write("run.txt", "<TestResult />")));
        }
    }
}
