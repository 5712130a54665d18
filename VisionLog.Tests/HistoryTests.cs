/*
 * Tests how a log becomes per-eye history. TransformedLogModule.transform splits entries by eye
 * and sorts them by time, and Series.makeEyeReport turns those measurements into plotted points.
 * The range, EMA and ordering helpers then work on the report, and the three dates are the shared
 * expected timestamps.
 */
using System;
using System.Linq;
using VisionLog;
using Xunit;
using static VisionLog.Tests.Make;

namespace VisionLog.Tests
{
    public class HistoryTests
    {
        static readonly DateTimeOffset Jan = DateTimeOffset.Parse("2024-01-01T10:00:00+01:00");
        static readonly DateTimeOffset Feb = DateTimeOffset.Parse("2024-02-01T10:00:00+01:00");
        static readonly DateTimeOffset Mar = DateTimeOffset.Parse("2024-03-01T10:00:00+01:00");

        /// <summary>
        /// The entries are listed March, January, February so the sorting is exercised; the fourth
        /// Autorefraction argument is the 6 m flag, as LogFileTests maps use6mHorizon to it.
        /// </summary>
        static readonly Log ThreeDates = Log("Ann",
            Entry("2024-03-01T10:00:00+01:00", null, M(EyeSide.Right, Autorefraction(-2.5M, -0.5M, 180M, true)), M(EyeSide.Left, FocusReach(0.4M, -1M))),
            Entry("2024-01-01T10:00:00+01:00", null, M(EyeSide.Right, Autorefraction(-2M, -0.5M)), M(EyeSide.Left, AxialLength(0.023M, 0.0232M)), M(EyeSide.Right, AxialLength(0.0235M))),
            Entry("2024-02-01T10:00:00+01:00", "Clinic", M(EyeSide.Right, FocusReach(0.5M, -3M)), M(EyeSide.Left, Autorefraction(-1M, 0M, null, true)), M(EyeSide.Right, AxialLength(0.0231M, 0.0233M))));

        [Fact]
        public void ALogSplitsIntoEachEyesMeasurementsOldestFirst()
        {
            TransformedLog tf = TransformedLogModule.transform(ThreeDates);

            // Within one time an eye's measurements keep their listed order, so January's
            // autorefraction comes before its axial length.
            Assert.Equal(new[] { (Jan, Autorefraction(-2M, -0.5M)), (Jan, AxialLength(0.0235M)), (Feb, FocusReach(0.5M, -3M)), (Feb, AxialLength(0.0231M, 0.0233M)), (Mar, Autorefraction(-2.5M, -0.5M, 180M, true)) },
                tf.RTransformed.Measurements.Select(m => (m.DateTimeOffset, m.Measurement)));
            Assert.Equal(new[] { (Jan, AxialLength(0.023M, 0.0232M)), (Feb, Autorefraction(-1M, 0M, null, true)), (Mar, FocusReach(0.4M, -1M)) },
                tf.LTransformed.Measurements.Select(m => (m.DateTimeOffset, m.Measurement)));
            // Latest values are taken per kind: the newest right axial length is February's even
            // though March has a later entry.
            Assert.Equal(((Measurement.AxialLength)AxialLength(0.0231M, 0.0233M)).Item, tf.RTransformed.LatestAL.Value);
            Assert.Equal(((Measurement.FocusReach)FocusReach(0.5M, -3M)).Item, tf.RTransformed.LatestFR.Value);
            Assert.Equal(((Measurement.Autorefraction)Autorefraction(-2.5M, -0.5M, 180M, true)).Item, tf.RTransformed.LatestAR.Value);
            Assert.Same(ThreeDates, tf.Original);
        }

        [Fact]
        public void AnEyeReportHoldsThePointsOfEachSeries()
        {
            Series.EyeReport report = Series.makeEyeReport(EyeSide.Right, TransformedLogModule.transform(ThreeDates));

            Assert.Empty(report.AcuityTests);
            // Points are spherical equivalents, so January gives -2 + -0.5/2 = -2.25; March's
            // reading, which has the 6 m flag set, drops a further 1/6 and gives -2.75 - 1/6.
            Assert.Equal(new[] { new Series.DataPoint(Jan, -2.25M, Series.autorefractorError), new Series.DataPoint(Mar, -2.75M - 1M / 6M, Series.autorefractorError) }, report.Autorefractions);
            // -5 matches the lens -3 plus -1/0.5 for a 0.5 m reach.
            Assert.Equal(new[] { new Series.DataPoint(Feb, -5M, Series.focusReachError) }, report.FocusReaches);
            // Axial lengths are plotted in millimetres as the mean of the samples, e.g. (23.1 +
            // 23.3)/2 = 23.2.
            Assert.Equal(new[] { new Series.DataPoint(Jan, 23.5M, Series.axialLengthError), new Series.DataPoint(Feb, 23.2M, Series.axialLengthError) }, report.AxialLengths);
            Assert.Equal((Jan, Mar), (report.FirstTime, report.LastTime));

            // Refraction ranges mix autorefraction and focus reach points; January's -2.25 is left
            // out while February's point is kept, so a point at the start time counts.
            Assert.Equal(new Series.DataRange(Feb, Mar, -5M, -2.75M - 1M / 6M), Series.rangeOfRefractionsSince(Feb, report));
            // The range ends at the report's last time, March, though the last axial length is
            // February's; a start a year before January comes back as January.
            Assert.Equal(new Series.DataRange(Feb, Mar, 23.2M, 23.2M), Series.rangeOfAxialLengthsSince(Feb, report));
            Assert.Equal(new Series.DataRange(Jan, Mar, 23.2M, 23.5M), Series.rangeOfAxialLengthsSince(Jan.AddYears(-1), report));

            decimal ema = 0.5M * -2.25M + 0.5M * (-2.75M - 1M / 6M);
            // With two input points this yields one point at the later time, weighting both by
            // 0.5, with error 0.
            Assert.Equal(List(new Series.DataPoint(Mar, ema, 0M)), Series.makeEma(1, 0.5M, report.Autorefractions));
            Assert.Empty(Series.makeEma(0, 0.5M, report.AcuityTests));
        }

