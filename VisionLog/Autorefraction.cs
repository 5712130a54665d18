/*
 * Holds one autorefraction reading (an optional device, an optional mode, a flag read by To6m, and
 * a refraction) and gives it value equality, ordering, hashing and printing. Ordering compares
 * device, then mode, then the flag, then the refraction, and returns the first nonzero result. The
 * optional strings go through F# generic comparison, hashing and equality, which treat None as
 * null, sort it before any Some value and compare present strings ordinally. Hashing folds the
 * same four fields through RecordHash.Combine in reverse order, so records that are equal hash
 * alike.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace VisionLog
{
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Autorefraction : IEquatable<Autorefraction>, IStructuralEquatable, IComparable<Autorefraction>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<string> DeviceName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<string> ModeName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool ToSixMeters;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Refraction RefractionValue;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpOption<string> Device
        {
            get { return DeviceName; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<string> Mode
        {
            get { return ModeName; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public bool To6m
        {
            get { return ToSixMeters; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public Refraction Refraction
        {
            get { return RefractionValue; }
        }

        /// <summary>
        /// Both options may be None, and nothing is validated.
        /// </summary>
        public Autorefraction(FSharpOption<string> device, FSharpOption<string> mode, bool to6m, Refraction refraction)
        {
            DeviceName = device;
            ModeName = mode;
            ToSixMeters = to6m;
            RefractionValue = refraction;
        }

        public override string ToString()
        {
            var format = new PrintfFormat<FSharpFunc<Autorefraction, string>, Unit, string, string, Autorefraction>("%+A");
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Autorefraction, string>>(format).Invoke(this);
        }

        private int CompareWith(Autorefraction other, IComparer comp)
        {
            // For example, Some "A" against Some "a" gives a negative result, because ordinal
            // comparison puts code 65 before 97. None against any Some is also negative.
            int result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, DeviceName, other.DeviceName);
            if (result != 0)
            {
                return result;
            }

            result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, ModeName, other.ModeName);
            if (result != 0)
            {
                return result;
            }

            // This is reached only when device and mode tie, and false orders before true.
            result = ToSixMeters.CompareTo(other.ToSixMeters);
            if (result != 0)
            {
                return result;
            }

            // The refraction decides last and receives the same comparer that was passed in.
            return RefractionValue.CompareTo(other.RefractionValue, comp);
        }

        public int CompareTo(Autorefraction obj)
        {
            if (obj == null)
            {
                return 1;
            }

            // Uses F#'s default generic comparer for the nested option and refraction comparisons.
            return CompareWith(obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            // A null argument gives 1 through the cast, and a non-Autorefraction argument throws
            // InvalidCastException.
            return CompareTo((Autorefraction)obj);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            var other = (Autorefraction)obj;
            if (other == null)
            {
                return 1;
            }

            return CompareWith(other, comp);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            int hash = 0;
            // The field order here is the reverse of the comparison order. Hashing only has to
            // agree with Equals, and equal records feed identical values in the same sequence.
            hash = RecordHash.Combine(hash, RefractionValue.GetHashCode(comp));
            hash = RecordHash.Combine(hash, ToSixMeters ? 1 : 0);
            // A None option hashes as null, which F# generic hashing maps to 0.
            hash = RecordHash.Combine(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, ModeName));
            hash = RecordHash.Combine(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, DeviceName));
            return hash;
        }

        public override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            var other = obj as Autorefraction;
            // Each option and the refraction are checked with the caller's comparer, while the
            // bool is compared directly. The chain stops at the first mismatch.
            return other != null
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, DeviceName, other.DeviceName)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, ModeName, other.ModeName)
                && ToSixMeters == other.ToSixMeters
                && RefractionValue.Equals(other.RefractionValue, comp);
        }

        public bool Equals(Autorefraction obj)
        {
            // ER equality treats two None values as equal, and treats two Some strings as equal
            // when their contents match.
            return obj != null
                && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(DeviceName, obj.DeviceName)
                && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(ModeName, obj.ModeName)
                && ToSixMeters == obj.ToSixMeters
                && RefractionValue.Equals(obj.RefractionValue);
        }

        public override bool Equals(object obj)
        {
            var other = obj as Autorefraction;
            return other != null && Equals(other);
        }
    }
}
