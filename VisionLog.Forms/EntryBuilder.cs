/*
 * Collects the inputs for one log entry and turns them into an Entry candidate. The inputs are
 * left and right eye measurements plus date, time zone, location and comment, and each is a
 * builder with its own output cell. The constructor subscribes reevaluate to the change event of
 * each of the thirteen inputs, so any edit recomputes the merged activity, the candidate, the
 * status text and the property notifications that the bound front end reads. Shared settings, such
 * as the acuity result type or the autorefraction device, are written to both eyes through paired
 * properties. ImportDefaults prefills fields from the latest log values, and
 * TryCommitWithValidCandidate reevaluates before appending the candidate to a file.
 */
using System;
using System.Globalization;
using System.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

using static VisionLog.EntryModule;

namespace VisionLog {
    /// <summary>
    /// This class provides a clean interface to the outputs of each input builder,
    /// which allows front ends to interact and validate the set of builders.
    /// It also has a notion of activity which is isomorphic with the construction of a valid value of type Entry.
    ///
    /// This type is very tightly coupled to the WPF frontend, relying heavily on reactive updates.
    /// </summary>
    [Serializable()]
    public partial class EntryBuilder : NotifyPropertyChangedBase {
        /// <summary>
        /// Ref cell that holds this instance once the constructor assigns it. Every Notify call in
        /// this class goes through it, so it must be filled before reevaluate or any shared setter
        /// runs.
        /// </summary>
        internal FSharpRef<EntryBuilder> builder;

        internal FocusReachBuilder focusReachL;
        internal FocusReachBuilder focusReachR;

        internal AcuityTestBuilder acuityTestL;
        internal AcuityTestBuilder acuityTestR;

        internal AutorefractionBuilder autorefractionL;
        internal AutorefractionBuilder autorefractionR;

        internal ParsingBuilder<FSharpList<decimal>> alSamplesL;
        internal ParsingBuilder<FSharpList<decimal>> alSamplesR;
        internal ParsingBuilder<string> alDevice;
        
        internal ParsingBuilder<DateTime> dateTimeLocal;
        internal ParsingBuilder<TimeSpan> timeZoneOffset;

        internal ParsingBuilder<string> location;

        internal ParsingBuilder<string> comment;

        /// <summary>
        /// Outputs of reevaluate: the status text for the user, the Entry ready to commit (null
        /// means None, so nothing is committable), and the overall activity.
        /// </summary>
        internal string entryInfo;
        internal FSharpOption<Entry> entryCandidate;
        internal OutputActivity entryActivity;

