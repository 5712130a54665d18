/*
 * Holds one acuity test as a refraction, a result and an expert flag, and gives it value equality,
 * ordering, hashing and printing. Ordering is lexicographic: refraction first, then result, then
 * flag, and the first nonzero comparison decides. The parameterless members use F#'s generic
 * comparer and equality comparer. The IStructural overloads pass the caller's comparer down into
 * the refraction and result fields. Hashing folds the same three fields through RecordHash.Combine
 * in reverse order, so it agrees with Equals.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace VisionLog
{
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class AcuityTest : IEquatable<AcuityTest>, IStructuralEquatable, IComparable<AcuityTest>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Refraction RefractionValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AcuityResult ResultValue;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool ExpertFlag;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Refraction Refraction
        {
            get { return RefractionValue; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public AcuityResult Result
        {
            get { return ResultValue; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public bool IsExpertTest
        {
            get { return ExpertFlag; }
        }

        /// <summary>
        /// Stores the arguments as given without checking them, and the getters only read them
        /// back.
        /// </summary>
        public AcuityTest(Refraction refraction, AcuityResult result, bool isExpertTest)
        {
            RefractionValue = refraction;
            ResultValue = result;
            ExpertFlag = isExpertTest;
        }

        public override string ToString()
        {
            // The F# %+A format prints the record structurally, field by field.
            var format = new PrintfFormat<FSharpFunc<AcuityTest, string>, Unit, string, string, AcuityTest>("%+A");
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AcuityTest, string>>(format).Invoke(this);
        }

        private int CompareWith(AcuityTest other, IComparer comp)
        {
            int result = RefractionValue.CompareTo(other.RefractionValue, comp);
            if (result != 0)
            {
                return result;
            }

            result = ResultValue.CompareTo(other.ResultValue, comp);
            if (result != 0)
            {
                return result;
            }

            // The flag is the last tie-breaker. False sorts before true, so when refraction and
            // result are equal, a non-expert test comes first (false.CompareTo(true) is -1).
            return ExpertFlag.CompareTo(other.ExpertFlag);
        }

        public int CompareTo(AcuityTest obj)
        {
            // Any instance sorts after null.
            if (obj == null)
            {
                return 1;
            }

            return CompareWith(obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            // A null argument casts to null and yields 1. Any other type makes the cast throw
            // InvalidCastException.
            return CompareTo((AcuityTest)obj);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            var other = (AcuityTest)obj;
            if (other == null)
            {
                return 1;
            }

            return CompareWith(other, comp);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            int hash = 0;
            // Starting from 0, a true flag gives Combine(0, 1) = GoldenRatio + 1, because both
            // shifts of 0 are 0.
            hash = RecordHash.Combine(hash, ExpertFlag ? 1 : 0);
            hash = RecordHash.Combine(hash, ResultValue.GetHashCode(comp));
            hash = RecordHash.Combine(hash, RefractionValue.GetHashCode(comp));
            return hash;
        }

        public override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            var other = obj as AcuityTest;
            // Unlike CompareTo(object), the as cast makes a foreign type or null return false
            // instead of throwing.
            return other != null
                && RefractionValue.Equals(other.RefractionValue, comp)
                && ResultValue.Equals(other.ResultValue, comp)
                && ExpertFlag == other.ExpertFlag;
        }

        public bool Equals(AcuityTest obj)
        {
            return obj != null
                && RefractionValue.Equals(obj.RefractionValue)
                && ResultValue.Equals(obj.ResultValue)
                && ExpertFlag == obj.ExpertFlag;
        }

        public override bool Equals(object obj)
        {
            var other = obj as AcuityTest;
            return other != null && Equals(other);
        }
    }
}
