/*
 * Tracks the XML log files in one folder and turns typed text into checked values. LogFolder lists
 * a directory's .xml files and tries to import each one. It keeps a sorted list of
 * KnownLogFolderFile records, each pairing a file name with either an Ok or an error message, and
 * raises PropertyChanged for "Files" after every scan. BuilderHelpers exposes parsers as shared
 * function objects held in StartupCode.LogController. Each public tryParse value first refuses
 * text containing a comma, then runs a parse step and a range step, and reports failure as an
 * error string. The function objects look up their inner steps through BuilderHelpers' properties
 * only when invoked, so they can be built in any order.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using VisionLog;

namespace VisionLog
{
    /// <summary>
    /// Immutable pair of a bare file name and the outcome of importing that file. Equality, hashing
    /// and ordering all look at the name first and the outcome second, so two entries with the same
    /// name but different outcomes are distinct.
    /// </summary>
    [global::System.Serializable]
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.RecordType)]
    public sealed class KnownLogFolderFile : global::System.IEquatable<VisionLog.KnownLogFolderFile>, global::System.Collections.IStructuralEquatable, global::System.IComparable<VisionLog.KnownLogFolderFile>, global::System.IComparable, global::System.Collections.IStructuralComparable
    {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal string filename;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal global::Microsoft.FSharp.Core.FSharpResult<global::Microsoft.FSharp.Core.Unit, string> content;

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
        public string Filename
        {
            get
            {
                return this.filename;
            }
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1)]
        public global::Microsoft.FSharp.Core.FSharpResult<global::Microsoft.FSharp.Core.Unit, string> Content
        {
            get
            {
                return this.content;
            }
        }

        /// <summary>
        /// Stores both values as given, without checks. A null filename still works with hashing,
        /// where it counts as 0, and with the ordinal comparison, where null sorts before any
        /// string.
        /// </summary>
        public KnownLogFolderFile(string filename, global::Microsoft.FSharp.Core.FSharpResult<global::Microsoft.FSharp.Core.Unit, string> content)
        {
            this.filename = filename;
            this.content = content;
        }

        /// <summary>
        /// Orders by ordinal file name, then by outcome. A null argument sorts before this
        /// instance, so CompareTo(null) returns 1. For example, "a.xml" against "b.xml" returns a
        /// negative number without looking at the content. Two entries both named "a.xml" fall
        /// through to the Result comparison, where the Ok case sorts before the Error case.
        /// </summary>
        public int CompareTo(global::VisionLog.KnownLogFolderFile obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    int num;
                    // Ordinal comparison ranks by UTF-16 code units regardless of culture, so
                    // "B.xml" sorts before "a.xml" because uppercase letters have lower codes.
                    num = string.CompareOrdinal(this.filename, obj.filename);
                    if (num < 0)
                    {
                        return num;
                    }
                    if (num > 0)
                    {
                        return num;
                    }
                    // When the names are equal, the outcomes decide, using F#'s generic comparer.
                    // Two Error outcomes are then ordered by their message strings.
                    return ((global::System.Collections.IStructuralComparable)this.content).CompareTo(obj.content, global::Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer);
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if (obj != null)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Casts the argument, so an object of any other type throws InvalidCastException instead
        /// of producing a result. A null argument reaches the typed overload and yields 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((global::VisionLog.KnownLogFolderFile)obj);
        }

        /// <summary>
        /// Same ordering as the typed overload, except that when the names match, the caller's
        /// comparer (not the generic one) decides between the two outcomes.
        /// </summary>
        public int CompareTo(object obj, global::System.Collections.IComparer comp)
        {
            global::VisionLog.KnownLogFolderFile obj2 = (global::VisionLog.KnownLogFolderFile)obj;
            if (this != null)
            {
                if (obj2 != null)
                {
                    int num;
                    num = string.CompareOrdinal(this.filename, obj2.filename);
                    if (num < 0)
                    {
                        return num;
                    }
                    if (num > 0)
                    {
                        return num;
                    }
                    return ((global::System.Collections.IStructuralComparable)this.content).CompareTo(obj2.content, comp);
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if (obj2 != null)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Mixes the outcome's hash into a running value seeded at 0, then mixes in the name's hash
        /// the same way. Each step adds the constant, the new hash, and the running value shifted
        /// left by 6 and right by 2. Entries that are Equals therefore produce the same hash, which
        /// keeps them usable as dictionary or set keys.
        /// </summary>
        public int GetHashCode(global::System.Collections.IEqualityComparer comp)
        {
            if (this != null)
            {
                int num = 0;
                num = -1640531527 + (((global::System.Collections.IStructuralEquatable)this.content).GetHashCode(comp) + ((num << 6) + (num >> 2)));
                int num5;
                if (this.filename != null)
                {
                    num5 = this.filename.GetHashCode();
                }
                else
                {
                    num5 = 0;
                }

                num = -1640531527 + (num5 + ((num << 6) + (num >> 2)));
                return num;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Hashes the outcome with F#'s generic equality comparer, which matches the equality used
        /// by Equals(KnownLogFolderFile).
        /// </summary>
        public override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Structural equality that uses the caller's comparer for the outcome. The name is still
        /// compared with string.Equals, which is ordinal and case-sensitive. Any object that is not
        /// a KnownLogFolderFile, including null, gives false.
        /// </summary>
        public bool Equals(object obj, global::System.Collections.IEqualityComparer comp)
        {
            if (this != null)
            {
                VisionLog.KnownLogFolderFile knownLogFolderFile = obj as VisionLog.KnownLogFolderFile;
                if (knownLogFolderFile != null)
                {
                    if (string.Equals(this.filename, knownLogFolderFile.filename))
                    {
                        return ((global::System.Collections.IStructuralEquatable)this.content).Equals(knownLogFolderFile.content, comp);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return object.ReferenceEquals(obj, null);
            }
        }

        /// <summary>
        /// True for an Ok outcome. ToString uses this flag to mark files the importer rejected.
        /// </summary>
        public bool IsValid
        {
            get
            {
                global::Microsoft.FSharp.Core.FSharpResult<global::Microsoft.FSharp.Core.Unit, string> obj = this.content;
                return !obj.IsError;
            }
        }

        /// <summary>
        /// Returns the empty string for a valid file, so callers can display it without checking
        /// IsValid first. Otherwise it returns the exception message captured during the scan.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                global::Microsoft.FSharp.Core.FSharpResult<global::Microsoft.FSharp.Core.Unit, string> obj = this.content;
                if (obj.IsOk)
                {
                    return "";
                }
                else
                {
                    return obj.ErrorValue;
                }
            }
        }

        /// <summary>
        /// Display text for a list entry: the name alone when the file is valid, or the name
        /// followed by " (INVALID)" when it is not, e.g. "day1.xml (INVALID)".
        /// </summary>
        public override string ToString()
        {
            return this.Filename + (this.IsValid ? "" : " (INVALID)");
        }

        /// <summary>
        /// Typed equality: an ordinal name match, then F# generic equality of the two outcomes. Two
        /// Error outcomes are equal only when their messages match exactly.
        /// </summary>
        public bool Equals(global::VisionLog.KnownLogFolderFile obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    if (string.Equals(this.filename, obj.filename))
                    {
                        return global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<global::Microsoft.FSharp.Core.FSharpResult<global::Microsoft.FSharp.Core.Unit, string>>(this.content, obj.content);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return object.ReferenceEquals(obj, null);
            }
        }

        /// <summary>
        /// Delegates to the typed Equals. A null or foreign object is never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            VisionLog.KnownLogFolderFile knownLogFolderFile = obj as VisionLog.KnownLogFolderFile;
            if (knownLogFolderFile != null)
            {
                return this.Equals(knownLogFolderFile);
            }
            return false;
        }
    }

    [global::System.Serializable]
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
    public partial class LogFolder : global::System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Directory given to the constructor. Every scan lists it again, so the folder's contents
        /// are read fresh each time.
        /// </summary>
        internal string path;

        /// <summary>
        /// Self-reference set by the constructor. notify reads it to supply the sender of the
        /// PropertyChanged event.
        /// </summary>
        internal global::Microsoft.FSharp.Core.FSharpRef<VisionLog.LogFolder> @this;

        /// <summary>
        /// Replaced by a new list on each scan rather than edited in place. Files hands out
        /// whichever list was built last.
        /// </summary>
        internal global::System.Collections.Generic.List<VisionLog.KnownLogFolderFile> files;

        /// <summary>
        /// Backing event for INotifyPropertyChanged.PropertyChanged. Handlers added through the
        /// interface are called by notify.
        /// </summary>
        internal global::Microsoft.FSharp.Control.FSharpEvent<global::System.ComponentModel.PropertyChangedEventHandler, global::System.ComponentModel.PropertyChangedEventArgs> notifierEvent;

        /// <summary>
        /// Set to 1 once the constructor has filled the fields. Files, Rescan and the event
        /// accessors call FailInit while it is below 1, and FailInit throws.
        /// </summary>
        internal int initState;

        public LogFolder(string path)
        {
            this.@this = new global::Microsoft.FSharp.Core.FSharpRef<VisionLog.LogFolder>(null);
            this.path = path;
            this.notifierEvent = new global::Microsoft.FSharp.Control.FSharpEvent<global::System.ComponentModel.PropertyChangedEventHandler, global::System.ComponentModel.PropertyChangedEventArgs>();
            this.@this.contents = this;
            this.initState = 1;
            // The first scan's "Files" notification reaches no listeners, since handlers can only
            // be added after the constructor returns. Callers read Files directly after
            // construction.
            this.rescan();
        }

        /// <summary>
        /// Returns the list from the last scan itself, not a copy. The same instance comes back
        /// until the next Rescan replaces it, so a reference held across a Rescan keeps the old
        /// contents.
        /// </summary>
        public global::System.Collections.Generic.List<VisionLog.KnownLogFolderFile> Files
        {
            get
            {
                if (global::System.Threading.Volatile.Read(ref this.initState) < 1) { global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit(); } else { }
                return this.files;
            }
        }

        /// <summary>
        /// Runs a full scan synchronously on the caller's thread, importing every .xml file, and
        /// raises PropertyChanged for "Files" when it finishes.
        /// </summary>
        public void Rescan()
        {
            if (global::System.Threading.Volatile.Read(ref this.initState) < 1) { global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit(); } else { }
            this.rescan();
        }

        /// <summary>
        /// Implemented explicitly, so subscribers must attach through an INotifyPropertyChanged
        /// reference.
        /// </summary>
        event global::System.ComponentModel.PropertyChangedEventHandler global::System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                if (global::System.Threading.Volatile.Read(ref this.initState) < 1) { global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit(); } else { }
                this.notifierEvent.Publish.AddHandler(value);
            }
            remove
            {
                if (global::System.Threading.Volatile.Read(ref this.initState) < 1) { global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.FailInit(); } else { }
                this.notifierEvent.Publish.RemoveHandler(value);
            }
        }

        /// <summary>
        /// Lists the folder's .xml files by name, each valid when it loads as a log and invalid with
        /// the importer's message when it does not, and notifies "Files".
        /// </summary>
        internal void rescan()
        {
            // Lists only the top level of the folder. A missing or unreadable directory throws
            // here, before files is replaced and before any notification is raised.
            string[] filePaths = global::System.IO.Directory.GetFiles(this.path, "*.xml");
            // Sorts the full paths ordinally. Since they all share the folder prefix, this orders
            // the entries by file name, e.g. "B.xml" before "a.xml", which agrees with
            // KnownLogFolderFile's ordering.
            global::System.Array.Sort(filePaths, global::System.StringComparer.Ordinal);
            this.files = filePaths.Select(filePath =>
            {
                global::Microsoft.FSharp.Core.FSharpResult<global::Microsoft.FSharp.Core.Unit, string> content;
                try
                {
                    // The imported log is discarded; the call only tests whether the file is
                    // valid. As a result, each scan reads and parses every file in full.
                    VisionLog.Xml.importLogFromFile(filePath);
                    content = global::Microsoft.FSharp.Core.FSharpResult<global::Microsoft.FSharp.Core.Unit, string>.NewOk(null);
                }
                catch (global::System.Exception e)
                {
                    // Any exception marks the file invalid, and only its message is kept. The file
                    // stays in the list so the user can see why it was rejected.
                    content = global::Microsoft.FSharp.Core.FSharpResult<global::Microsoft.FSharp.Core.Unit, string>.NewError(e.Message);
                }
                // Keeps only the file name, so consumers must join it with the folder path to
                // reopen the file.
                return new VisionLog.KnownLogFolderFile(global::System.IO.Path.GetFileName(filePath), content);
            }).ToList();
            // Raised after files has been replaced, so handlers that read Files during the event
            // see the new list.
            this.notify("Files");
        }

        internal void notify(string propertyName)
        {
            this.notifierEvent.Trigger(global::Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.CheckThis<global::VisionLog.LogFolder>(this.@this.contents), new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }

    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Module)]
    public static partial class BuilderHelpers
    {
        /// <summary>
        /// Runs the comma check first and calls the parser only if the check passes. With input
        /// "1,5" the result is the comma error and the parser never runs. With "abc" the check
        /// passes, the parser gives None, and the result is Error "Parsing failed.". Otherwise Ok
        /// carries the parsed value. The parser receives the captured input rather than the Bind
        /// argument; both are the same string, because noDecimalComma returns its input unchanged.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationArgumentCounts(new int[] { 1, 1 })]
        public static global::Microsoft.FSharp.Core.FSharpResult<a, string> commaCheckAndToResult<a>(global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpOption<a>> parser, string input)
        {
            return global::Microsoft.FSharp.Core.ResultModule.Bind<string, a, string>(new VisionLog.BuilderHelpers.OptionToResult<a>(parser, input), global::VisionLog.BuilderHelpers.noDecimalComma(input));
        }

        /// <summary>
        /// Refuses text that holds a comma, as LogModule's readers do: decimals take a point.
        /// </summary>
        public static global::Microsoft.FSharp.Core.FSharpResult<string, string> noDecimalComma(string input)
        {
            // A comma anywhere in the text fails the check. Thousands separators such as "1,000"
            // are therefore refused too, even though tryParseInt's NumberStyles.Any would
            // otherwise accept them.
            if (input.Contains(","))
            {
                return global::Microsoft.FSharp.Core.FSharpResult<string, string>.NewError("A decimal comma is not accepted; use a decimal point.");
            }
            return global::Microsoft.FSharp.Core.FSharpResult<string, string>.NewOk(input);
        }

        /// <summary>
        /// Converts text to diopters: comma check, then parseDiopters. The Error carries either the
        /// comma message or "Parsing failed.". The latter also covers values that parse but fall
        /// outside the allowed range.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        public static global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<decimal, string>> tryParseDiopters
        {
            get
            {
                return StartupCode.LogController.tryParseDiopters;
            }
        }

        /// <summary>
        /// Option form without the comma check: parseDecimalString, then the inclusive range from
        /// LogModule.minValidDiopters to maxValidDiopters. Gives None for text that does not parse
        /// or lies outside the range.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        internal static global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpOption<decimal>> parseDiopters
        {
            get
            {
                return StartupCode.LogController.parseDiopters;
            }
        }

        /// <summary>
        /// Option.bind over DioptersRange: None passes through untouched, and Some runs the range
        /// check.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        internal static global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpOption<decimal>, global::Microsoft.FSharp.Core.FSharpOption<decimal>> validateDiopters
        {
            get
            {
                return StartupCode.LogController.validateDiopters;
            }
        }

        /// <summary>
        /// Reads a number in the unit its name gives and scales it by 0.01 before checking it, so
        /// "40" yields Ok 0.40. The scaled value must be strictly above
        /// LogModule.minValidFocusReach; there is no upper limit.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        public static global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<decimal, string>> tryParseReach_cm
        {
            get
            {
                return StartupCode.LogController.tryParseReach_cm;
            }
        }

        /// <summary>
        /// Option form of the reach parse: parseDecimalString, then validateReach with its 0.01
        /// scaling and lower-bound check.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        internal static global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpOption<decimal>> parseReach
        {
            get
            {
                return StartupCode.LogController.parseReach;
            }
        }

        /// <summary>
        /// Option.bind over ReachRange, so text that already failed to parse skips the scaling and
        /// the check.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        internal static global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpOption<decimal>, global::Microsoft.FSharp.Core.FSharpOption<decimal>> validateReach
        {
            get
            {
                return StartupCode.LogController.validateReach;
            }
        }

        /// <summary>
        /// Accepts whole numbers from 0 through 180 inclusive and returns them as decimal. "90"
        /// gives Ok 90, while "181" and "-1" give "Parsing failed.".
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        public static global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<decimal, string>> tryParseAxis
        {
            get
            {
                return StartupCode.LogController.tryParseAxis;
            }
        }

        /// <summary>
        /// Uses tryParseInt rather than parseDecimalString, so the axis must be an integer before
        /// the range check runs.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        internal static global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpOption<decimal>> parseAxis
        {
            get
            {
                return StartupCode.LogController.parseAxis;
            }
        }

        /// <summary>
        /// Takes an int option and returns a decimal option. Bind skips the range step when parsing
        /// has already failed.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        internal static global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpOption<int>, global::Microsoft.FSharp.Core.FSharpOption<decimal>> validateAxis
        {
            get
            {
                return StartupCode.LogController.validateAxis;
            }
        }

        /// <summary>
        /// Culture-invariant Int32 parse with NumberStyles.Any, which also allows surrounding white
        /// space, a sign, and parentheses for negatives. Gives None when parsing fails or the
        /// number overflows Int32.
        /// </summary>
        internal static global::Microsoft.FSharp.Core.FSharpOption<int> tryParseInt(string s)
        {
            int num;
            bool flag = global::System.Int32.TryParse(s, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture, out num);
            if (flag)
            {
                return global::Microsoft.FSharp.Core.FSharpOption<int>.Some(num);
            }
            return null;
        }

        /// <summary>
        /// Comma check, then DateTime.TryParse with the invariant culture. Text containing a comma
        /// is refused before the date parser sees it, even if the parser could have read it.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        public static global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<global::System.DateTime, string>> tryParseDateTime
        {
            get
            {
                return StartupCode.LogController.tryParseDateTime;
            }
        }

        /// <summary>
        /// Option form of the date parse with no comma check. Gives None whenever DateTime.TryParse
        /// fails.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        internal static global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpOption<global::System.DateTime>> parseDateTime
        {
            get
            {
                return StartupCode.LogController.parseDateTime;
            }
        }

        /// <summary>
        /// Comma check, then TimeZoneOffsetParser through bindTimeZoneOffset. Its failures carry
        /// their own specific messages rather than "Parsing failed.".
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        public static global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<global::System.TimeSpan, string>> tryParseTimeZoneOffset
        {
            get
            {
                return StartupCode.LogController.tryParseTimeZoneOffset;
            }
        }

        /// <summary>
        /// Result.bind over TimeZoneOffsetParser, so a comma error passes through and the offset
        /// parse is skipped.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
        internal static global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpResult<string, string>, global::Microsoft.FSharp.Core.FSharpResult<global::System.TimeSpan, string>> bindTimeZoneOffset
        {
            get
            {
                return StartupCode.LogController.bindTimeZoneOffset;
            }
        }

        /// <summary>
        /// Uses the invariant culture and an unpadded 24-hour hour, so 9:05 prints as "9:05" and
        /// 21:05 as "21:05". The year, month and day are zero-padded. The DateTime's Kind is not
        /// printed, so no zone or offset appears.
        /// </summary>
        public static string dateTimeToHumanReadable(global::System.DateTime dt)
        {
            return dt.ToString("yyyy-MM-dd H:mm", global::System.Globalization.DateTimeFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Closure that turns a parser's option result into a Result. It captures both the parser
        /// and the text to parse when it is constructed.
        /// </summary>
        [global::System.Serializable]
        internal sealed class OptionToResult<a> : global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<a, string>>
        {
            public global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpOption<a>> parser;

            public string input;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal OptionToResult(global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpOption<a>> parser, string input)
            {
                this.parser = parser;
                this.input = input;
            }

            /// <summary>
            /// Ignores the Bind argument and parses the captured input instead. None becomes the
            /// fixed message "Parsing failed.", which does not say whether the parse or the range
            /// check rejected the value.
            /// </summary>
            public override global::Microsoft.FSharp.Core.FSharpResult<a, string> Invoke(string _arg1)
            {
                global::Microsoft.FSharp.Core.FSharpOption<a> obj = this.parser.Invoke(this.input);
                if (obj == null)
                {
                    return global::Microsoft.FSharp.Core.FSharpResult<a, string>.NewError("Parsing failed.");
                }
                else
                {
                    return global::Microsoft.FSharp.Core.FSharpResult<a, string>.NewOk(obj.Value);
                }
            }
        }

        /// <summary>
        /// Inclusive range check applied to a parsed diopter value.
        /// </summary>
        [global::System.Serializable]
        internal sealed class DioptersRange : global::Microsoft.FSharp.Core.FSharpFunc<decimal, global::Microsoft.FSharp.Core.FSharpOption<decimal>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal DioptersRange()
            {
            }

            public override global::Microsoft.FSharp.Core.FSharpOption<decimal> Invoke(decimal raw)
            {
                decimal num;
                // Multiplying by 1 leaves the value as read, so 2.5 stays 2.5. Both bounds are
                // accepted, so a value equal to minValidDiopters or maxValidDiopters passes.
                num = raw * 1M;
                if (!(num < VisionLog.LogModule.minValidDiopters))
                {
                    if (num <= VisionLog.LogModule.maxValidDiopters)
                    {
                        return global::Microsoft.FSharp.Core.FSharpOption<decimal>.Some(num);
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Lifts DioptersRange over an option, so a failed parse flows through as None.
        /// </summary>
        [global::System.Serializable]
        internal sealed class DioptersRangeBind : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpOption<decimal>, global::Microsoft.FSharp.Core.FSharpOption<decimal>>
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::Microsoft.FSharp.Core.FSharpFunc<decimal, global::Microsoft.FSharp.Core.FSharpOption<decimal>> binder;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal DioptersRangeBind(global::Microsoft.FSharp.Core.FSharpFunc<decimal, global::Microsoft.FSharp.Core.FSharpOption<decimal>> binder)
            {
                this.binder = binder;
            }

            public override global::Microsoft.FSharp.Core.FSharpOption<decimal> Invoke(global::Microsoft.FSharp.Core.FSharpOption<decimal> option)
            {
                return global::Microsoft.FSharp.Core.OptionModule.Bind<decimal, decimal>(this.binder, option);
            }
        }

        /// <summary>
        /// Reads validateDiopters through its property on each call, so it does not depend on the
        /// order in which the static fields were created.
        /// </summary>
        [global::System.Serializable]
        internal sealed class DioptersParser : global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpOption<decimal>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal DioptersParser()
            {
            }

            public override global::Microsoft.FSharp.Core.FSharpOption<decimal> Invoke(string x)
            {
                global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpOption<decimal>, global::Microsoft.FSharp.Core.FSharpOption<decimal>> validate = VisionLog.BuilderHelpers.validateDiopters;
                global::Microsoft.FSharp.Core.FSharpOption<decimal> obj = VisionLog.BuilderHelpers.parseDecimalString(x);
                return validate.Invoke(obj);
            }
        }

        /// <summary>
        /// Function object behind tryParseDiopters. It fetches parseDiopters at call time and hands
        /// it to commaCheckAndToResult.
        /// </summary>
        [global::System.Serializable]
        internal sealed class DioptersResultParser : global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<decimal, string>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal DioptersResultParser()
            {
            }

            public override global::Microsoft.FSharp.Core.FSharpResult<decimal, string> Invoke(string input)
            {
                return VisionLog.BuilderHelpers.commaCheckAndToResult<decimal>(VisionLog.BuilderHelpers.parseDiopters, input);
            }
        }

        /// <summary>
        /// Scales a parsed reach value and enforces its lower bound.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ReachRange : global::Microsoft.FSharp.Core.FSharpFunc<decimal, global::Microsoft.FSharp.Core.FSharpOption<decimal>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ReachRange()
            {
            }

            public override global::Microsoft.FSharp.Core.FSharpOption<decimal> Invoke(decimal raw)
            {
                decimal num;
                // Scales by 0.01: "40" becomes 40, then 0.40, which is then compared strictly
                // above minValidFocusReach. A value exactly equal to the minimum is refused.
                num = raw * 0.01M;
                if (num > VisionLog.LogModule.minValidFocusReach)
                {
                    return global::Microsoft.FSharp.Core.FSharpOption<decimal>.Some(num);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Lifts ReachRange over an option, so None from parsing is returned unchanged.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ReachRangeBind : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpOption<decimal>, global::Microsoft.FSharp.Core.FSharpOption<decimal>>
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::Microsoft.FSharp.Core.FSharpFunc<decimal, global::Microsoft.FSharp.Core.FSharpOption<decimal>> binder;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ReachRangeBind(global::Microsoft.FSharp.Core.FSharpFunc<decimal, global::Microsoft.FSharp.Core.FSharpOption<decimal>> binder)
            {
                this.binder = binder;
            }

            public override global::Microsoft.FSharp.Core.FSharpOption<decimal> Invoke(global::Microsoft.FSharp.Core.FSharpOption<decimal> option)
            {
                return global::Microsoft.FSharp.Core.OptionModule.Bind<decimal, decimal>(this.binder, option);
            }
        }

        /// <summary>
        /// Parses the text as a decimal, then applies validateReach, which it fetches through the
        /// property at call time.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ReachParser : global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpOption<decimal>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ReachParser()
            {
            }

            public override global::Microsoft.FSharp.Core.FSharpOption<decimal> Invoke(string x)
            {
                global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpOption<decimal>, global::Microsoft.FSharp.Core.FSharpOption<decimal>> validate = VisionLog.BuilderHelpers.validateReach;
                global::Microsoft.FSharp.Core.FSharpOption<decimal> obj = VisionLog.BuilderHelpers.parseDecimalString(x);
                return validate.Invoke(obj);
            }
        }

        /// <summary>
        /// Function object behind tryParseReach_cm. It pairs parseReach with the comma check.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ReachResultParser : global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<decimal, string>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ReachResultParser()
            {
            }

            public override global::Microsoft.FSharp.Core.FSharpResult<decimal, string> Invoke(string input)
            {
                return VisionLog.BuilderHelpers.commaCheckAndToResult<decimal>(VisionLog.BuilderHelpers.parseReach, input);
            }
        }

        /// <summary>
        /// Accepts 0 and 180 themselves. The int converts to decimal exactly, so "45" yields 45
        /// with no fraction.
        /// </summary>
        [global::System.Serializable]
        internal sealed class AxisRange : global::Microsoft.FSharp.Core.FSharpFunc<int, global::Microsoft.FSharp.Core.FSharpOption<decimal>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal AxisRange()
            {
            }

            public override global::Microsoft.FSharp.Core.FSharpOption<decimal> Invoke(int axis)
            {
                if (axis <= 180 && axis >= 0)
                {
                    return global::Microsoft.FSharp.Core.FSharpOption<decimal>.Some(global::System.Convert.ToDecimal(axis));
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Lifts AxisRange over an int option, changing the option's element type from int to
        /// decimal.
        /// </summary>
        [global::System.Serializable]
        internal sealed class AxisRangeBind : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpOption<int>, global::Microsoft.FSharp.Core.FSharpOption<decimal>>
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::Microsoft.FSharp.Core.FSharpFunc<int, global::Microsoft.FSharp.Core.FSharpOption<decimal>> binder;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal AxisRangeBind(global::Microsoft.FSharp.Core.FSharpFunc<int, global::Microsoft.FSharp.Core.FSharpOption<decimal>> binder)
            {
                this.binder = binder;
            }

            public override global::Microsoft.FSharp.Core.FSharpOption<decimal> Invoke(global::Microsoft.FSharp.Core.FSharpOption<int> option)
            {
                return global::Microsoft.FSharp.Core.OptionModule.Bind<int, decimal>(this.binder, option);
            }
        }

        /// <summary>
        /// Integer parse first, then validateAxis. Text such as "abc" stops at tryParseInt and
        /// returns None.
        /// </summary>
        [global::System.Serializable]
        internal sealed class AxisParser : global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpOption<decimal>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal AxisParser()
            {
            }

            public override global::Microsoft.FSharp.Core.FSharpOption<decimal> Invoke(string x)
            {
                global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpOption<int>, global::Microsoft.FSharp.Core.FSharpOption<decimal>> validate = VisionLog.BuilderHelpers.validateAxis;
                global::Microsoft.FSharp.Core.FSharpOption<int> obj = VisionLog.BuilderHelpers.tryParseInt(x);
                return validate.Invoke(obj);
            }
        }

        /// <summary>
        /// Function object behind tryParseAxis. It pairs parseAxis with the comma check.
        /// </summary>
        [global::System.Serializable]
        internal sealed class AxisResultParser : global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<decimal, string>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal AxisResultParser()
            {
            }

            public override global::Microsoft.FSharp.Core.FSharpResult<decimal, string> Invoke(string input)
            {
                return VisionLog.BuilderHelpers.commaCheckAndToResult<decimal>(VisionLog.BuilderHelpers.parseAxis, input);
            }
        }

        /// <summary>
        /// Uses the invariant culture with DateTimeStyles.None. Parse failure gives None. Text that
        /// carries an offset is converted to local time.
        /// </summary>
        [global::System.Serializable]
        internal sealed class DateTimeParser : global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpOption<global::System.DateTime>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal DateTimeParser()
            {
            }

            public override global::Microsoft.FSharp.Core.FSharpOption<global::System.DateTime> Invoke(string raw)
            {
                global::System.DateTime value;
                bool flag = global::System.DateTime.TryParse(raw, global::System.Globalization.CultureInfo.InvariantCulture, global::System.Globalization.DateTimeStyles.None, out value);
                if (flag)
                {
                    return global::Microsoft.FSharp.Core.FSharpOption<global::System.DateTime>.Some(value);
                }
                return null;
            }
        }

        /// <summary>
        /// Function object behind tryParseDateTime. It pairs parseDateTime with the comma check.
        /// </summary>
        [global::System.Serializable]
        internal sealed class DateTimeResultParser : global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<global::System.DateTime, string>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal DateTimeResultParser()
            {
            }

            public override global::Microsoft.FSharp.Core.FSharpResult<global::System.DateTime, string> Invoke(string input)
            {
                return VisionLog.BuilderHelpers.commaCheckAndToResult<global::System.DateTime>(VisionLog.BuilderHelpers.parseDateTime, input);
            }
        }

        /// <summary>
        /// Parses a time zone offset into a signed TimeSpan and refuses anything larger than 14
        /// hours in either direction.
        /// </summary>
        [global::System.Serializable]
        internal sealed class TimeZoneOffsetParser : global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<global::System.TimeSpan, string>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal TimeZoneOffsetParser()
            {
            }

            public override global::Microsoft.FSharp.Core.FSharpResult<global::System.TimeSpan, string> Invoke(string raw)
            {
                // Trims surrounding white space and strips one leading "+", so " +05:30 " is
                // parsed as "05:30".
                string s = raw.Trim();
                global::System.TimeSpan maxOffset = global::System.TimeSpan.FromHours(14d);
                string wholeStr = s.StartsWith("+") ? s.Remove(0, 1) : s;
                global::System.TimeSpan timespan;
                // No format provider is passed, so the current culture's TimeSpan rules apply. A
                // bare number is read as days, so "5" becomes five days and then fails the size
                // check.
                bool parsed = global::System.TimeSpan.TryParse(wholeStr, out timespan);
                // Duration() drops the sign, so "-14:00" and "14:00" both pass, while "-15:00" is
                // refused. Exactly 14 hours is allowed, because only durations strictly greater
                // than the limit fail.
                if (!parsed)
                {
                    return global::Microsoft.FSharp.Core.FSharpResult<global::System.TimeSpan, string>.NewError("TimeSpan parsing failed.");
                }
                else if (global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericGreaterThanIntrinsic<global::System.TimeSpan>(timespan.Duration(), maxOffset))
                {
                    return global::Microsoft.FSharp.Core.FSharpResult<global::System.TimeSpan, string>.NewError("Absolute time zone offset too large.");
                }
                else
                {
                    // The sign is kept, so "-03:00" yields a negative TimeSpan.
                    return global::Microsoft.FSharp.Core.FSharpResult<global::System.TimeSpan, string>.NewOk(timespan);
                }
            }
        }

        /// <summary>
        /// Result.bind wrapper: an Error from the comma check is returned unchanged, and the binder
        /// runs only on Ok text.
        /// </summary>
        [global::System.Serializable]
        internal sealed class TimeZoneOffsetBind : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpResult<string, string>, global::Microsoft.FSharp.Core.FSharpResult<global::System.TimeSpan, string>>
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<global::System.TimeSpan, string>> binder;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal TimeZoneOffsetBind(global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<global::System.TimeSpan, string>> binder)
            {
                this.binder = binder;
            }

            public override global::Microsoft.FSharp.Core.FSharpResult<global::System.TimeSpan, string> Invoke(global::Microsoft.FSharp.Core.FSharpResult<string, string> result)
            {
                return global::Microsoft.FSharp.Core.ResultModule.Bind<string, global::System.TimeSpan, string>(this.binder, result);
            }
        }

        /// <summary>
        /// Function object behind tryParseTimeZoneOffset. It runs the comma check, then the bound
        /// offset parser.
        /// </summary>
        [global::System.Serializable]
        internal sealed class TimeZoneOffsetResultParser : global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<global::System.TimeSpan, string>>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal TimeZoneOffsetResultParser()
            {
            }

            public override global::Microsoft.FSharp.Core.FSharpResult<global::System.TimeSpan, string> Invoke(string x)
            {
                global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpResult<string, string>, global::Microsoft.FSharp.Core.FSharpResult<global::System.TimeSpan, string>> bind = VisionLog.BuilderHelpers.bindTimeZoneOffset;
                // A comma anywhere, as in "5,5", ends with the comma message before any TimeSpan
                // parsing starts.
                global::Microsoft.FSharp.Core.FSharpResult<string, string> obj = VisionLog.BuilderHelpers.noDecimalComma(x);
                return bind.Invoke(obj);
            }
        }
    }
}

namespace StartupCode
{
    /// <summary>
    /// The module values of LogController, which BuilderHelpers' value properties return.
    /// </summary>
    internal static class LogController
    {
        /// <summary>
        /// Each field holds one shared, stateless function object created once during type
        /// initialisation. BuilderHelpers' properties return these same instances on every read.
        /// </summary>
        internal static readonly global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<decimal, string>> tryParseDiopters = new VisionLog.BuilderHelpers.DioptersResultParser();
        internal static readonly global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpOption<decimal>> parseDiopters = new VisionLog.BuilderHelpers.DioptersParser();
        /// <summary>
        /// The range objects are created here and captured by their bind wrappers. The parsers in
        /// the neighbouring fields reach these wrappers through BuilderHelpers only when they are
        /// invoked.
        /// </summary>
        internal static readonly global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpOption<decimal>, global::Microsoft.FSharp.Core.FSharpOption<decimal>> validateDiopters = new VisionLog.BuilderHelpers.DioptersRangeBind(new VisionLog.BuilderHelpers.DioptersRange());
        internal static readonly global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<decimal, string>> tryParseReach_cm = new VisionLog.BuilderHelpers.ReachResultParser();
        internal static readonly global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpOption<decimal>> parseReach = new VisionLog.BuilderHelpers.ReachParser();
        internal static readonly global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpOption<decimal>, global::Microsoft.FSharp.Core.FSharpOption<decimal>> validateReach = new VisionLog.BuilderHelpers.ReachRangeBind(new VisionLog.BuilderHelpers.ReachRange());
        internal static readonly global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<decimal, string>> tryParseAxis = new VisionLog.BuilderHelpers.AxisResultParser();
        internal static readonly global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpOption<decimal>> parseAxis = new VisionLog.BuilderHelpers.AxisParser();
        internal static readonly global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpOption<int>, global::Microsoft.FSharp.Core.FSharpOption<decimal>> validateAxis = new VisionLog.BuilderHelpers.AxisRangeBind(new VisionLog.BuilderHelpers.AxisRange());
        internal static readonly global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<global::System.DateTime, string>> tryParseDateTime = new VisionLog.BuilderHelpers.DateTimeResultParser();
        internal static readonly global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpOption<global::System.DateTime>> parseDateTime = new VisionLog.BuilderHelpers.DateTimeParser();
        internal static readonly global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Core.FSharpResult<global::System.TimeSpan, string>> tryParseTimeZoneOffset = new VisionLog.BuilderHelpers.TimeZoneOffsetResultParser();
        /// <summary>
        /// The offset parser is wrapped once in TimeZoneOffsetBind. TimeZoneOffsetResultParser
        /// fetches this wrapper through the bindTimeZoneOffset property on each call.
        /// </summary>
        internal static readonly global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpResult<string, string>, global::Microsoft.FSharp.Core.FSharpResult<global::System.TimeSpan, string>> bindTimeZoneOffset = new VisionLog.BuilderHelpers.TimeZoneOffsetBind(new VisionLog.BuilderHelpers.TimeZoneOffsetParser());
    }
}
