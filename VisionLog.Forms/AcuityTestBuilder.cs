/*
 * Turns the text fields of one acuity test (sphere, cylinder, axis and result text), its result
 * type and its expert flag into one OutputCell that holds an AcuityTest, an Inactive state or an
 * Invalid message. The three ParsingBuilders report edits through OnChange, and each property
 * setter calls Notify and then reevaluate, so every edit rebuilds resultOut first and then the
 * output cell. Setting @out.State fires the cell's own OnChange, which is how readers of OutCell
 * learn of the change.
 */
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System;
using System.Linq;
using System.Collections.Generic;

namespace VisionLog
{
    [Serializable]
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
    public class AcuityTestBuilder : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Self-reference that is filled in once the other fields are set up; reevaluate raises
        /// ResultOutState through it rather than through this.
        /// </summary>
        internal FSharpRef<AcuityTestBuilder> builder;
        internal ParsingBuilder<decimal> sph;
        internal ParsingBuilder<decimal> cyl;
        internal ParsingBuilder<decimal> axis;
        internal bool isExpertTest;
        internal AcuityResultType resultType;
        internal string rawResult;
        internal OutputState<AcuityResult> resultOut;
        internal OutputCell<AcuityTest> @out;
        /// <summary>
        /// Becomes 1 only after every field is assigned, and each accessor calls FailInit while it
        /// is below 1, so a member reached during construction fails instead of reading half-set
        /// fields.
        /// </summary>
        internal int initState;
        public AcuityTestBuilder()
        {
            builder = new FSharpRef<AcuityTestBuilder>(null);
            sph = new ParsingBuilder<decimal>(BuilderHelpers.tryParseDiopters, "Acuity test sphere:", true, "");
            cyl = new ParsingBuilder<decimal>(BuilderHelpers.tryParseDiopters, "Acuity test cylinder:", true, "");
            axis = new ParsingBuilder<decimal>(BuilderHelpers.tryParseAxis, "Acuity test axis:", true, "");
            isExpertTest = false;
            resultType = AcuityResultType.Undefined;
            rawResult = "";
            resultOut = OutputState<AcuityResult>.Inactive;
            @out = new OutputCell<AcuityTest>(OutputState<AcuityTest>.Inactive);
            builder.contents = this;
            initState = 1;
            // Subscribed after initState is set, so a raw-text change in any of the three parsers
            // reruns reevaluate on a fully built object.
            foreach (var onChange in new[] { sph.OnChange, cyl.OnChange, axis.OnChange })
                onChange.AddHandler(new FSharpHandler<Unit>((sender, args) => reevaluate()));
        }
        public bool IsExpertTest
        {
            get
            {
                if (initState < 1) { LanguagePrimitives.IntrinsicFunctions.FailInit(); }
                return isExpertTest;
            }
            set
            {
                if (initState < 1) { LanguagePrimitives.IntrinsicFunctions.FailInit(); }
                isExpertTest = value;
                Notify("IsExpertTest");
                reevaluate();
            }
        }
        public AcuityResultType ResultType
        {
            get
            {
                if (initState < 1) { LanguagePrimitives.IntrinsicFunctions.FailInit(); }
                return resultType;
            }
            set
            {
                if (initState < 1) { LanguagePrimitives.IntrinsicFunctions.FailInit(); }
                resultType = value;
                Notify("ResultType");
                reevaluate();
            }
        }
        public string RawResult
        {
            get
            {
                if (initState < 1) { LanguagePrimitives.IntrinsicFunctions.FailInit(); }
                return rawResult;
            }
            set
            {
                if (initState < 1) { LanguagePrimitives.IntrinsicFunctions.FailInit(); }
                rawResult = value;
                Notify("RawResult");
                reevaluate();
            }
        }
        public OutputState<AcuityResult> ResultOutState
        {
            get
            {
                if (initState < 1) { LanguagePrimitives.IntrinsicFunctions.FailInit(); }
                return resultOut;
            }
        }
        public OutputCell<AcuityTest> OutCell
        {
            get
            {
                if (initState < 1) { LanguagePrimitives.IntrinsicFunctions.FailInit(); }
                return @out;
            }
        }
        public ParsingBuilder<decimal> Sph
        {
            get
            {
                if (initState < 1) { LanguagePrimitives.IntrinsicFunctions.FailInit(); }
                return sph;
            }
        }
        public ParsingBuilder<decimal> Cyl
        {
            get
            {
                if (initState < 1) { LanguagePrimitives.IntrinsicFunctions.FailInit(); }
                return cyl;
            }
        }
        public ParsingBuilder<decimal> Axis
        {
            get
            {
                if (initState < 1) { LanguagePrimitives.IntrinsicFunctions.FailInit(); }
                return axis;
            }
        }
        internal void reevaluate()
        {
            // Whitespace-only result text counts as blank, so "  " behaves like no result at all.
            var resultIsBlank = string.Equals(rawResult.Trim(), "");
            if (resultType.Tag == AcuityResultType.Tags.Undefined)
            {
                // With no result type chosen the text can't be read: blank text leaves the result
                // inactive, and any other text, e.g. "0.8", makes it Invalid.
                resultOut = resultIsBlank ? OutputState<AcuityResult>.Inactive : OutputState<AcuityResult>.NewInvalid("It is invalid to have an acuity test result without selecting a result type.");
            }
            else
            {
                // Blank text is passed as None, and with a type chosen this still yields a result
                // (a NoResult of that type, as the entry tests expect); text the type can't read
                // returns null, e.g. "3" for Decimal.
                var result = LogModule.tryReadAcuityResult(resultType, resultIsBlank ? null : FSharpOption<string>.Some(rawResult));
                resultOut = result == null ? OutputState<AcuityResult>.NewInvalid($"Invalid acuity result for result type {resultType.ToString()}.") : OutputState<AcuityResult>.NewActive(result.Value);
            }
            builder.contents.Notify("ResultOutState");
            // Folds the four activities left to right with merge: any Invalid wins and the
            // messages are joined with a space, otherwise Active wins over Inactive.
            var outputActivity = new List<OutputActivity> { sph.OutCell.State.Activity, cyl.OutCell.State.Activity, axis.OutCell.State.Activity, resultOut.Activity }.Aggregate((OutputActivity act1, OutputActivity act2) => OutputActivity.merge(act1, act2));
            if (outputActivity.IsInvalid)
            {
                var str = ((OutputActivity.Invalid)outputActivity)._errorMessage;
                @out.State = OutputState<AcuityTest>.NewInvalid(str);
            }
            else if (!sph.IsActive && !cyl.IsActive && !axis.IsActive && string.Equals(rawResult.Trim(), ""))
            {
                // Reached when nothing is invalid, no refraction field is active and the result
                // text is blank; a chosen result type on its own, whose resultOut is an Active
                // NoResult, therefore produces no test.
                @out.State = OutputState<AcuityTest>.Inactive;
            }
            else
            {
                // A missing sphere or cylinder becomes 0 and the axis stays optional, so sphere
                // "-1" alone gives Refraction(-1, 0, None).
                var refraction = new Refraction(sph.OutOption == null ? 0.0M : sph.OutOption.Value, cyl.OutOption == null ? 0.0M : cyl.OutOption.Value, axis.OutOption);
                var resultOption = resultOut.ToOption;
                // resultOut is Inactive here only when no type is chosen and the text is blank, so
                // a refraction without a type records NoResult(Undefined).
                var result = resultOption != null ? resultOption.Value : AcuityResult.NewNoResult(AcuityResultType.Undefined);
                @out.State = OutputState<AcuityTest>.NewActive(new AcuityTest(refraction, result, isExpertTest));
            }
        }
    }
}
