/*
 * Holds a set of axial length samples with an optional device, and gives it value equality,
 * ordering, hashing and printing. Ordering compares the device first and then the sample lists. F#
 * list comparison goes element by element and puts a shorter list that is a prefix of the other
 * first. Equality and hashing cover the same two fields, so the position of each sample matters,
 * not just which values occur.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace VisionLog
{
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class AxialLengthSet : IEquatable<AxialLengthSet>, IStructuralEquatable, IComparable<AxialLengthSet>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<string> DeviceName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpList<decimal> SampleList;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpOption<string> Device
        {
            get { return DeviceName; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpList<decimal> Samples
        {
            get { return SampleList; }
        }

        /// <summary>
        /// The list is stored as given. It may be empty, and the samples are neither sorted nor
        /// checked.
        /// </summary>
        public AxialLengthSet(FSharpOption<string> device, FSharpList<decimal> samples)
        {
            DeviceName = device;
            SampleList = samples;
        }

        public override string ToString()
        {
            var format = new PrintfFormat<FSharpFunc<AxialLengthSet, string>, Unit, string, string, AxialLengthSet>("%+A");
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AxialLengthSet, string>>(format).Invoke(this);
        }

        private int CompareWith(AxialLengthSet other, IComparer comp)
        {
            int result = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, DeviceName, other.DeviceName);
            if (result != 0)
            {
                return result;
            }

            // For example, [23.10; 23.25] against [23.10; 23.25; 23.40] gives a negative result.
            // [24.0] against [23.9; 25.0] gives a positive one, because the first element decides.
            // An empty list sorts before any non-empty one.
            return SampleList.CompareTo(other.SampleList, comp);
        }

        public int CompareTo(AxialLengthSet obj)
        {
            if (obj == null)
            {
                return 1;
            }

            return CompareWith(obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            // A null argument casts to null and yields 1, and other types throw
            // InvalidCastException.
            return CompareTo((AxialLengthSet)obj);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            var other = (AxialLengthSet)obj;
            if (other == null)
            {
                return 1;
            }

            return CompareWith(other, comp);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            int hash = 0;
            // The sample list is hashed first and the device second, both through the caller's
            // comparer.
            hash = RecordHash.Combine(hash, SampleList.GetHashCode(comp));
            hash = RecordHash.Combine(hash, LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, DeviceName));
            return hash;
        }

        public override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            var other = obj as AxialLengthSet;
            return other != null
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, DeviceName, other.DeviceName)
                && SampleList.Equals(other.SampleList, comp);
        }

        public bool Equals(AxialLengthSet obj)
        {
            return obj != null
                && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(DeviceName, obj.DeviceName)
                && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(SampleList, obj.SampleList);
        }

        public override bool Equals(object obj)
        {
            var other = obj as AxialLengthSet;
            return other != null && Equals(other);
        }
    }
}
