/*
 * Checks the pure model functions in LogModule: adding or merging an entry by its time, reading
 * axial-length sample text, and reading acuity result text in each notation. F# None reaches C# as
 * null, so Assert.Null marks a refusal and .Value unwraps a Some.
 */
using System;
using Microsoft.FSharp.Core;
using VisionLog;
using Xunit;
using static VisionLog.Tests.Make;

namespace VisionLog.Tests
{
    public class ModelTests
    {
        [Fact]
        public void AnEntryIsAddedMergedOrRefused()
        {
            Entry first = Entry("2024-01-01T10:00:00+01:00", "Home", M(EyeSide.Left, AxialLength(0.023M)));
            Log log = Log("Ann", first);

            // A new time adds a second entry beside the first.
            Log added = LogModule.tryAddOrMergeEntry(Entry("2024-01-02T10:00:00+01:00", "Home"), log).Value;
            Assert.Equal(2, added.Entries.Count);

            // Same time and same location: the single entry keeps its left-eye measurement and
            // gains the right-eye one after it.
            Log merged = LogModule.tryAddOrMergeEntry(Entry("2024-01-01T10:00:00+01:00", "Home", M(EyeSide.Right, AxialLength(0.024M))), log).Value;
            Assert.Equal(List(M(EyeSide.Left, AxialLength(0.023M)), M(EyeSide.Right, AxialLength(0.024M))), Assert.Single(merged.Entries).Value.Measurements);

            // Same time but another location gives None, and the log is not changed.
            Assert.Null(LogModule.tryAddOrMergeEntry(Entry("2024-01-01T10:00:00+01:00", "Clinic"), log));
        }

        [Fact]
        public void AxialLengthSamplesAreReadInMillimetresAndGivenInMetres()
        {
            // Samples are split at ';' and divided by 1000, so 23.1 mm becomes 0.0231 m. A comma
            // decimal, a non-number or empty text refuses the whole list.
            Assert.Equal(List(0.0231M, 0.0232M), LogModule.tryParseAxialLengthSamples("23.1; 23.2").Value);
            Assert.Null(LogModule.tryParseAxialLengthSamples("23,1"));
            Assert.Null(LogModule.tryParseAxialLengthSamples("23.1; long"));
            Assert.Null(LogModule.tryParseAxialLengthSamples(""));
        }

        [Theory]
        [InlineData(AcuityResultType.Tags.Decimal, "0.8", true)]
        [InlineData(AcuityResultType.Tags.Decimal, "2.5", false)]
        [InlineData(AcuityResultType.Tags.Decimal, "0,8", false)]
        [InlineData(AcuityResultType.Tags.LogMAR, "1.0", true)]
        [InlineData(AcuityResultType.Tags.LogMAR, "-2", false)]
        [InlineData(AcuityResultType.Tags.LogMAR, "5", false)]
        [InlineData(AcuityResultType.Tags.MetricSnellen6, "6/12", true)]
        [InlineData(AcuityResultType.Tags.MetricSnellen6, "12", true)]
        [InlineData(AcuityResultType.Tags.MetricSnellen6, "20/12", false)]
        [InlineData(AcuityResultType.Tags.MetricSnellen6, "6/2", false)]
        [InlineData(AcuityResultType.Tags.ImperialSnellen20, "20/40", true)]
        [InlineData(AcuityResultType.Tags.ImperialSnellen20, "20/4000", false)]
        [InlineData(AcuityResultType.Tags.Undefined, "0.8", false)]
        public void AcuityResultsAreReadWithinTheDecimalRange(int tag, string raw, bool valid)
        {
            // Maps the tag constant back to its case. The array order follows Tags, 0 to 4.
            AcuityResultType type = new[] { AcuityResultType.Undefined, AcuityResultType.Decimal, AcuityResultType.LogMAR, AcuityResultType.MetricSnellen6, AcuityResultType.ImperialSnellen20 }[tag];
            FSharpOption<AcuityResult> result = LogModule.tryReadAcuityResult(type, Some(raw));

            Assert.Equal(valid, result != null);
            if (valid)
            {
                // IndexOf gives -1 when there is no slash, so the whole text is parsed: "0.8"
                // gives 0.8, while "6/12" gives 12.
                decimal value = decimal.Parse(raw.Substring(raw.IndexOf('/') + 1));
                // Index 0 holds null and is never called, because every Undefined case is expected
                // to be invalid.
                AcuityResult expected = new Func<decimal, AcuityResult>[] { null, AcuityResult.NewDecimal, AcuityResult.NewLogMAR, AcuityResult.NewMetricSnellen6, AcuityResult.NewImperialSnellen20 }[tag](value);
                Assert.Equal(expected, result.Value);
            }
        }

        [Fact]
        public void AnAcuityTestWithoutResultTextHasNoResult()
        {
            // Without text the result is NoResult carrying the requested notation, not None.
            Assert.Equal(AcuityResult.NewNoResult(AcuityResultType.LogMAR), LogModule.tryReadAcuityResult(AcuityResultType.LogMAR, null).Value);
        }
    }
}