        [Fact]
        public void ImportDefaultsFillsANewFormFromTheLatestValues()
        {
            var builder = new EntryBuilder();
            builder.ImportDefaults(TransformedLogModule.transform(ThreeDates));

            Assert.Equal(new[] { "text", "text" }, new[] { builder.FocusReachL.Target.Raw, builder.FocusReachR.Target.Raw });
            Assert.Equal("IOLMaster", builder.AlDevice.Raw);
            // The strings come from the Make helpers' measurements, since LogFileTests maps target
            // "text", device "Nidek", mode "auto" and device "IOLMaster" to them; the flag is true
            // because March's autorefraction, the latest, has it set.
            Assert.Equal(("Nidek", "auto", true), (builder.AutorefractionDevice, builder.AutorefractionMode, builder.AutorefractionTo6m));
        }

        [Fact]
        public void AnEyeWithoutMeasurementsGivesEmptySeriesAndDefaultRanges()
        {
            Log rightOnly = Log("Ann", Entry("2024-01-01T10:00:00+01:00", null, M(EyeSide.Right, AxialLength(0.0235M))));
            TransformedLog tf = TransformedLogModule.transform(rightOnly);
            Series.EyeReport report = Series.makeEyeReport(EyeSide.Left, tf);

            Assert.Empty(tf.LTransformed.Measurements);
            Assert.Null(tf.LTransformed.LatestAL);
            Assert.Empty(report.AxialLengths);
            // An eye without data falls back to a refraction range of 0 to 0 and an axial length
            // range of 24 to 24.
            Assert.Equal((0M, 0M), (Series.rangeOfRefractionsSince(Jan, report).MinValue, Series.rangeOfRefractionsSince(Jan, report).MaxValue));
            Assert.Equal((24M, 24M), (Series.rangeOfAxialLengthsSince(Jan, report).MinValue, Series.rangeOfAxialLengthsSince(Jan, report).MaxValue));
        }

        [Fact]
        public void OnlyExpertAcuityTestsArePlotted()
        {
            AcuityTest Test(bool expert) => new AcuityTest(new Refraction(-1M, -1M, Some(90M)), AcuityResult.NewDecimal(1M), expert);
            Log log = Log("Ann",
                Entry("2024-01-01T10:00:00+01:00", null, M(EyeSide.Left, Measurement.NewAcuityTest(Test(false)))),
                Entry("2024-02-01T10:00:00+01:00", null, M(EyeSide.Left, Measurement.NewAcuityTest(Test(true)))));

            Series.EyeReport report = Series.makeEyeReport(EyeSide.Left, TransformedLogModule.transform(log));

            // Only the expert test is kept: -1 + -1/2 = -1.5, and then 1/6 is taken off as for the
            // flagged autorefraction.
            Assert.Equal(new[] { new Series.DataPoint(Feb, -1.5M - 1M / 6M, Series.acuityTestError) }, report.AcuityTests);
        }

        [Fact]
        public void EyeReportsOrderByTheirFieldsInTurn()
        {
            Series.DataPoint[] none = new Series.DataPoint[0], one = { new Series.DataPoint(Jan, 1M, 0M) };
            var first = new Series.EyeReport(none, none, one, none, Jan, Feb);
            var laterAutorefraction = new Series.EyeReport(none, one, none, none, Jan, Feb);
            var laterEnd = new Series.EyeReport(none, none, one, none, Jan, Mar);

            // Reports compare position by position in constructor order; the first position is
            // equal here, and at the second an empty array sorts before a one-point array.
            Assert.True(first.CompareTo(laterAutorefraction) < 0);
            Assert.True(first.CompareTo(laterEnd) < 0);
            Assert.True(laterEnd.CompareTo(first, System.Collections.Generic.Comparer<object>.Default) > 0);
            Assert.Equal(0, first.CompareTo(new Series.EyeReport(none, none, one, none, Jan, Feb)));
        }
    }
}
