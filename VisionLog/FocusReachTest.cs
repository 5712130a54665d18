/*
 * Holds one near-focus reach test (an optional target plus a reach, a sphere lens value and a
 * cylinder lens value, all decimals) and gives it value equality, ordering, hashing and printing.
 * Ordering compares the target first, then reach, sphere and cylinder, and returns the first
 * nonzero result. Decimals are compared numerically. Values that differ only in trailing zeros,
 * such as 0.5m and 0.50m, therefore count as equal in both ordering and equality. Hashing folds
 * the four fields through RecordHash.Combine in reverse order with F#'s generic hash.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace VisionLog
{
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class FocusReachTest : IEquatable<FocusReachTest>, IStructuralEquatable, IComparable<FocusReachTest>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<string> TargetName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal decimal ReachValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal decimal LensSphere;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal decimal LensCylinder;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpOption<string> Target
        {
            get { return TargetName; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public decimal Reach
        {
            get { return ReachValue; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public decimal LensSph
        {
            get { return LensSphere; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public decimal LensCyl
        {
            get { return LensCylinder; }
        }

        /// <summary>
        /// Values are stored as given, with no range or sign check on reach or on the lens values.
        /// </summary>
        public FocusReachTest(FSharpOption<string> target, decimal reach, decimal lensSph, decimal lensCyl)
        {
            TargetName = target;
            ReachValue = reach;
            LensSphere = lensSph;
            LensCylinder = lensCyl;
        }

        public override string ToString()
        {
            var format = new PrintfFormat<FSharpFunc<FocusReachTest, string>, Unit, string, string, FocusReachTest>("%+A");
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<FocusReachTest, string>>(format).Invoke(this);
        }

        private int CompareWith(FocusReachTest other, IComparer comp)
        {
            // The optional target decides first. None sorts before any named target, and named
            // targets compare ordinally.
            int result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, TargetName, other.TargetName);
            if (result != 0)
            {
                return result;
            }

            // For example, equal targets with reach 0.33 and 0.40 give -1 here, so the shorter
            // reach sorts first and the lens values are never read.
            result = decimal.Compare(ReachValue, other.ReachValue);
            if (result != 0)
            {
                return result;
            }

            result = decimal.Compare(LensSphere, other.LensSphere);
            if (result != 0)
            {
                return result;
            }

            // Cylinder is the final tie-breaker, and a zero here means every field matched.
            return decimal.Compare(LensCylinder, other.LensCylinder);
        }

        public int CompareTo(FocusReachTest obj)
        {
            if (obj == null)
            {
                return 1;
            }

            return CompareWith(obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            // A null argument casts to null and gives 1 through the typed overload. Any other type
            // throws InvalidCastException.
            return CompareTo((FocusReachTest)obj);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            var other = (FocusReachTest)obj;
            if (other == null)
            {
                return 1;
            }

            return CompareWith(other, comp);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            int hash = 0;
            // Each decimal goes through F# generic hashing with the caller's comparer. Cylinder is
            // folded first and the target last.
            hash = RecordHash.Combine(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, LensCylinder));
            hash = RecordHash.Combine(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, LensSphere));
            hash = RecordHash.Combine(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, ReachValue));
            hash = RecordHash.Combine(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, TargetName));
            return hash;
        }

        public override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            var other = obj as FocusReachTest;
            // The comparer is used only for the target. The decimals are checked with ==, which
            // ignores trailing-zero scale.
            return other != null
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, TargetName, other.TargetName)
                && ReachValue == other.ReachValue
                && LensSphere == other.LensSphere
                && LensCylinder == other.LensCylinder;
        }

        public bool Equals(FocusReachTest obj)
        {
            // ER equality makes two None targets equal and compares Some targets by their string
            // content.
            return obj != null
                && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(TargetName, obj.TargetName)
                && ReachValue == obj.ReachValue
                && LensSphere == obj.LensSphere
                && LensCylinder == obj.LensCylinder;
        }

        public override bool Equals(object obj)
        {
            // Foreign types and null give false here instead of an exception.
            var other = obj as FocusReachTest;
            return other != null && Equals(other);
        }
    }
}