        public EntryBuilder() {
            builder = new FSharpRef<EntryBuilder>(null);
            focusReachL = new FocusReachBuilder();
            focusReachR = new FocusReachBuilder();
            acuityTestL = new AcuityTestBuilder();
            acuityTestR = new AcuityTestBuilder();
            autorefractionL = new AutorefractionBuilder();
            autorefractionR = new AutorefractionBuilder();
            // Adapts the axial length parser into an F# function and wraps it so each raw string
            // passes through BuilderHelpers.commaCheckAndToResult, turning the optional parse into
            // a Result with a string error. Both eyes share this one parser.
            FSharpFunc<string, FSharpOption<FSharpList<decimal>>> parseSamples = FSharpFunc<string, FSharpOption<FSharpList<decimal>>>.FromConverter(LogModule.tryParseAxialLengthSamples);
            FSharpFunc<string, FSharpResult<FSharpList<decimal>, string>> tryParseSamples = FSharpFunc<string, FSharpResult<FSharpList<decimal>, string>>.FromConverter(
                raw => BuilderHelpers.commaCheckAndToResult(parseSamples, raw));
            // Each ParsingBuilder here starts with an empty raw string and true as its third
            // argument; only the time zone offset differs.
            alSamplesL = new ParsingBuilder<FSharpList<decimal>>(tryParseSamples, "Left axial length samples:", true, "");
            alSamplesR = new ParsingBuilder<FSharpList<decimal>>(tryParseSamples, "Right axial length samples:", true, "");
            alDevice = new ParsingBuilder<string>(BuilderHelpers.acceptText, "Axial length device:", true, "");
            dateTimeLocal = new ParsingBuilder<DateTime>(BuilderHelpers.tryParseDateTime, "Date:", true, "");
            // Never Inactive, since reevaluate reads its value: it starts at this machine's offset.
            timeZoneOffset = new ParsingBuilder<TimeSpan>(BuilderHelpers.tryParseTimeZoneOffset, "Time zone offset:", false, DateTimeOffset.Now.ToString("zzz", CultureInfo.InvariantCulture));
            location = new ParsingBuilder<string>(BuilderHelpers.acceptText, "Location:", true, "");
            comment = new ParsingBuilder<string>(BuilderHelpers.acceptText, "Comment:", true, "");
            // Must run before the handlers below and the reevaluate call, because reevaluate
            // notifies through builder.Value; left null, the first notification would throw.
            builder.contents = this;
            // The list includes location, comment and the axial length device, so editing them
            // also reevaluates, even though they are not part of the merged activity.
            foreach (var onChange in new[] {
                focusReachL.OutCell.OnChange, focusReachR.OutCell.OnChange, acuityTestL.OutCell.OnChange, acuityTestR.OutCell.OnChange,
                autorefractionL.OutCell.OnChange, autorefractionR.OutCell.OnChange, alSamplesL.OnChange, alSamplesR.OnChange,
                alDevice.OnChange, dateTimeLocal.OnChange, timeZoneOffset.OnChange, location.OnChange, comment.OnChange
            })
                onChange.AddHandler(new FSharpHandler<Unit>((sender, args) => reevaluate()));
            // Computes the initial state so that EntryInfo, EntryActivity and the candidate hold
            // values from the start.
            reevaluate();
        }

        public FocusReachBuilder FocusReachL =>                 focusReachL;
        public FocusReachBuilder FocusReachR =>                 focusReachR;
        public AcuityTestBuilder AcuityTestL =>                 acuityTestL;
        public AcuityTestBuilder AcuityTestR =>                 acuityTestR;
        public ParsingBuilder<string> AlDevice =>               alDevice;
        public ParsingBuilder<FSharpList<decimal>> AlSamplesL=> alSamplesL;
        public ParsingBuilder<FSharpList<decimal>> AlSamplesR=> alSamplesR;
        public AutorefractionBuilder AutorefractionL =>         autorefractionL;
        public AutorefractionBuilder AutorefractionR =>         autorefractionR;
        public ParsingBuilder<string> Comment =>                comment;
        public ParsingBuilder<string> Location =>               location;
        public ParsingBuilder<DateTime> DateTimeLocal =>        dateTimeLocal;
        public ParsingBuilder<TimeSpan> TimeZoneOffset =>       timeZoneOffset;
        public string EntryInfo =>                              entryInfo;
        /// <summary>
        /// F# represents None as null, so a non-null candidate means the last reevaluate produced a
        /// committable Entry.
        /// </summary>
        public bool EntryReadyForCommit =>                      entryCandidate != null;
        public OutputActivity EntryActivity =>                  entryActivity;

        /// <summary>
        /// Each section activity merges the left and right outputs, letting the front end mark a
        /// section without looking at each eye.
        /// </summary>
        public OutputActivity FocusReachActivity => OutputActivity.merge(focusReachL.@out.State.Activity, focusReachR.@out.State.Activity);
        public OutputActivity AcuityTestActivity => OutputActivity.merge(acuityTestL.OutCell.State.Activity, acuityTestR.OutCell.State.Activity);
        public OutputActivity AxialLengthActivity => OutputActivity.merge(alSamplesL.OutCell.State.Activity, alSamplesR.OutCell.State.Activity);
        public OutputActivity AutorefractionActivity => OutputActivity.merge(autorefractionL.OutCell.State.Activity, autorefractionR.OutCell.State.Activity);

