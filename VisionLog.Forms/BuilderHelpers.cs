/*
 * Turns text typed into form fields into F# results and options, and turns finished builder
 * outputs into per-eye measurement tuples. The parsers come in pairs: the Result variants keep the
 * rejected text as the error, and the option variants return None on failure. Parsers that take no
 * culture use the current culture, while parseDecimalString uses the invariant culture. Each
 * measurement helper maps over its builder's optional output, so it yields None until that builder
 * holds a value.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace VisionLog
{
    public static partial class BuilderHelpers
    {
        /// <summary>
        /// The custom formatting function for decimals.
        /// </summary>
        public static string FormatDioptre(decimal dptVal) {
            // Zero gives an empty string, so the field shows blank rather than "0". Any other
            // value goes through F# "%g" formatting.
            if (dptVal == 0M) 
                return "";
            else {
                // The type arguments describe a format that takes one decimal and yields a string.
                // PrintFormatToStringThen returns a curried function, which is then invoked with
                // the value.
                var format = new PrintfFormat<FSharpFunc<decimal, string>, Unit, string, string, decimal>("%g");
                return PrintfModule.PrintFormatToStringThen<FSharpFunc<decimal, string>>(format).Invoke(dptVal / 1M);
            }
        }
        private static int timerCount = 0;

        /// <summary>
        /// The parser of free text fields: any text is taken as it is.
        /// </summary>
        internal static readonly FSharpFunc<string, FSharpResult<string, string>> acceptText =
            FSharpFunc<string, FSharpResult<string, string>>.FromConverter(FSharpResult<string, string>.NewOk);

        /// <summary>
        /// At run time an F# None is null, so the null check is the None test. For example, None
        /// gives 0 and Some 1.5 gives 1.5.
        /// </summary>
        internal static decimal noneToZero(FSharpOption<decimal> x) {
            return x == null ? 0M : x.Value;
        }

        /// <summary>
        /// The invariant culture with NumberStyles.Number reads a point as the decimal separator
        /// whatever the machine locale, and allows a leading sign and surrounding whitespace. For
        /// example, "-2.25" gives Some -2.25 and "abc" gives null, which is None.
        /// </summary>
        internal static FSharpOption<decimal> parseDecimalString(string s) {
            decimal outDecimal;
            if (decimal.TryParse(s, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out outDecimal)) 
                return FSharpOption<decimal>.Some(outDecimal);
            else
                return null; 
        }
        
        /// <summary>
        /// Unlike parseDecimalString, this uses the current culture. On failure the original text
        /// comes back as the Error, so the caller can show what was rejected.
        /// </summary>
        internal static FSharpResult<decimal, string> formulaParseDecimal(string s) {
            decimal outDecimal;
            if (decimal.TryParse(s, out outDecimal)) 
                return FSharpResult<decimal, string>.NewOk(outDecimal);
            else
                return FSharpResult<decimal, string>.NewError(s); 
        }
        
        /// <summary>
        /// Lifts an int option to a decimal option, and None stays None. For example, Some 3 gives
        /// Some 3M.
        /// </summary>
        internal static FSharpOption<decimal> parseDecimalInt(FSharpOption<int> x) {
            FSharpOption<decimal> tmp = null;
            if (x != null) {
                tmp = FSharpOption<decimal>.Some((decimal) x.Value);
            }
            else
                tmp = null;
            return tmp;
        }
        
        /// <summary>
        /// Parses with the current culture. On failure the Error carries the input text unchanged.
        /// </summary>
        internal static FSharpResult<DateTime, string> formulaParseDate(string s) {
            DateTime outDate;
            if (DateTime.TryParse(s, out outDate))
                return FSharpResult<DateTime, string>.NewOk(outDate);
            else
                return FSharpResult<DateTime, string>.NewError(s);
        }
        
        /// <summary>
        /// Same parse as formulaParseDate, but failure gives None instead of an error.
        /// </summary>
        internal static FSharpOption<DateTime> parseDateString(string s) {
            DateTime outDate;
            if (DateTime.TryParse(s, out outDate))
                return FSharpOption<DateTime>.Some(outDate);
            else
                return null;
        }
        
        /// <summary>
        /// Parses with the current culture. On failure the Error carries the input text.
        /// </summary>
        internal static FSharpResult<TimeSpan, string> formulaParseTime(string s) {
            TimeSpan outTime;
            if (TimeSpan.TryParse(s, out outTime))
                return FSharpResult<TimeSpan, string>.NewOk(outTime);
            else
                return FSharpResult<TimeSpan, string>.NewError(s);
        }
        
        /// <summary>
        /// Same parse as formulaParseTime, but failure gives None.
        /// </summary>
        internal static FSharpOption<TimeSpan> parseTimeString(string s) {
            TimeSpan outTime;
            if (TimeSpan.TryParse(s, out outTime))
                return FSharpOption<TimeSpan>.Some(outTime);
            else
                return null;
        }
        
        /// <summary>
        /// This overload chains on an earlier parse and tries the time only when incoming is Ok. An
        /// incoming Error and unparsable text both give the same fixed message, so the earlier
        /// error text is not passed on.
        /// </summary>
        internal static FSharpResult<TimeSpan, string> formulaParseTime(FSharpResult<string, string> incoming) {
            TimeSpan outTime;
            if (incoming.IsOk && TimeSpan.TryParse(incoming.ResultValue, out outTime))
                return FSharpResult<TimeSpan, string>.NewOk(outTime);
            else
                return FSharpResult<TimeSpan, string>.NewError("Can't happen.");
        }

        // Wraps the finished axial length samples of a builder into a measurement for the given eye.
        internal static FSharpOption<Tuple<TEye, Measurement, FSharpList<TData>>> axialLengthMeasurement<TEye, TData>(EntryBuilder entryBuilder, TEye eye, ParsingBuilder<FSharpList<decimal>> builder) {
            var toMeasurement = FuncConvert.FromFunc((FSharpList<decimal> samples) =>
                new Tuple<TEye, Measurement, FSharpList<TData>>(eye, Measurement.NewAxialLength(new AxialLengthSet(entryBuilder.alDevice.OutOption, samples)), FSharpList<TData>.Empty));
            // Map gives None while the builder's output state holds no value; otherwise it gives
            // the tuple. The device option is read from entryBuilder.alDevice when Map runs, and
            // the data list is always empty.
            return OptionModule.Map(toMeasurement, builder.OutCell.State.ToOption);
        }

        // Wraps the finished autorefraction of a builder into a measurement for the given eye.
        internal static FSharpOption<Tuple<TEye, Measurement, FSharpList<TData>>> autorefractionMeasurement<TEye, TData>(TEye eye, AutorefractionBuilder builder) {
            var toMeasurement = FuncConvert.FromFunc((Autorefraction autorefraction) =>
                new Tuple<TEye, Measurement, FSharpList<TData>>(eye, Measurement.NewAutorefraction(autorefraction), FSharpList<TData>.Empty));
            // Same pattern as axialLengthMeasurement, with no device lookup.
            return OptionModule.Map(toMeasurement, builder.OutCell.State.ToOption);
        }

        // Wraps the finished acuity test of a builder into a measurement for the given eye.
        internal static FSharpOption<Tuple<TEye, Measurement, FSharpList<TData>>> acuityTestMeasurement<TEye, TData>(TEye eye, AcuityTestBuilder builder) {
            var toMeasurement = FuncConvert.FromFunc((AcuityTest acuityTest) =>
                new Tuple<TEye, Measurement, FSharpList<TData>>(eye, Measurement.NewAcuityTest(acuityTest), FSharpList<TData>.Empty));
            return OptionModule.Map(toMeasurement, builder.OutCell.State.ToOption);
        }

        // Wraps the finished focus reach test of a builder into a measurement for the given eye.
        internal static FSharpOption<Tuple<TEye, Measurement, FSharpList<TData>>> focusReachMeasurement<TEye, TData>(TEye eye, FocusReachBuilder builder) {
            var toMeasurement = FuncConvert.FromFunc((FocusReachTest focusReach) =>
                new Tuple<TEye, Measurement, FSharpList<TData>>(eye, Measurement.NewFocusReach(focusReach), FSharpList<TData>.Empty));
            // Reads the builder's state through its @out member rather than OutCell. The result is
            // otherwise shaped like the other helpers.
            return OptionModule.Map(toMeasurement, builder.@out.State.ToOption);
        }
    }
}
