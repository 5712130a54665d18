/*
 * Tests the entry form and its parts. They cover how EntryBuilder turns typed text for both eyes
 * into a candidate entry and a status line, and how each BuilderHelpers parser reads or refuses
 * text. They also cover how OutputActivity.merge combines states and how the acuity result type
 * gates result text. Parser cases go through AssertParsed, which compares the whole Ok or Error
 * result.
 */
using System;
using Microsoft.FSharp.Core;
using VisionLog;
using Xunit;
using static VisionLog.Tests.Make;

namespace VisionLog.Tests
{
    public class EntryFormTests
    {
        [Fact]
        public void RawTextForBothEyesMakesACandidateEntry()
        {
            var builder = new EntryBuilder();
            Assert.Equal("No data waiting to commit.", builder.EntryInfo);
            Assert.True(builder.EntryActivity.IsInactive);

            builder.AutorefractionR.Sph.Raw = "-2.5";
            builder.AutorefractionR.Cyl.Raw = "-0.5";
            builder.AutorefractionR.Axis.Raw = "180";
            builder.AlSamplesL.Raw = "23.1; 23.2";
            builder.FocusReachR.Reach.Raw = "45";

            // Three measurements, not five fields: the right autorefraction's three fields make
            // one measurement, and the text keeps its trailing space.
            Assert.Equal("3 measurements ready to commit. ", builder.EntryInfo);
            Assert.True(builder.EntryActivity.IsActive);
            Assert.True(builder.EntryReadyForCommit);
            // The candidate lists focus reach, autorefraction and axial length rather than the
            // typing order; reach 45 cm becomes 0.45 m and samples in millimetres become metres,
            // e.g. 23.1 becomes 0.0231.
            Assert.Equal(List(
                    M(EyeSide.Right, Measurement.NewFocusReach(new FocusReachTest(null, 0.45M, 0M, 0M))),
                    M(EyeSide.Right, Measurement.NewAutorefraction(new Autorefraction(null, null, false, new Refraction(-2.5M, -0.5M, Some(180M))))),
                    M(EyeSide.Left, Measurement.NewAxialLength(new AxialLengthSet(null, List(0.0231M, 0.0232M))))),
                builder.entryCandidate.Value.Measurements);

            builder.AutorefractionR.Sph.Raw = "1,5";
            // The message is prefixed with the parser's label and a space, and it reaches
            // EntryActivity through the merged activities.
            Assert.Equal(OutputActivity.NewInvalid("Autorefraction sphere: A decimal comma is not accepted; use a decimal point."), builder.EntryActivity);
            Assert.Equal("Autorefraction sphere: A decimal comma is not accepted; use a decimal point.", builder.EntryInfo);
            Assert.False(builder.EntryReadyForCommit);

            // Clearing sphere leaves cylinder and axis active, so the entry is ready again with
            // sphere taken as 0.
            builder.AutorefractionR.Sph.Raw = "";
            Assert.True(builder.EntryReadyForCommit);
            // 200 lies outside the 0 to 180 axis range checked in AxisLiesFrom0To180.
            builder.AutorefractionR.Axis.Raw = "200";
            Assert.Equal(OutputActivity.NewInvalid("Autorefraction axis: Parsing failed."), builder.EntryActivity);
        }

        /// <summary>
        /// 30 is read but 30.25 is refused with the generic message, while a comma gets its own
        /// message.
        /// </summary>
        [Theory]
        [InlineData("-2.5", "-2.5", null)]
        [InlineData("30", "30", null)]
        [InlineData("30.25", null, "Parsing failed.")]
        [InlineData("1,5", null, "A decimal comma is not accepted; use a decimal point.")]
        [InlineData("minus two", null, "Parsing failed.")]
        public void DioptersAreReadWithinTheirRange(string raw, string value, string error) =>
            AssertParsed(BuilderHelpers.tryParseDiopters, raw, value == null ? null : (object)decimal.Parse(value), error);

        /// <summary>
        /// "3" is refused although it is a well-formed number, so the reach parser checks more than
        /// the number format.
        /// </summary>
        [Theory]
        [InlineData("45", "0.45", null)]
        [InlineData("3", null, "Parsing failed.")]
        [InlineData("4,5", null, "A decimal comma is not accepted; use a decimal point.")]
        public void ReachIsReadInCentimetresAndGivenInMetres(string raw, string value, string error) =>
            AssertParsed(BuilderHelpers.tryParseReach_cm, raw, value == null ? null : (object)decimal.Parse(value), error);

        /// <summary>
        /// The expected int is cast to decimal because AssertParsed unboxes value to T, and a boxed
        /// int would not unbox to decimal.
        /// </summary>
        [Theory]
        [InlineData("0", 0, null)]
        [InlineData("180", 180, null)]
        [InlineData("181", null, "Parsing failed.")]
        [InlineData("-1", null, "Parsing failed.")]
        public void AxisLiesFrom0To180(string raw, int? value, string error) =>
            AssertParsed(BuilderHelpers.tryParseAxis, raw, value.HasValue ? (object)(decimal)value.Value : null, error);

