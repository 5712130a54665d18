/*
 * Represents an output's activity as a closed three-case union: Active, Inactive, or Invalid
 * carrying an error message. merge combines two such values. Active and Inactive are shared single
 * instances, while each Invalid is a new object built through NewInvalid. The Tag property numbers
 * the cases 0, 1 and 2 and drives comparison, equality and hashing. Ordering goes by case and then
 * by ordinal Invalid message, equality and hashing agree on case plus message, and text output
 * goes through FSharp.Core's structured printer.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Core;


#pragma warning disable 1182

namespace VisionLog
{
    /// <summary>When the output emits activity - red or transparent</summary>
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
    [global::Microsoft.FSharp.Core.RequireQualifiedAccess()]
    [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
    public abstract class OutputActivity : global::System.IEquatable<OutputActivity>, global::System.Collections.IStructuralEquatable, global::System.IComparable<OutputActivity>, global::System.IComparable, global::System.Collections.IStructuralComparable
    {
        /// <summary>
        /// The internal constructor lets only types in this assembly derive, so the three nested
        /// case classes are the only subtypes that Tag, merge and the comparers must handle.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal OutputActivity() { }

        /// <summary>
        /// Always returns the same shared instance, so any two Active values are one reference as
        /// well as equal.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public static OutputActivity Active { [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)] get { return OutputActivity._unique_Active; } }
        /// <summary>
        /// Tests the runtime type rather than Tag; IsInactive and IsInvalid do the same for their
        /// cases.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsActive { [global::System.Diagnostics.DebuggerNonUserCode()] get { return this is OutputActivity._Active; } }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public static OutputActivity Inactive { [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)] get { return OutputActivity._unique_Inactive; } }
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsInactive { [global::System.Diagnostics.DebuggerNonUserCode()] get { return this is OutputActivity._Inactive; } }

        /// <summary>
        /// Each call allocates a fresh Invalid; the message is stored as given, null included, and
        /// later compared ordinally.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 2)]
        public static OutputActivity NewInvalid(string _errorMessage) { return new OutputActivity.Invalid(_errorMessage); }

        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public bool IsInvalid { [global::System.Diagnostics.DebuggerNonUserCode()] get { return this is OutputActivity.Invalid; } }

        /// <summary>
        /// Numbers the cases Active 0, Inactive 1, Invalid 2; CompareTo subtracts these numbers, so
        /// the order Active &lt; Inactive &lt; Invalid depends on this numbering.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        public int Tag
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // Any instance that is neither Invalid nor _Inactive falls through to 0.
                return this is OutputActivity.Invalid ? 2 :
                       this is OutputActivity._Inactive ? 1 : 0;
            }
        }

        [global::System.Runtime.CompilerServices.SpecialName()]
        [global::System.Diagnostics.DebuggerNonUserCode()]
        internal object __DebugDisplay()
        {
            // Debugger display text, produced by FSharp.Core's structured printer with the %+0.8A
            // format.
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<OutputActivity, string>>(new PrintfFormat<FSharpFunc<OutputActivity, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        public override string ToString()
        {
            // Uses FSharp.Core's %+A structured printer, so the text names the case and shows an
            // Invalid's message.
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<OutputActivity, string>>(new PrintfFormat<FSharpFunc<OutputActivity, string>, Unit, string, string, OutputActivity>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Orders by case first and looks at messages only when both sides are Invalid; a null
        /// argument sorts before every value.
        /// </summary>
        public int CompareTo(OutputActivity obj)
        {
            if (this == null)
            {
                return obj == null ? 0 : -1;
            }
            else
            {
                if (obj == null)
                {
                    return 1;
                }
                int num = this.Tag;
                int num2 = obj.Tag;
                if (num == num2)
                {
                    if (this.Tag == 2)
                    {
                        OutputActivity.Invalid invalid = (OutputActivity.Invalid)this;
                        OutputActivity.Invalid invalid2 = (OutputActivity.Invalid)obj;
                        // Two Invalid values order by the ordinal character codes of their
                        // messages, so casing matters; equal tags guarantee obj is also Invalid,
                        // which makes the cast valid.
                        return string.CompareOrdinal(invalid._errorMessage, invalid2._errorMessage);
                    }
                    return 0;
                }
                // For different cases the tag difference is the result: Active against Invalid
                // gives 0 - 2 = -2, and Inactive against Active gives 1.
                return num - num2;
            }
        }

        public int CompareTo(object obj)
        {
            // The cast throws InvalidCastException when obj is not an OutputActivity; a null obj
            // passes through and sorts as smaller.
            return this.CompareTo((OutputActivity)obj);
        }

        /// <summary>
        /// The comparer argument is not consulted, so results match CompareTo(OutputActivity).
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            OutputActivity outputActivity = (OutputActivity)obj;
            if (this == null)
            {
                return (outputActivity == null) ? 0 : -1;
            }
            if (outputActivity != null)
            {
                int tag = this.Tag;
                int tag2 = outputActivity.Tag;
                if (tag == tag2)
                {
                    if (this is OutputActivity.Invalid)
                    {
                        OutputActivity.Invalid invalid = (OutputActivity.Invalid)this;
                        OutputActivity.Invalid invalid2 = (OutputActivity.Invalid)outputActivity;
                        return string.CompareOrdinal(invalid._errorMessage, invalid2._errorMessage);
                    }
                    return 0;
                }
                return tag - tag2;
            }
            return 1;
        }

        /// <summary>
        /// Keeps an error from either side, keeps two Inactive states Inactive, and yields Active
        /// for every other mix. The switch runs on a1's tag, and a null a1 is handled like Active.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationArgumentCounts(new int[] { 1, 1 })]
        public static OutputActivity merge(OutputActivity a1, OutputActivity a2)
        {
            switch (a1 != null ? a1.Tag : 0)
            {
                case 2:
                {
                    OutputActivity.Invalid invalid = (OutputActivity.Invalid)a1;
                    // When both are invalid, the messages are joined with one space in argument
                    // order: merge(Invalid "a", Invalid "b") gives Invalid "a b", and swapping the
                    // arguments gives "b a".
                    if (a2 != null && a2.Tag == 2)
                    {
                        OutputActivity.Invalid invalid2 = (OutputActivity.Invalid)a2;
                        string arg = invalid._errorMessage;
                        string arg2 = invalid2._errorMessage;
                        FSharpFunc<string, FSharpFunc<string, string>> format = PrintfModule.PrintFormatToStringThen<FSharpFunc<string, FSharpFunc<string, string>>>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, string>>, Unit, string, string, Tuple<string, string>>("%s %s"));
                        return OutputActivity.NewInvalid(format.Invoke(arg).Invoke(arg2));
                    }
                    // When only a1 is invalid, a new Invalid copying a1's message is returned
                    // whatever a2 is, null included.
                    return OutputActivity.NewInvalid(invalid._errorMessage);
                }
                case 1:
                {
                    // An Inactive a1 with an invalid a2 passes a2's message on.
                    if (a2 != null && a2.Tag == 2)
                    {
                        OutputActivity.Invalid invalid3 = (OutputActivity.Invalid)a2;
                        return OutputActivity.NewInvalid(invalid3._errorMessage);
                    }
                    if (a2 != null && a2.Tag == 1)
                    {
                        return OutputActivity.Inactive;
                    }
                    // Inactive with Active or with null yields Active, so one active side is
                    // enough.
                    return OutputActivity.Active;
                }
                default:
                {
                    if (a2 != null && a2.Tag == 2)
                    {
                        OutputActivity.Invalid invalid4 = (OutputActivity.Invalid)a2;
                        return OutputActivity.NewInvalid(invalid4._errorMessage);
                    }
                    // Active or null combined with anything but Invalid is Active.
                    return OutputActivity.Active;
                }
            }
        }

        /// <summary>
        /// Values are equal when they share a case and, for Invalid, their messages match under
        /// ordinal string.Equals; two null messages count as equal. A null argument gives false.
        /// </summary>
        public bool Equals(OutputActivity obj)
        {
            if (this == null)
            {
                return obj == null;
            }
            if (obj != null)
            {
                int tag = this.Tag;
                int tag2 = obj.Tag;
                if (tag == tag2)
                {
                    return this.IsInvalid ? string.Equals(((OutputActivity.Invalid)this)._errorMessage, ((OutputActivity.Invalid)obj)._errorMessage) : true;
                }
            }
            return false;
        }

        public sealed override bool Equals(object obj)
        {
            // Anything that is not an OutputActivity, null included, compares unequal rather than
            // throwing.
            OutputActivity outputActivity = obj as OutputActivity;
            return outputActivity != null && Equals(outputActivity);
        }

        /// <summary>
        /// The comparer is not consulted. Active hashes to 0 and Inactive to 1. Invalid mixes in
        /// its message hash, so equal messages give equal hashes, consistent with Equals.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this != null)
            {
                int num = 0;
                if (!(this is OutputActivity.Invalid))
                {
                    return this.Tag;
                }
                OutputActivity.Invalid invalid = (OutputActivity.Invalid)this;
                num = 2;
                int num2 = -1640531527;
                string text = invalid._errorMessage;
                // For Invalid the result is -1640531527 + (message hash + (2 << 6) + (2 >> 2)),
                // which is the constant plus the message hash plus 128. A null message contributes
                // 0.
                return num2 + (((text != null) ? text.GetHashCode() : 0) + (num << 6) + (num >> 2));
            }
            return 0;
        }

        public sealed override int GetHashCode()
        {
            // Routes through the comparer overload with FSharp.Core's generic equality comparer,
            // which that overload ignores.
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Follows the same rule as Equals(OutputActivity) but accepts any object: a
        /// non-OutputActivity obj gives false, and the comparer is unused.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this != null)
            {
                OutputActivity other = obj as OutputActivity;
                if (other != null)
                {
                    int tag = this.Tag;
                    int tag2 = other.Tag;
                    if (tag == tag2)
                    {
                        return !(this is OutputActivity.Invalid) || string.Equals(((OutputActivity.Invalid)this)._errorMessage, ((OutputActivity.Invalid)other)._errorMessage);
                    }
                }
                return false;
            }
            return obj == null;
        }

        /// <summary>
        /// Case class for Active; this type creates only the single _unique_Active instance of it.
        /// </summary>
        [global::System.Serializable]
        [global::System.Diagnostics.DebuggerTypeProxy(typeof(OutputActivity._Active.DebugTypeProxy))]
        [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
        [global::System.Runtime.CompilerServices.SpecialName()]
        internal class _Active : OutputActivity
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal _Active() { }

            /// <summary>
            /// Debugger view for the case; the debugger builds it around the inspected instance,
            /// and _obj is hidden from the view, so nothing is shown.
            /// </summary>
            [global::System.Runtime.CompilerServices.SpecialName()]
            internal class DebugTypeProxy
            {
                [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
                internal OutputActivity._Active _obj;

                [global::System.Diagnostics.DebuggerNonUserCode()]
                public DebugTypeProxy(OutputActivity._Active obj)
                {
                    this._obj = obj;
                }
            }
        }

        /// <summary>
        /// Shared instance returned by Active; reference identity holds because nothing else in
        /// this type constructs _Active.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static readonly OutputActivity _unique_Active = new OutputActivity._Active();

        [global::System.Serializable]
        [global::System.Diagnostics.DebuggerTypeProxy(typeof(OutputActivity._Inactive.DebugTypeProxy))]
        [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
        [global::System.Runtime.CompilerServices.SpecialName()]
        internal class _Inactive : OutputActivity
        {
            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal _Inactive() { }

            [global::System.Runtime.CompilerServices.SpecialName()]
            internal class DebugTypeProxy
            {
                [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
                internal OutputActivity._Inactive _obj;

                [global::System.Diagnostics.DebuggerNonUserCode()]
                public DebugTypeProxy(OutputActivity._Inactive obj)
                {
                    this._obj = obj;
                }
            }
        }

        /// <summary>
        /// Shared instance returned by Inactive, on the same terms as _unique_Active.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static readonly OutputActivity _unique_Inactive = new OutputActivity._Inactive();

        /// <summary>
        /// The only case that carries data. It is public so callers can type-test it and read
        /// errorMessage, while construction stays internal through NewInvalid.
        /// </summary>
        [global::System.Serializable]
        [global::System.Diagnostics.DebuggerTypeProxy(typeof(OutputActivity.Invalid.DebugTypeProxy))]
        [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
        [global::System.Runtime.CompilerServices.SpecialName()]
        public class Invalid : OutputActivity
        {
            /// <summary>
            /// Read-only after construction, so a message never changes once set; merge builds new
            /// instances instead of editing existing ones.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            internal readonly string _errorMessage;

            [global::System.Diagnostics.DebuggerNonUserCode()]
            internal Invalid(string _errorMessage)
                : base()
            {
                this._errorMessage = _errorMessage;
            }

            [global::System.Diagnostics.DebuggerNonUserCode()]
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 2, 0)]
            public string errorMessage { [global::System.Diagnostics.DebuggerNonUserCode()] get { return this._errorMessage; } }

            [global::System.Runtime.CompilerServices.SpecialName()]
            internal class DebugTypeProxy
            {
                [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
                internal OutputActivity.Invalid _obj;

                [global::System.Diagnostics.DebuggerNonUserCode()]
                public DebugTypeProxy(OutputActivity.Invalid obj)
                {
                    this._obj = obj;
                }

                /// <summary>
                /// Shows the wrapped instance's message in the debugger, because _obj itself is
                /// hidden.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCode()]
                [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 2, 0)]
                public string errorMessage { [global::System.Diagnostics.DebuggerNonUserCode()] get { return this._obj._errorMessage; } }
            }
        }
    }

}

#pragma warning restore 1182