        /// <summary>
        /// The getter reads the right eye only; the setter writes the same raw target to both eyes
        /// and notifies under this property's name.
        /// </summary>
        public string FocusReachRawTargetBoth {
            get => focusReachR.target.Raw;
            set {
                focusReachL.target.Raw = value;
                focusReachR.target.Raw = value;
                builder.Value.Notify("FocusReachRawTargetBoth");
            }
        }

        /// <summary>
        /// Writes both eyes and then calls reevaluate itself, so the entry state is recomputed with
        /// both sides already holding the new result type.
        /// </summary>
        public AcuityResultType AcuityResultType {
            get => acuityTestL.ResultType;
            set {
                acuityTestL.ResultType = value;
                acuityTestR.ResultType = value;
                builder.Value.Notify("AcuityResultType");
                reevaluate();
            }
        }

        /// <summary>
        /// Same pattern as AcuityResultType: both eyes are set first, then the state is recomputed
        /// once.
        /// </summary>
        public bool AcuityTestIsExpert {
            get => acuityTestL.IsExpertTest;
            set {
                acuityTestL.IsExpertTest = value;
                acuityTestR.IsExpertTest = value;
                builder.Value.Notify("AcuityTestIsExpert");
                reevaluate();
            }
        }

        /// <summary>
        /// Like the other shared properties, the getter reports the left eye while the setter keeps
        /// both eyes equal. Unlike the acuity settings, no reevaluate call follows here.
        /// </summary>
        public string AutorefractionDevice {
            get => autorefractionL.Device.Raw;
            set {
                autorefractionL.Device.Raw = value;
                autorefractionR.Device.Raw = value;
                builder.Value.Notify("AutorefractionDevice");
            }
        }

        public string AutorefractionMode {
            get => autorefractionL.Mode.Raw;
            set {
                autorefractionL.Mode.Raw = value;
                autorefractionR.Mode.Raw = value;
                builder.Value.Notify("AutorefractionMode");
            }
        }

        public bool AutorefractionTo6m {
            get => autorefractionL.To6m;
            set {
                autorefractionL.To6m = value;
                autorefractionR.To6m = value;
                builder.Value.Notify("AutorefractionTo6m");
            }
        }

        /// <summary>
        /// Writes raw text, not parsed values, so the builders parse it as if it were typed: local
        /// time in yyyy-MM-dd H:mm form and the machine's current offset in zzz form, for example
        /// +02:00.
        /// </summary>
        public void SetDateTimeLocalToNow() { 
            dateTimeLocal.Raw = DateTime.Now.ToString("yyyy-MM-dd H:mm", DateTimeFormatInfo.InvariantInfo);
            timeZoneOffset.Raw = DateTimeOffset.Now.ToString("zzz", CultureInfo.InvariantCulture);
        }

