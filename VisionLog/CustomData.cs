/*
 * Gives a key with an optional string value value semantics: instances are equal, hash alike and
 * sort by their contents rather than by reference. Ordering compares Key ordinally, then Value.
 * Equality and hashing use the same two fields, so equal instances always hash alike. The
 * overloads that take a comparer use it for Value only, while Key is always handled by the string
 * class's own ordinal methods. GetHashCode() delegates to the comparer overload, and the typed
 * CompareTo and Equals repeat the same steps with F#'s default comparers.
 */
using Microsoft.FSharp.Core;
using System;
using System.Diagnostics;

namespace VisionLog
{
    [Serializable, CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class CustomData : IEquatable<CustomData>, System.Collections.IStructuralEquatable, IComparable<CustomData>, IComparable, System.Collections.IStructuralComparable
    {
        /// <summary>
        /// Key as passed to the constructor. It may be null, and ordinal comparison, string.Equals
        /// and the hash all accept that.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string keyText;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FSharpOption<string> valueOption;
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
        /// <summary>
        /// Stores both arguments as given, with no checks. Nothing in this class reassigns them, so
        /// a hash code stays stable while the instance sits in a set or dictionary.
        /// </summary>
        public CustomData(string key, FSharpOption<string> value)
        {
            this.keyText = key;
            this.valueOption = value;
        }
        /// <summary>
        /// Uses F#'s %+A structured formatting, which prints the record with its field names and
        /// values.
        /// </summary>
        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<CustomData, string>>(new PrintfFormat<FSharpFunc<CustomData, string>, Unit, string, string, CustomData>("%+A")).Invoke(this);
        }
        public int CompareTo(CustomData obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    int num;
                    // Ordinal comparison ignores culture and matches the ordinal string.Equals
                    // used for equality, so ordering and equality agree on keys; for example "B"
                    // sorts before "a".
                    num = string.CompareOrdinal(this.keyText, obj.keyText);
                    if (num < 0)
                    {
                        return num;
                    }
                    if (num > 0)
                    {
                        return num;
                    }
                    // Only reached when the keys are identical. F#'s generic comparison places
                    // None before any Some and compares Some values by their strings.
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(LanguagePrimitives.GenericComparer, this.valueOption, obj.valueOption);
                }
                // A non-null instance sorts after null, so nulls come first in an ascending sort.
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
        /// <summary>
        /// The cast throws InvalidCastException for an object of another type; a null argument
        /// reaches the typed overload and yields 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo((CustomData)obj);
        }
        /// <summary>
        /// Same ordering as the typed overload, but the caller's comparer decides how the Value
        /// options compare.
        /// </summary>
        public int CompareTo(object obj, System.Collections.IComparer comp)
        {
            CustomData customData = (CustomData)obj;
            if (this != null)
            {
                if (customData != null)
                {
                    int num = string.CompareOrdinal(this.keyText, customData.keyText);
                    if (num < 0)
                    {
                        return num;
                    }
                    if (num > 0)
                    {
                        return num;
                    }
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, this.valueOption, customData.valueOption);
                }
                return 1;
            }
            else
            {
                if (customData != null)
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
                // Fields are folded from last to first. Because num starts at 0, the shift terms
                // vanish here and this step is the constant plus the Value hash. The Key step then
                // mixes that result, shifted left by 6 and right by 2, with the Key hash.
                num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<string>>(comp, this.valueOption) + ((num << 6) + (num >> 2)));
                string text = this.keyText;
                int num5;
                if (text != null)
                {
                    num5 = text.GetHashCode();
                }
                else
                {
                    // A null key contributes 0, in line with equality, where two null keys are
                    // equal.
                    num5 = 0;
                }
                num = RecordHash.GoldenRatio + (num5 + ((num << 6) + (num >> 2)));
                return num;
            }
            return 0;
        }
        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }
        /// <summary>
        /// Returns false for null or for an object of another type; the given comparer is used only
        /// for Value.
        /// </summary>
        public bool Equals(object obj, System.Collections.IEqualityComparer comp)
        {
            if (this != null)
            {
                CustomData customData = obj as CustomData;
                if (customData != null)
                {
                    if (string.Equals(this.keyText, customData.keyText))
                    {
                        return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<string>>(comp, this.valueOption, customData.valueOption);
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
        /// Typed equality for IEquatable-based collections. Value is checked with F#'s
        /// equivalence-relation equality.
        /// </summary>
        public bool Equals(CustomData obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    if (string.Equals(this.keyText, obj.keyText))
                    {
                        return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<string>>(this.valueOption, obj.valueOption);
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
            CustomData customData = obj as CustomData;
            if (customData != null)
            {
                return this.Equals(customData);
            }
            return false;
        }
    }
}
