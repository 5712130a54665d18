/*
 * Turns text fields into typed values for data binding and combines them into one focus reach test
 * result. Each ParsingBuilder holds a raw string and runs its parser whenever that string is set.
 * It stores the resulting Active, Inactive or Invalid state in its OutputCell and raises
 * property-change notifications for the properties derived from it. FocusReachBuilder owns four
 * such builders and subscribes to each one's OnChange event, so each signalled change recomputes
 * its own output cell from the children's current states. Change notifications from every class
 * flow through the F# event held in NotifyPropertyChangedBase.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace VisionLog
{
    [SuppressMessage("ReSharper", "ArrangeThisQualifier")]
    public class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Backs the explicit PropertyChanged event; Notify triggers it with this object as sender
        /// and the given property name.
        /// </summary>
        internal FSharpEvent<PropertyChangedEventHandler, PropertyChangedEventArgs> notifierEvent = new FSharpEvent<PropertyChangedEventHandler, PropertyChangedEventArgs>();

        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        public void Notify(string propertyName)
        {
            notifierEvent.Trigger(this, new PropertyChangedEventArgs(propertyName));
        }
        
        /// <summary>
        /// Implemented explicitly so that handlers added through the interface are attached to and
        /// detached from the published F# event rather than a separate C# event field.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                notifierEvent.Publish.AddHandler(value);
            }
            remove
            {
                notifierEvent.Publish.RemoveHandler(value);
            }
        }
    }
    
    [SuppressMessage("ReSharper", "ArrangeThisQualifier")]
    public partial class OutputCell<Out> : NotifyPropertyChangedBase
    {
        internal OutputState<Out> output;
        internal FSharpEvent<Unit> onChange;

        /// <summary>
        /// Both flags test the case of the output field; at most one of them is true, and both are
        /// false while the state is Inactive.
        /// </summary>
        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        public bool IsActive
        {
            get
            {
                return output is OutputState<Out>.Active;
            }
        }

        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        public bool IsInvalid
        {
            get
            {
                return output is OutputState<Out>.Invalid;
            }
        }
    }

    /// <inheritdoc cref="INotifyPropertyChanged"/>
    /// <summary>
    /// A class to help build parse models to support property binding in WPF:
    /// </summary>
    [SuppressMessage("ReSharper", "ArrangeThisQualifier")]
    public class ParsingBuilder<Out> : NotifyPropertyChangedBase
    {
        internal FSharpFunc<string, FSharpResult<Out, string>> tryParser;
        internal string parseErrorMessage;

        internal bool emptyIsInactive;
        
        internal string raw;

        /// <summary>
        /// Evaluates the initial raw text immediately, so the output cell already reflects it
        /// before any binding reads it.
        /// </summary>
        public ParsingBuilder(FSharpFunc<string, FSharpResult<Out, string>> tryParser, string parseErrorMessage, bool emptyIsInactive, string raw)
        {
            this.tryParser = tryParser;
            this.parseErrorMessage = parseErrorMessage;
            this.emptyIsInactive = emptyIsInactive;
            this.raw = raw;
            // Must be created before reevaluate runs, because reevaluate writes its State.
            this.@out = new OutputCell<Out>(OutputState<Out>.Inactive);
            this.reevaluate();
        }

        /// <summary>
        /// Sets or gets the raw string value to be parsed.
        /// </summary>
        public string Raw
        {
            get
            {
                return raw;
            }
            set
            {
                // Raw is announced first, then reevaluate reparses and announces the derived
                // properties; there is no equality check, so every assignment reparses even when
                // the text is unchanged.
                raw = value;
                this.Notify(nameof(Raw));
                this.reevaluate();
            }
        }

        internal OutputCell<Out> @out;

        /// <summary>
        /// Some only when the cell's state is Active, through OutputState.ToOption.
        /// </summary>
        public FSharpOption<Out> OutOption => @out.State.ToOption;

        public bool IsActive => @out.State is OutputState<Out>.Active;
        public bool IsInvalid => @out.State is OutputState<Out>.Invalid;

        public OutputCell<Out> OutCell => @out;
        public IEvent<FSharpHandler<Unit>, Unit> OnChange => @out.OnChange;

        internal void reevaluate()
        {
            OutputState<Out> state;
            // With emptyIsInactive set, empty or whitespace-only text such as "  " yields Inactive
            // without calling the parser.
            if (emptyIsInactive &&
                Raw.Trim() == "")
            {
                state = OutputState<Out>.Inactive;
            }
            else
            {
                var result = tryParser.Invoke(raw);
                // A parser error becomes Invalid with the prefix and the error joined by a space.
                // For example, prefix "Focus reach:" and error "bad" give "Focus reach: bad".
                state = result.IsError
                    ? OutputState<Out>.NewInvalid(parseErrorMessage + " " + result.ErrorValue)
                    : OutputState<Out>.NewActive(result.ResultValue);
            }

            @out.State = state;

            // These three properties read the cell, so each is announced only after the new state
            // is stored.
            this.Notify(nameof(OutOption));
            this.Notify(nameof(IsActive));
            this.Notify(nameof(IsInvalid));
        }
    }

    [SuppressMessage("ReSharper", "ArrangeThisQualifier")]
    public class FocusReachBuilder
    {
        internal ParsingBuilder<decimal> lensSph;
        internal ParsingBuilder<decimal> lensCyl;
        internal ParsingBuilder<decimal> reach;
        internal ParsingBuilder<string> target;
        
        internal OutputCell<FocusReachTest> @out;

        public FocusReachBuilder()
        {
            // Every field starts from empty text with emptyIsInactive set, so all four begin
            // Inactive. The Inactive combined cell therefore matches what reevaluate would compute
            // for them.
            lensSph = new ParsingBuilder<decimal>(BuilderHelpers.tryParseDiopters, "Focus reach lens sphere:", true, "");
            lensCyl = new ParsingBuilder<decimal>(BuilderHelpers.tryParseDiopters, "Focus reach lens cylinder:", true, "");
            reach = new ParsingBuilder<decimal>(BuilderHelpers.tryParseReach_cm, "Focus reach:", true, "");
            target = new ParsingBuilder<string>(BuilderHelpers.acceptText, "Focus reach target:", true, "");
            @out = new OutputCell<FocusReachTest>(OutputState<FocusReachTest>.Inactive);
            // Each child's OnChange gets a handler that recomputes the combined cell from all
            // children, ignoring sender and arguments.
            foreach (var onChange in new[] { lensSph.OnChange, lensCyl.OnChange, reach.OnChange, target.OnChange })
                onChange.AddHandler(new FSharpHandler<Unit>((sender, args) => reevaluate()));
        }

        public OutputCell<FocusReachTest> OutCell => @out;

        public ParsingBuilder<decimal> LensSph => this.lensSph;
        public ParsingBuilder<decimal> LensCyl => this.lensCyl;
        public ParsingBuilder<decimal> Reach => this.reach;
        public ParsingBuilder<string> Target => this.target;

        /// <summary>
        /// Each Raw assignment reparses that field. Reach is left as it is, and a missing target
        /// becomes empty text, which the target builder treats as Inactive.
        /// </summary>
        public void ImportDefaultsFromPrevious(FocusReachTest previous)
        {
            lensSph.Raw = previous.LensSph.ToString();
            lensCyl.Raw = previous.LensCyl.ToString();
            target.Raw = Operators.DefaultArg(previous.Target, "");
        }
                
        internal void reevaluate()
        {
            // Folds the activities of the two lenses and reach pairwise with OutputActivity.merge,
            // as merge(merge(sphere, cylinder), reach). Target is not part of the fold and only
            // supplies its option.
            switch (ListModule.Reduce(FuncConvert.FromFunc<OutputActivity, OutputActivity, OutputActivity>((x, y) => OutputActivity.merge(x, y)),
                FSharpList<OutputActivity>.Cons(                    
                    lensSph.OutCell.State.Activity,
                    FSharpList<OutputActivity>.Cons(
                        lensCyl.OutCell.State.Activity,
                        FSharpList<OutputActivity>.Cons(reach.OutCell.State.Activity, FSharpList<OutputActivity>.Empty)))))
            {
                // An Invalid merge result makes the whole test Invalid, carrying the merged
                // message.
                case OutputActivity.Invalid invalid: 
                    @out.State = OutputState<FocusReachTest>.NewInvalid(invalid.errorMessage);
                    break;
                default: 
                    // Reach is required: without an Active reach the test stays Inactive even if
                    // the lens fields are filled.
                    switch (reach.IsActive)
                    {
                        case false: 
                            @out.State = OutputState<FocusReachTest>.Inactive;
                            break;
                        default: 
                            // Lens options, which are None for Inactive or Invalid fields, pass
                            // through BuilderHelpers.noneToZero before the test is constructed.
                            var sph = BuilderHelpers.noneToZero(lensSph.OutOption);
                            var cyl = BuilderHelpers.noneToZero(lensCyl.OutOption);
                            // reach.OutOption.Value cannot fail here, because IsActive was just
                            // checked and ToOption returns Some for Active states.
                            @out.State = OutputState<FocusReachTest>.NewActive(
                                new FocusReachTest(target.OutOption, reach.OutOption.Value, sph, cyl)
                            );
                            break;
                    }

                    break;
            }
        }
    }
}