        public void ImportDefaults(TransformedLog tfLog) {
            // Option iteration does nothing when a side has no latest focus reach test; a test
            // without a target sets the raw text to empty.
            OptionModule.Iterate(FSharpFunc<FocusReachTest, Unit>.FromConverter(x => { focusReachR.target.Raw = Operators.DefaultArg(x.Target, ""); return null; }), tfLog.RTransformed.LatestFR);
            OptionModule.Iterate(FSharpFunc<FocusReachTest, Unit>.FromConverter(x => { focusReachL.target.Raw = Operators.DefaultArg(x.Target, ""); return null; }), tfLog.LTransformed.LatestFR);

            // Don't bother if they're using two different machines.
            if (tfLog.LTransformed.LatestAL != null && tfLog.RTransformed.LatestAL != null) {
                // Equals on the two device options is also true when both are None, in which case
                // the device is set to the empty string.
                if (Equals(tfLog.LTransformed.LatestAL.Value.Device, tfLog.RTransformed.LatestAL.Value.Device)) {
                    alDevice.Raw = Operators.DefaultArg(tfLog.LTransformed.LatestAL.Value.Device, "");
                }
            }

            // Device, mode and the 6 m flag are each copied only when both eyes' latest
            // autorefraction agree on that value. They go through the shared properties, so both
            // eyes and the notification are updated.
            if (tfLog.LTransformed.LatestAR != null && tfLog.RTransformed.LatestAR != null) {
                if (Equals(tfLog.LTransformed.LatestAR.Value.Device, tfLog.RTransformed.LatestAR.Value.Device)) {
                    AutorefractionDevice = Operators.DefaultArg(tfLog.LTransformed.LatestAR.Value.Device, "");
                }
                if (Equals(tfLog.LTransformed.LatestAR.Value.Mode, tfLog.RTransformed.LatestAR.Value.Mode)) {
                    AutorefractionMode = Operators.DefaultArg(tfLog.LTransformed.LatestAR.Value.Mode, "");
                }
                if (tfLog.LTransformed.LatestAR.Value.To6m == tfLog.RTransformed.LatestAR.Value.To6m) {
                    AutorefractionTo6m = tfLog.LTransformed.LatestAR.Value.To6m;
                }
            }
        }

        /// <summary>
        /// Reevaluates first so the candidate reflects the current inputs. Callers should check
        /// EntryReadyForCommit, since a missing candidate throws instead of returning false. The
        /// returned bool is whatever Xml.tryAppendEntry reports.
        /// </summary>
        public bool TryCommitWithValidCandidate(string filePath) {
            reevaluate();
            if (entryCandidate != null) {
                return Xml.tryAppendEntry(filePath, entryCandidate.Value);
            } else {
                throw new Exception("This function requires a valid entry candidate.");
            }
        }

