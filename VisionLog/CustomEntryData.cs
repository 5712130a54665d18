/*
 * Gives a key, an optional string value and an optional EyeSide value semantics, so entries
 * compare, hash and test equal by content. Ordering compares Key ordinally, then Value, then Eye,
 * and stops at the first difference. Equality requires all three fields to match, and hashing
 * mixes the same three, so equal entries always hash alike. Overloads that take a comparer use it
 * for Value and Eye, while Key is always compared, tested and hashed by the string class's own
 * methods. GetHashCode() delegates to the comparer overload, and the typed CompareTo and Equals
 * repeat the steps with F#'s default comparers.
 */
namespace VisionLog
{
    using Microsoft.FSharp.Core;
    using System;
    using System.Diagnostics;

    [Serializable, CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class CustomEntryData : IEquatable<CustomEntryData>, System.Collections.IStructuralEquatable, IComparable<CustomEntryData>, IComparable, System.Collections.IStructuralComparable
    {
        /// <summary>
        /// Key as given; a null key is accepted by ordinal comparison, string.Equals and the hash.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string keyText;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<string> valueOption;
        /// <summary>
        /// Optional eye side. None is stored as null, and every comparison and hash below handles
        /// it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<EyeSide> eyeOption;
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string Key
        {
            get
            {
                return this.keyText;
            }
        }
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<string> Value
        {
            get
            {
                return this.valueOption;
            }
        }
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<EyeSide> Eye
        {
            get
            {
                return this.eyeOption;
            }
        }
        /// <summary>
        /// Stores all three arguments as given, with no checks. Nothing in this class reassigns
        /// them, so hash codes stay stable inside sets and dictionaries.
        /// </summary>
        public CustomEntryData(string key, FSharpOption<string> value, FSharpOption<EyeSide> eye)
        {
            this.keyText = key;
            this.valueOption = value;
            this.eyeOption = eye;
        }
        /// <summary>
        /// F#'s %+A formatting prints the record with its field names, including None or Some for
        /// the two options.
        /// </summary>
        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<CustomEntryData, string>>(new Microsoft.FSharp.Core.PrintfFormat<FSharpFunc<CustomEntryData, string>, Unit, string, string, CustomEntryData>("%+A")).Invoke(this);
        }
        public int CompareTo(CustomEntryData obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    int num;
                    // Ordinal, culture-independent comparison, which agrees with the ordinal
                    // string.Equals used for equality.
                    num = string.CompareOrdinal(this.keyText, obj.keyText);
                    if (num < 0)
                    {
                        return num;
                    }
                    if (num > 0)
                    {
                        return num;
                    }
                    // Value only breaks ties between equal keys, and None sorts before any Some.
                    int num2 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(LanguagePrimitives.GenericComparer, this.valueOption, obj.valueOption);
                    if (num2 < 0)
                    {
                        return num2;
                    }
                    if (num2 > 0)
                    {
                        return num2;
                    }
                    // Eye only decides when Key and Value both tie. For example, ("Acuity", Some
                    // "20/20", None) against ("Acuity", Some "20/20", Some side) ties twice, then
                    // returns a negative number because None sorts first.
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<EyeSide>>(LanguagePrimitives.GenericComparer, this.eyeOption, obj.eyeOption);
                }
                // A non-null entry sorts after null, so nulls come first in ascending order.
                return 1;
            }
            else
            {
                if (obj != null)
                {
                    return -1;
                }
                return 0;
            }
        }
        public int CompareTo(object obj)
        {
            // Throws InvalidCastException for an object of another type; null passes through and
            // yields 1.
            return this.CompareTo((CustomEntryData)obj);
        }
        /// <summary>
        /// Same three-step ordering, with the caller's comparer applied to Value and Eye.
        /// </summary>
        public int CompareTo(object obj, System.Collections.IComparer comp)
        {
            CustomEntryData customEntryData = (CustomEntryData)obj;
            if (this != null)
            {
                if (customEntryData != null)
                {
                    int num = string.CompareOrdinal(this.keyText, customEntryData.keyText);
                    if (num < 0)
                    {
                        return num;
                    }
                    if (num > 0)
                    {
                        return num;
                    }
                    int num2 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, this.valueOption, customEntryData.valueOption);
                    if (num2 < 0)
                    {
                        return num2;
                    }
                    if (num2 > 0)
                    {
                        return num2;
                    }
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<EyeSide>>(comp, this.eyeOption, customEntryData.eyeOption);
                }
                return 1;
            }
            else
            {
                if (customEntryData != null)
                {
                    return -1;
                }
                return 0;
            }
        }
        public int GetHashCode(System.Collections.IEqualityComparer comp)
        {
            if (this != null)
            {
                int num = 0;
                // Fields are folded from last to first. Eye goes first: num is still 0, so the
                // shift terms vanish and the result is the constant plus the Eye hash.
                num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<EyeSide>>(comp, this.eyeOption) + ((num << 6) + (num >> 2)));
                // Value is mixed in next, adding the previous result shifted left by 6 and right
                // by 2; Key follows in the same way.
                num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<string>>(comp, this.valueOption) + ((num << 6) + (num >> 2)));
                string text = this.keyText;
                int num4;
                if (text != null)
                {
                    num4 = text.GetHashCode();
                }
                else
                {
                    // A null key contributes 0, matching equality, where two null keys are equal.
                    num4 = 0;
                }
                num = RecordHash.GoldenRatio + (num4 + ((num << 6) + (num >> 2)));
                return num;
            }
            return 0;
        }
        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
        public bool Equals(object obj, System.Collections.IEqualityComparer comp)
        {
            if (this != null)
            {
                CustomEntryData customEntryData = obj as CustomEntryData;
                if (customEntryData != null)
                {
                    // Short-circuits: Key is checked ordinally first, and Value and then Eye use
                    // the comparer only while earlier fields match.
                    if (string.Equals(this.keyText, customEntryData.keyText) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<string>>(comp, this.valueOption, customEntryData.valueOption))
                    {
                        return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<EyeSide>>(comp, this.eyeOption, customEntryData.eyeOption);
                    }
                    return false;
                }
                return false;
            }
            else
            {
                return !(obj != null);
            }
        }
        /// <summary>
        /// Typed equality for IEquatable-based collections, using F#'s equivalence-relation
        /// equality for both options.
        /// </summary>
        public bool Equals(CustomEntryData obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    if (string.Equals(this.keyText, obj.keyText) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<string>>(this.valueOption, obj.valueOption))
                    {
                        return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<EyeSide>>(this.eyeOption, obj.eyeOption);
                    }
                    return false;
                }
                return false;
            }
            else
            {
                return !(obj != null);
            }
        }
        /// <summary>
        /// Delegates to the typed overload; null or an object of another type is never equal.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            CustomEntryData customEntryData = obj as CustomEntryData;
            if (customEntryData != null)
            {
                return this.Equals(customEntryData);
            }
            return false;
        }
    }
}
