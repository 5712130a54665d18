/*
 * Builds one autorefraction from device and mode text, sphere, cylinder, axis and a 6 m flag, and
 * keeps the result in an OutputCell that is Inactive, Invalid or Active. Each of the five parsers'
 * OnChange events and the To6m setter rerun reevaluate. reevaluate decides activity from the three
 * numeric fields only, then reads all fields into the new state.
 */
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System.Linq;
using System.Collections.Generic;

namespace VisionLog
{
    [global::System.Serializable]
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
    public class AutorefractionBuilder : NotifyPropertyChangedBase
    {
        internal ParsingBuilder<string> device;
        internal ParsingBuilder<string> mode;
        internal ParsingBuilder<decimal> sph;
        internal ParsingBuilder<decimal> cyl;
        internal ParsingBuilder<decimal> axis;
        internal bool to6m;
        internal OutputCell<Autorefraction> @out;
        internal int initState;
        public AutorefractionBuilder()
        {
            device = new ParsingBuilder<string>(BuilderHelpers.acceptText, "Autorefraction device:", true, "");
            mode = new ParsingBuilder<string>(BuilderHelpers.acceptText, "Autorefraction mode:", true, "");
            sph = new ParsingBuilder<decimal>(BuilderHelpers.tryParseDiopters, "Autorefraction sphere:", true, "");
            cyl = new ParsingBuilder<decimal>(BuilderHelpers.tryParseDiopters, "Autorefraction cylinder:", true, "");
            axis = new ParsingBuilder<decimal>(BuilderHelpers.tryParseAxis, "Autorefraction axis:", true, "");
            to6m = false;
            @out = new OutputCell<Autorefraction>(OutputState<Autorefraction>.Inactive);
            initState = 1;
            // Device and mode changes also rerun reevaluate, so their text is picked up in the
            // Active state even though they take no part in deciding activity.
            foreach (var onChange in new[] { device.OnChange, mode.OnChange, sph.OnChange, cyl.OnChange, axis.OnChange })
                onChange.AddHandler(new FSharpHandler<Unit>((sender, args) => reevaluate()));
        }
        public bool To6m
        {
            get
            {
                if (initState < 1) { LanguagePrimitives.IntrinsicFunctions.FailInit(); }
                return to6m;
            }
            set
            {
                if (initState < 1) { LanguagePrimitives.IntrinsicFunctions.FailInit(); }
                to6m = value;
                Notify("To6m");
                // Flipping the flag changes the built value only while the cell is Active; with no
                // numeric field set the cell stays Inactive.
                reevaluate();
            }
        }
        public ParsingBuilder<string> Device
        {
            get
            {
                if (initState < 1) { LanguagePrimitives.IntrinsicFunctions.FailInit(); }
                return device;
            }
        }
        public ParsingBuilder<string> Mode
        {
            get
            {
                if (initState < 1) { LanguagePrimitives.IntrinsicFunctions.FailInit(); }
                return mode;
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
        public OutputCell<Autorefraction> OutCell
        {
            get
            {
                if (initState < 1) { LanguagePrimitives.IntrinsicFunctions.FailInit(); }
                return @out;
            }
        }
        internal void reevaluate()
        {
            // Only sphere, cylinder and axis decide validity and activity, so device or mode text
            // alone leaves the cell Inactive; as elsewhere, any Invalid wins and otherwise Active
            // beats Inactive.
            var activity = new List<OutputActivity> { sph.OutCell.State.Activity, cyl.OutCell.State.Activity, axis.OutCell.State.Activity }.Aggregate((OutputActivity act1, OutputActivity act2) => OutputActivity.merge(act1, act2));
            if (activity.IsInvalid)
            {
                // Holds the merged message, e.g. "Autorefraction sphere: A decimal comma is not
                // accepted; use a decimal point." for sphere "1,5".
                var str = ((OutputActivity.Invalid)activity)._errorMessage;
                @out.State = OutputState<Autorefraction>.NewInvalid(str);
            }
            else if (activity.IsInactive)
            {
                @out.State = OutputState<Autorefraction>.Inactive;
            }
            else
            {
                // Sphere and cylinder fall back to 0 when their field has no value and the axis
                // stays an option, so cylinder "-0.5" alone gives Refraction(0, -0.5, None).
                var refraction = new Refraction(sph.OutOption == null ? 0.0M : sph.OutOption.Value, cyl.OutOption == null ? 0.0M : cyl.OutOption.Value, axis.OutOption);
                // Blank device and mode arrive as None, since the entry tests expect
                // Autorefraction(null, null, false, ...) when only numbers were typed.
                @out.State = OutputState<Autorefraction>.NewActive(new Autorefraction(device.OutOption, mode.OutOption, to6m, refraction));
            }
        }
    }
}