        /// <summary>
        /// This is the heart of the EntryBuilder algorithm. It is the only location that
        /// tinkers with and upholds the invariants of the class.
        /// </summary>
        internal void reevaluate() {
            // Folds the ten output activities pairwise with OutputActivity.merge. Reduce would
            // throw on an empty list, but this list always has ten items. The axial length device,
            // location and comment are not in this fold, so they cannot make the entry Invalid
            // here.
            OutputActivity evaluation = ListModule.Reduce(
                    FSharpFunc<OutputActivity, FSharpFunc<OutputActivity, OutputActivity>>.FromConverter(
                        a => FSharpFunc<OutputActivity, OutputActivity>.FromConverter(b => OutputActivity.merge(a, b))),
                    ListModule.OfArray(new[] {
                        focusReachL.@out.State.Activity,
                        focusReachR.@out.State.Activity,
                        acuityTestL.OutCell.State.Activity,
                        acuityTestR.OutCell.State.Activity,
                        alSamplesL.OutCell.State.Activity,
                        alSamplesR.OutCell.State.Activity,
                        autorefractionL.OutCell.State.Activity,
                        autorefractionR.OutCell.State.Activity,
                        dateTimeLocal.OutCell.State.Activity,
                        timeZoneOffset.OutCell.State.Activity
                    }));
            switch (evaluation) {
                // An Invalid merge result carries the message shown to the user and leaves no
                // candidate to commit.
                case OutputActivity.Invalid eval: {
                    string msg = eval._errorMessage;
                    entryInfo = msg;
                    entryCandidate = null;
                    entryActivity = OutputActivity.NewInvalid(msg);
                    break;
                }
                // Each helper returns an optional measurement with its eye side and custom data.
                // Choose with the identity function keeps only the Some values, right eye before
                // left for each test.
                default: {
                    // We can now proceed confidently with the DefaultArgs.
                    FSharpList<Tuple<EyeSide, Measurement, FSharpList<CustomData>>> measCan =
                        ListModule.Choose(
                                FSharpFunc<FSharpOption<Tuple<EyeSide, Measurement, FSharpList<CustomData>>>, FSharpOption<Tuple<EyeSide, Measurement, FSharpList<CustomData>>>>.FromConverter(x => x),
                                ListModule.OfArray(new[] {
                                    BuilderHelpers.focusReachMeasurement<EyeSide, CustomData>(EyeSide.Right, focusReachR),
                                    BuilderHelpers.focusReachMeasurement<EyeSide, CustomData>(EyeSide.Left, focusReachL),
                                    BuilderHelpers.acuityTestMeasurement<EyeSide, CustomData>(EyeSide.Right, acuityTestR),
                                    BuilderHelpers.acuityTestMeasurement<EyeSide, CustomData>(EyeSide.Left, acuityTestL),
                                    BuilderHelpers.autorefractionMeasurement<EyeSide, CustomData>(EyeSide.Right, autorefractionR),
                                    BuilderHelpers.autorefractionMeasurement<EyeSide, CustomData>(EyeSide.Left, autorefractionL),
                                    BuilderHelpers.axialLengthMeasurement<EyeSide, CustomData>(this, EyeSide.Right, alSamplesR),
                                    BuilderHelpers.axialLengthMeasurement<EyeSide, CustomData>(this, EyeSide.Left, alSamplesL)
                                }));
                    // SpecifyKind drops the Kind because the DateTimeOffset constructor throws
                    // when a Local or Utc DateTime disagrees with the given offset. The date falls
                    // back to the current time when the date field has no value, while the
                    // offset's Value is read without any fallback.
                    DateTimeOffset dateTimeOffsetNoDefaults = new DateTimeOffset(
                            DateTime.SpecifyKind(Operators.DefaultArg(dateTimeLocal.OutOption, DateTime.Now), DateTimeKind.Unspecified),
                            timeZoneOffset.OutOption.Value);

                    // A comment with no value becomes an empty list; a present one becomes a
                    // single-item list.
                    FSharpList<string> commentsCan = OptionModule.ToList(comment.OutOption);

                    int measCanLength = measCan.Length;
                    // TailOrNull is null only for an empty F# list, so this branch runs when there
                    // are neither measurements nor a comment.
                    if (measCan.TailOrNull == null && commentsCan.TailOrNull == null) {
                        entryCandidate = null;
                        entryInfo = "No data waiting to commit.";
                        entryActivity = OutputActivity.Inactive;
                    } else {
                        // For example, three measurements and a comment give "3 measurements ready
                        // to commit. Text note ready to commit."
                        string measurementStr = measCanLength == 0 ? "" :
                                                measCanLength == 1 ? "1 measurement ready to commit. " : $"{measCanLength} measurements ready to commit. ";
                        string commentString = commentsCan.TailOrNull == null ? "" : "Text note ready to commit.";
                        // The entry gets the combined timestamp, the optional location, the chosen
                        // measurements, no custom entry data and the comment list.
                        entryCandidate = FSharpOption<Entry>.Some(make(
                                                                      dateTimeOffsetNoDefaults,
                                                                      location.OutOption,
                                                                      measCan,
                                                                      FSharpList<CustomEntryData>.Empty,
                                                                      commentsCan));
                        entryInfo = $"{measurementStr}{commentString}";
                        entryActivity = OutputActivity.Active;
                    }
                    break;
                }
            }
            // Note that we call Notify manually.
            EntryBuilder target = builder.Value;
            // Runs after both branches, so bindings to the section activities and the entry status
            // refresh on every reevaluate, including the Invalid case. It goes through
            // builder.Value, which the constructor has set to this instance.
            foreach (string propertyName in new[] {
                "FocusReachActivity",
                "AcuityTestActivity",
                "AxialLengthActivity",
                "AutorefractionActivity",
                "EntryInfo",
                "EntryReadyForCommit",
                "EntryStateInterop",
                "EntryActivity"
            }) {
                target.Notify(propertyName);
            }
        }
    }
}
