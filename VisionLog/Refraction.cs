/*
 * Holds one refraction (sphere and cylinder in diopters, and an optional axis in degrees) and
 * gives it value equality, ordering, hashing and printing. Ordering compares sphere, then
 * cylinder, then axis, and returns the first nonzero result; a missing axis sorts before any
 * given one. Hashing folds the same three fields through RecordHash.Combine in reverse order.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace VisionLog
{
    /// <summary>
    /// A record of sphere, cylinder and optional axis. The three public properties only read the
    /// fields set by the constructor.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Refraction : IEquatable<Refraction>, IStructuralEquatable, IComparable<Refraction>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal decimal SphValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal decimal CylValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<decimal> AxisValue;

        /// <summary>
        /// The field indexes 0 to 2 in CompilationMapping give the record's field order to F#.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public decimal Sph
        {
            get { return SphValue; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public decimal Cyl
        {
            get { return CylValue; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<decimal> Axis
        {
            get { return AxisValue; }
        }

        /// <summary>
        /// The axis is an F# option, so null means None, that is, no axis.
        /// </summary>
        public Refraction(decimal sph, decimal cyl, FSharpOption<decimal> axis)
        {
            SphValue = sph;
            CylValue = cyl;
            AxisValue = axis;
        }

        /// <summary>
        /// The spherical equivalent, sphere plus half the cylinder.
        /// </summary>
        public decimal SphericalEquivalent
        {
            // Decimal arithmetic keeps the result exact: sphere -2.00 and cylinder -1.50 give
            // -2.00 + -0.75 = -2.75.
            get { return SphValue + CylValue / 2M; }
        }

        public override string ToString()
        {
            var format = new PrintfFormat<FSharpFunc<Refraction, string>, Unit, string, string, Refraction>("%+A");
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Refraction, string>>(format).Invoke(this);
        }

        /// <summary>
        /// Sphere and cylinder compare by numeric value, so -1.0 and -1.00 count as equal. The axis
        /// option then decides, with None first.
        /// </summary>
        private int CompareWith(Refraction other, IComparer comp)
        {
            int result = decimal.Compare(SphValue, other.SphValue);
            if (result != 0)
            {
                return result;
            }

            result = decimal.Compare(CylValue, other.CylValue);
            if (result != 0)
            {
                return result;
            }

            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, AxisValue, other.AxisValue);
        }

        public int CompareTo(Refraction obj)
        {
            // Any refraction sorts after null.
            if (obj == null)
            {
                return 1;
            }

            return CompareWith(obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            // The cast throws InvalidCastException for an object of another type. A null object
            // reaches the null check and gives 1.
            return CompareTo((Refraction)obj);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            var other = (Refraction)obj;
            if (other == null)
            {
                return 1;
            }

            return CompareWith(other, comp);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            int hash = 0;
            // Folds axis, cylinder and sphere in that order. These are the same three fields
            // Equals checks.
            hash = RecordHash.Combine(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, AxisValue));
            hash = RecordHash.Combine(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, CylValue));
            hash = RecordHash.Combine(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, SphValue));
            return hash;
        }

        public override int GetHashCode()
        {
            // Uses F#'s generic equality comparer, the same one used for structural equality.
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Returns false for null or any object that is not a Refraction. The axis is compared
        /// through comp.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            var other = obj as Refraction;
            return other != null
                && SphValue == other.SphValue
                && CylValue == other.CylValue
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, AxisValue, other.AxisValue);
        }

        /// <summary>
        /// Uses F# ER equality on the axis option, so two None axes are equal.
        /// </summary>
        public bool Equals(Refraction obj)
        {
            return obj != null
                && SphValue == obj.SphValue
                && CylValue == obj.CylValue
                && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(AxisValue, obj.AxisValue);
        }

        /// <summary>
        /// Hands over to the typed Equals after the as-cast, so both paths give the same answer.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Refraction;
            return other != null && Equals(other);
        }
    }
}