        [Fact]
        public void DatesAndTimeZoneOffsetsAreRead()
        {
            AssertParsed(BuilderHelpers.tryParseDateTime, "2024-03-01 10:30", new DateTime(2024, 3, 1, 10, 30, 0), null);
            AssertParsed(BuilderHelpers.tryParseDateTime, "soon", null, "Parsing failed.");
            AssertParsed(BuilderHelpers.tryParseTimeZoneOffset, "+02:00", TimeSpan.FromHours(2), null);
            AssertParsed(BuilderHelpers.tryParseTimeZoneOffset, "-05:30", TimeSpan.FromHours(-5.5), null);
            // Offsets within range are read with either sign and with half hours; +14:30 is
            // refused as too large, and text that is not a time span gets a message different from
            // the number parsers'.
            AssertParsed(BuilderHelpers.tryParseTimeZoneOffset, "+14:30", null, "Absolute time zone offset too large.");
            AssertParsed(BuilderHelpers.tryParseTimeZoneOffset, "+01,00", null, "A decimal comma is not accepted; use a decimal point.");
            AssertParsed(BuilderHelpers.tryParseTimeZoneOffset, "CET", null, "TimeSpan parsing failed.");
        }

        [Fact]
        public void DatesAndDecimalsReadAlikeWhereDayComesBeforeMonth() =>
            InCulture("de-DE", () =>
            {
                // By de-DE rules 03/01/2024 is 3 January; the expected 1 March and the
                // point-decimal -2.5 show the parsers don't follow the current culture.
                AssertParsed(BuilderHelpers.tryParseDateTime, "03/01/2024 10:30", new DateTime(2024, 3, 1, 10, 30, 0), null);
                AssertParsed(BuilderHelpers.tryParseDiopters, "-2.5", -2.5M, null);
            });

        static void AssertParsed<T>(FSharpFunc<string, FSharpResult<T, string>> parser, string raw, object value, string error)
        {
            FSharpResult<T, string> result = parser.Invoke(raw);
            // The cast to T runs only in the Ok branch, so error cases may pass a null value; the
            // results compare by tag and payload.
            Assert.Equal(error == null ? FSharpResult<T, string>.NewOk((T)value) : FSharpResult<T, string>.NewError(error), result);
        }

        [Fact]
        public void MergeKeepsErrorsAndActivity()
        {
            OutputActivity a = OutputActivity.NewInvalid("a"), b = OutputActivity.NewInvalid("b");
            OutputActivity active = OutputActivity.Active, inactive = OutputActivity.Inactive;
            // Two Invalids join their messages with a space in argument order; an Invalid wins
            // over either other state on either side, and Active wins over Inactive in either
            // order.
            Assert.Equal(OutputActivity.NewInvalid("a b"), OutputActivity.merge(a, b));
            Assert.Equal(a, OutputActivity.merge(a, active));
            Assert.Equal(b, OutputActivity.merge(inactive, b));
            Assert.Equal(b, OutputActivity.merge(active, b));
            Assert.Equal(inactive, OutputActivity.merge(inactive, inactive));
            Assert.Equal(active, OutputActivity.merge(inactive, active));
            Assert.Equal(active, OutputActivity.merge(active, inactive));
        }

        [Fact]
        public void AnAcuityResultNeedsAResultType()
        {
            var builder = new EntryBuilder();
            builder.AcuityTestL.RawResult = "0.8";
            // Text without a chosen type makes the whole entry Invalid, not just this eye.
            Assert.Equal(OutputActivity.NewInvalid("It is invalid to have an acuity test result without selecting a result type."), builder.EntryActivity);

            builder.AcuityTestL.ResultType = AcuityResultType.Decimal;
            // With no refraction typed the test still builds, with sphere and cylinder 0 and no
            // axis.
            Assert.Equal(OutputState<AcuityTest>.NewActive(new AcuityTest(new Refraction(0M, 0M, null), AcuityResult.NewDecimal(0.8M), false)),
                builder.AcuityTestL.OutCell.State);
            builder.AcuityTestL.RawResult = "3";
            Assert.Equal("Invalid acuity result for result type Decimal.", builder.EntryInfo);
        }

        [Fact]
        public void AChosenResultTypeLetsAnEyeWithoutResultTextCommit()
        {
            var builder = new EntryBuilder();
            // The both-eyes setter gives each eye the type, but that alone makes no acuity
            // measurement, so only the axial length is counted.
            builder.AcuityResultType = AcuityResultType.Decimal;
            builder.AlSamplesR.Raw = "24.7";
            Assert.Equal("1 measurement ready to commit. ", builder.EntryInfo);

            builder.AcuityTestR.Sph.Raw = "-1";
            // Once sphere is typed the test commits with a NoResult of the chosen type, listed
            // before the axial length.
            var acuity = new AcuityTest(new Refraction(-1M, 0M, null), AcuityResult.NewNoResult(AcuityResultType.Decimal), false);
            Assert.Equal(List(M(EyeSide.Right, Measurement.NewAcuityTest(acuity)), M(EyeSide.Right, Measurement.NewAxialLength(new AxialLengthSet(null, List(0.0247M))))),
                builder.entryCandidate.Value.Measurements);
        }

        [Fact]
        public void BothEyeSettersSetEachEye()
        {
            var builder = new EntryBuilder();
            builder.AutorefractionDevice = "Nidek";
            builder.AcuityResultType = AcuityResultType.LogMAR;
            builder.FocusReachRawTargetBoth = "text";

            // Each both-eyes setter writes the same value into the left and right builders'
            // fields.
            Assert.Equal(new[] { "Nidek", "Nidek" }, new[] { builder.AutorefractionL.Device.Raw, builder.AutorefractionR.Device.Raw });
            Assert.Equal(new[] { AcuityResultType.LogMAR, AcuityResultType.LogMAR }, new[] { builder.AcuityTestL.ResultType, builder.AcuityTestR.ResultType });
            Assert.Equal(new[] { "text", "text" }, new[] { builder.FocusReachL.Target.Raw, builder.FocusReachR.Target.Raw });
        }
    }
}
