/*
 * Defines two immutable record types that pair a Log with per-eye derived data: TransformedLog
 * holds the original Log plus one TransformedSingleEyeSet for the left eye and one for the right,
 * and TransformedSingleEyeSet holds a list of TransformedMeasurement values plus optional latest
 * AxialLengthSet, FocusReachTest and Autorefraction entries. Both types get all their state
 * through the constructor and expose it through get-only properties. Equality, ordering and
 * hashing are structural: each walks the fields in a fixed order and delegates to the nested
 * values or to the F# generic comparison and hashing helpers. So a TransformedLog orders by Log,
 * then left set, then right set, and each set orders by its list before its three options.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace VisionLog
{
    /// <summary>
    /// Record of one Log with its left and right transformed sets; two instances are equal or
    /// ordered by their contents, not by reference, so it can serve as a key in sorted or hashed F#
    /// collections.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class TransformedLog : IEquatable<TransformedLog>, IStructuralEquatable, IComparable<TransformedLog>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Backing field for Original; hidden from the debugger so only the property appears there,
        /// and nothing in this class writes it after construction.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Log original;
        
        /// <summary>
        /// Left-eye set, exposed as LTransformed and compared second, after original.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TransformedSingleEyeSet leftTransformed;
        
        /// <summary>
        /// Right-eye set, exposed as RTransformed and compared last; in hashing it is folded in
        /// first.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal TransformedSingleEyeSet rightTransformed;
        
        /// <summary>
        /// Stores the three references as given, with no copying and no null checks, so a null
        /// argument only surfaces later when a comparison or hash dereferences it.
        /// </summary>
        public TransformedLog(Log original, TransformedSingleEyeSet lTransformed, TransformedSingleEyeSet rTransformed)
        {
            this.original = original;
            this.leftTransformed = lTransformed;
            this.rightTransformed = rTransformed;
        }
        
        /// <summary>
        /// The Field index marks this as record field 0, which F# reflection uses to list the
        /// fields in this order; LTransformed and RTransformed are fields 1 and 2.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Log Original
        {
            get
            {
                return original;
            }
        }
        
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public TransformedSingleEyeSet LTransformed
        {
            get
            {
                return leftTransformed;
            }
        }
        
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public TransformedSingleEyeSet RTransformed
        {
            get
            {
                return rightTransformed;
            }
        }
        
        /// <summary>
        /// Builds an F# printf formatter for "%+A" and applies it to this instance, giving
        /// structured text of the nested fields rather than the type name.
        /// </summary>
        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<TransformedLog, string>>(new PrintfFormat<FSharpFunc<TransformedLog, string>, Unit, string, string, TransformedLog>("%+A")).Invoke(this);
        }
        
        /// <summary>
        /// Lexicographic order: the first field pair that differs decides, so if the originals
        /// differ the eye sets are never looked at; for example, equal originals and a left set
        /// that compares lower give a negative result without touching rightTransformed.
        /// </summary>
        public int CompareTo(TransformedLog obj)
        {
            // A null receiver sorts before any instance and ties with null; a null argument sorts
            // after this instance, so null is always the lowest value.
            if (this != null)
            {
                if (obj != null)
                {
                    // Log's own comparison is called with the F# generic comparer, the same
                    // comparer the nested calls below receive.
                    int num = this.original.CompareTo(obj.original, LanguagePrimitives.GenericComparer);
                    if (0 != num)
                    {
                        return num;
                    }
                    else
                    {
                        int num0 = this.leftTransformed.CompareTo(obj.leftTransformed, LanguagePrimitives.GenericComparer);
                        if (0 != num0)
                        {
                            return num0;
                        }
                        else
                        {
                            return this.rightTransformed.CompareTo(obj.rightTransformed, LanguagePrimitives.GenericComparer);
                        }
                    }
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return (obj == null) ? 0 : -1;
            }
        }
        
        /// <summary>
        /// The cast turns a null argument into a null TransformedLog, which yields 1 below; an
        /// argument of any other type throws InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((TransformedLog)obj);
        }
        
        /// <summary>
        /// Same field order as the typed CompareTo, but the caller's comparer is passed down to
        /// every nested comparison instead of the generic comparer.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            // The cast happens before the null test, so a wrong-typed argument throws here while a
            // null one passes through and returns 1.
            TransformedLog objTemp = (TransformedLog)obj;
            if (this != null)
            {
                if (obj != null)
                {
                    int num = this.original.CompareTo(objTemp.original, comp);
                    if (0 != num)
                    {
                        return num;
                    }
                    else
                    {
                        int num0 = this.leftTransformed.CompareTo(objTemp.leftTransformed, comp);
                        if (0 != num0)
                        {
                            return num0;
                        }
                        else
                        {
                            return this.rightTransformed.CompareTo(objTemp.rightTransformed, comp);
                        }
                    }
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return (obj == null) ? 0 : -1;
            }
        }
        
        /// <summary>
        /// Folds the three field hashes into one int, starting with rightTransformed and ending
        /// with original; equal records hash alike because each step uses the same comparer that
        /// Equals would use.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this != null)
            {
                // Each step adds GoldenRatio, the next field hash, and the running value shifted
                // left by 6 and right by 2; for instance a running value of 8 contributes 512 + 2
                // = 514 before the next field is added.
                int objHashCode = 0;
                // Arithmetic is unchecked, so large sums wrap around rather than throw, and the
                // right shift keeps the sign of a negative running value.
                objHashCode = RecordHash.GoldenRatio + (this.rightTransformed.GetHashCode(comp) + (objHashCode << 6) + (objHashCode >> 2));
                objHashCode = RecordHash.GoldenRatio + (this.leftTransformed.GetHashCode(comp) + (objHashCode << 6) + (objHashCode >> 2));
                objHashCode = RecordHash.GoldenRatio + (this.original.GetHashCode(comp) + (objHashCode << 6) + (objHashCode >> 2));
                return objHashCode;
            }
            else
            {
                return 0;
            }
        }
        
        /// <summary>
        /// Uses the F# generic equality comparer so this hash agrees with the comparer-based
        /// structural equality.
        /// </summary>
        public override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
        
        /// <summary>
        /// Structural equality with a supplied comparer; fields are checked in declared order and
        /// the first mismatch returns false without evaluating the rest.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this != null)
            {
                // The as-cast gives null for a null argument or one of another type, and both
                // cases return false.
                TransformedLog objTemp = (obj as TransformedLog);
                if (objTemp != null)
                {
                    if (this.original.Equals(objTemp.original, comp))
                    {
                        if (this.leftTransformed.Equals(objTemp.leftTransformed, comp))
                        {
                            return this.rightTransformed.Equals(objTemp.rightTransformed, comp);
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
                    return false;
                }
            }
            else
            {
                return obj == null;
            }
        }
        
        /// <summary>
        /// Typed equality without a comparer: each field's own Equals decides, checked in the same
        /// short-circuit order as above.
        /// </summary>
        public bool Equals(TransformedLog obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    if (this.original.Equals(obj.original))
                    {
                        if (this.leftTransformed.Equals(obj.leftTransformed))
                        {
                            return this.rightTransformed.Equals(obj.rightTransformed);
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
                    return false;
                }
            }
            else
            {
                return obj == null;
            }
        }
        
        /// <summary>
        /// Routes to the typed Equals, so a null or differently typed argument is simply unequal
        /// rather than an error.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            TransformedLog objTemp = (obj as TransformedLog);
            if (objTemp != null)
            {
                return this.Equals(objTemp);
            }
            else
            {
                return false;
            }
        }
    }
    
    /// <summary>
    /// Per-eye record: the transformed measurement list and the most recent value, if any, of three
    /// other kinds of readings, with the same structural equality, ordering and hashing scheme as
    /// TransformedLog.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class TransformedSingleEyeSet : IEquatable<TransformedSingleEyeSet>, IStructuralEquatable, IComparable<TransformedSingleEyeSet>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// F# immutable list of measurements; it is the first field compared and the last folded
        /// into the hash.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpList<TransformedMeasurement> measurements;
        
        /// <summary>
        /// Optional latest AxialLengthSet; an absent value is None, which F# represents as null, so
        /// it must be read through the option helpers rather than dereferenced.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<AxialLengthSet> latestAxialLength;
        
        /// <summary>
        /// Optional latest FocusReachTest, third in comparison order.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<FocusReachTest> latestFocusReach;
        
        /// <summary>
        /// Optional latest Autorefraction, last in comparison order and first folded into the hash.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<Autorefraction> latestAutorefraction;
        
        /// <summary>
        /// Stores the list and the three options as given; passing null for an option is how None
        /// is represented.
        /// </summary>
        public TransformedSingleEyeSet(FSharpList<TransformedMeasurement> measurements, FSharpOption<AxialLengthSet> latestAL, FSharpOption<FocusReachTest> latestFR, FSharpOption<Autorefraction> latestAR)
        {
            this.measurements = measurements;
            this.latestAxialLength = latestAL;
            this.latestFocusReach = latestFR;
            this.latestAutorefraction = latestAR;
        }
        
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpList<TransformedMeasurement> Measurements
        {
            get
            {
                return measurements;
            }
        }
        
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<AxialLengthSet> LatestAL
        {
            get
            {
                return latestAxialLength;
            }
        }
        
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<FocusReachTest> LatestFR
        {
            get
            {
                return latestFocusReach;
            }
        }
        
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<Autorefraction> LatestAR
        {
            get
            {
                return latestAutorefraction;
            }
        }
        
        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<TransformedSingleEyeSet, string>>(new PrintfFormat<FSharpFunc<TransformedSingleEyeSet, string>, Unit, string, string, TransformedSingleEyeSet>("%+A")).Invoke(this);
        }
        
        /// <summary>
        /// Compares the list first, then the three options in the order AxialLengthSet,
        /// FocusReachTest, Autorefraction, returning the first non-zero result.
        /// </summary>
        public int CompareTo(TransformedSingleEyeSet obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    // F# list comparison is element by element, and a list that is a prefix of a
                    // longer one sorts before it.
                    int num = this.measurements.CompareTo(obj.measurements, LanguagePrimitives.GenericComparer);
                    if (0 != num)
                    {
                        return num;
                    }
                    else
                    {
                        // The generic comparison helper handles None, ordering an absent value
                        // before any present one, so a set with no axial length sorts below one
                        // that has it when the lists are equal.
                        int num0 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<AxialLengthSet>>(LanguagePrimitives.GenericComparer, this.latestAxialLength, obj.latestAxialLength);
                        if (0 != num0)
                        {
                            return num0;
                        }
                        else
                        {
                            int num1 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<FocusReachTest>>(LanguagePrimitives.GenericComparer, this.latestFocusReach, obj.latestFocusReach);
                            if (0 != num1)
                            {
                                return num1;
                            }
                            else
                            {
                                return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Autorefraction>>(LanguagePrimitives.GenericComparer, this.latestAutorefraction, obj.latestAutorefraction);
                            }
                        }
                    }
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return (obj == null) ? 0 : -1;
            }
        }
        
        /// <summary>
        /// A null argument becomes a null set and yields 1; any other type throws
        /// InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((TransformedSingleEyeSet)obj);
        }
        
        /// <summary>
        /// Same field order as the typed CompareTo, with the caller's comparer passed down instead
        /// of the generic comparer.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            TransformedSingleEyeSet objTemp = (TransformedSingleEyeSet)obj;
            if (this != null)
            {
                if (obj != null)
                {
                    int num = this.measurements.CompareTo(objTemp.measurements, comp);
                    if (0 != num)
                    {
                        return num;
                    }
                    else
                    {
                        int num0 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<AxialLengthSet>>(comp, this.latestAxialLength, objTemp.latestAxialLength);
                        if (0 != num0)
                        {
                            return num0;
                        }
                        else
                        {
                            int num1 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<FocusReachTest>>(comp, this.latestFocusReach, objTemp.latestFocusReach);
                            if (0 != num1)
                            {
                                return num1;
                            }
                            else
                            {
                                return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Autorefraction>>(comp, this.latestAutorefraction, objTemp.latestAutorefraction);
                            }
                        }
                    }
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return (obj == null) ? 0 : -1;
            }
        }
        
        /// <summary>
        /// Same mixing step as TransformedLog's hash, applied to four fields from last to first:
        /// Autorefraction, FocusReachTest, AxialLengthSet, then the measurement list.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this != null)
            {
                int objHashCode = 0;
                // The generic hash helper accepts a None option, so an absent value still
                // contributes a hash and does not throw.
                objHashCode = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<Autorefraction>>(comp, this.latestAutorefraction) + (objHashCode << 6) + (objHashCode >> 2));
                objHashCode = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<FocusReachTest>>(comp, this.latestFocusReach) + (objHashCode << 6) + (objHashCode >> 2));
                objHashCode = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<AxialLengthSet>>(comp, this.latestAxialLength) + (objHashCode << 6) + (objHashCode >> 2));
                objHashCode = RecordHash.GoldenRatio + (this.measurements.GetHashCode(comp) + (objHashCode << 6) + (objHashCode >> 2));
                return objHashCode;
            }
            else
            {
                return 0;
            }
        }
        
        public override int GetHashCode()
        {
            return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
        
        /// <summary>
        /// Equality with a supplied comparer: list first, then each option through the generic
        /// equality helper, which treats two None values as equal and None versus Some as unequal.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            if (this != null)
            {
                TransformedSingleEyeSet objTemp = (obj as TransformedSingleEyeSet);
                if (objTemp != null)
                {
                    if (this.measurements.Equals(objTemp.measurements, comp))
                    {
                        if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<AxialLengthSet>>(comp, this.latestAxialLength, objTemp.latestAxialLength))
                        {
                            if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<FocusReachTest>>(comp, this.latestFocusReach, objTemp.latestFocusReach))
                            {
                                return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<Autorefraction>>(comp, this.latestAutorefraction, objTemp.latestAutorefraction);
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
                return obj == null;
            }
        }
        
        /// <summary>
        /// Typed equality uses the F# equivalence-relation helpers, under which a floating-point
        /// NaN inside the data equals itself, keeping Equals reflexive and consistent for hashed
        /// collections.
        /// </summary>
        public bool Equals(TransformedSingleEyeSet obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    // Compares the two measurement lists element by element; lists of different
                    // length are unequal.
                    if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<TransformedMeasurement>>(this.measurements, obj.measurements))
                    {
                        if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<AxialLengthSet>>(this.latestAxialLength, obj.latestAxialLength))
                        {
                            if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<FocusReachTest>>(this.latestFocusReach, obj.latestFocusReach))
                            {
                                return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<Autorefraction>>(this.latestAutorefraction, obj.latestAutorefraction);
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
                return obj == null;
            }
        }
        
        /// <summary>
        /// A null or differently typed argument returns false; otherwise the typed Equals decides.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            TransformedSingleEyeSet objTemp = (obj as TransformedSingleEyeSet);
            if (objTemp != null)
            {
                return this.Equals(objTemp);
            }
            else
            {
                return false;
            }
        }
    }
}
