/*
 * Represents the result of parsing a field as one of three cases: Active with a value, Inactive,
 * or Invalid with an error message. Instances are made through NewActive, NewInvalid and the
 * shared Inactive value, and callers branch on the nested case classes or the Is properties.
 * Equality, hashing and ordering compare the Tag first and only then the case payload, so values
 * of different cases are never equal. ToOption and Activity convert a state into the forms used by
 * the form builders.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Core;

namespace VisionLog
{
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class OutputState<Out> : IEquatable<OutputState<Out>>, IStructuralEquatable, IComparable<OutputState<Out>>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Single shared instance returned by Inactive, so every state obtained through that
        /// property is the same object.
        /// </summary>
        internal static readonly OutputState<Out> inactiveInstance = new _Inactive();

        /// <summary>
        /// Internal constructor keeps derived types within this assembly.
        /// </summary>
        internal OutputState()
        {
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static OutputState<Out> NewActive(Out item) => new Active(item);

        public static OutputState<Out> Inactive { [CompilationMapping(SourceConstructFlags.UnionCase, 1)] get => inactiveInstance; }

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static OutputState<Out> NewInvalid(string errorMessage) => new Invalid(errorMessage);

        public bool IsActive => this is Active;

        public bool IsInactive => this is _Inactive;

        public bool IsInvalid => this is Invalid;

        /// <summary>
        /// Numbers the cases Active 0, Inactive 1, Invalid 2; ordering and the Inactive hash depend
        /// on these values.
        /// </summary>
        public int Tag => this is Invalid ? 2 : this is _Inactive ? 1 : 0;

        public override string ToString()
        {
            // Uses F# structured formatting with the %+A format.
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<OutputState<Out>, string>>(
                new PrintfFormat<FSharpFunc<OutputState<Out>, string>, Unit, string, string, OutputState<Out>>("%+A"))
                .Invoke(this);
        }

        public int CompareTo(OutputState<Out> obj)
        {
            return CompareTo(obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            return CompareTo((OutputState<Out>)obj);
        }

        /// <summary>
        /// Orders by Tag first, so Active sorts before Inactive, which sorts before Invalid. For
        /// example, Active against Invalid gives 0 - 2 = -2. A null other returns 1, and a
        /// non-OutputState argument fails the cast.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            var other = (OutputState<Out>)obj;
            if (other == null)
                return 1;
            if (Tag != other.Tag)
                return Tag - other.Tag;

            switch (this)
            {
                case Active active:
                    // Payloads are compared only once the tags match, so casting other to the same
                    // case cannot fail.
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(comp, active.item, ((Active)other).item);
                case Invalid invalid:
                    // Messages compare ordinally, by character codes rather than culture.
                    return string.CompareOrdinal(invalid._errorMessage, ((Invalid)other)._errorMessage);
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Active and Invalid hash from their payload plus a fixed offset, while Inactive hashes to
        /// its Tag, 1.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            switch (this)
            {
                case Active active:
                    return -1640531527 + LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(comp, active.item);
                case Invalid invalid:
                    var messageHash = invalid._errorMessage != null ? invalid._errorMessage.GetHashCode() : 0;
                    // (2 << 6) + (2 >> 2) is 128 + 0, so the Invalid hash is the offset plus the
                    // message hash plus 128; a null message counts as 0.
                    return -1640531527 + (messageHash + ((2 << 6) + (2 >> 2)));
                default:
                    return Tag;
            }
        }

        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Rejects null, other types and differing tags before comparing payloads with the supplied
        /// comparer.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            var other = obj as OutputState<Out>;
            if (other == null || Tag != other.Tag)
                return false;

            switch (this)
            {
                case Active active:
                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic(comp, active.item, ((Active)other).item);
                case Invalid invalid:
                    return string.Equals(invalid._errorMessage, ((Invalid)other)._errorMessage);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Some with the item for Active, and None for both Inactive and Invalid, so the option
        /// alone cannot tell those two apart.
        /// </summary>
        public FSharpOption<Out> ToOption =>
            this is Active active ? FSharpOption<Out>.Some(active.item) : FSharpOption<Out>.None;

        public bool IsActive_ => this is Active;

        public bool IsInvalid_ => this is Invalid;

        /// <summary>
        /// Keeps the three-way distinction as OutputActivity but drops the Active payload, so
        /// states with different value types can be merged together.
        /// </summary>
        public OutputActivity Activity
        {
            get
            {
                switch (this)
                {
                    case _Inactive _:
                        return OutputActivity.Inactive;
                    case Invalid invalid:
                        return OutputActivity.NewInvalid(invalid._errorMessage);
                    default:
                        return OutputActivity.Active;
                }
            }
        }

        public bool Equals(OutputState<Out> obj)
        {
            // Uses the same tag check as the comparer overload. Active payloads use F# ER equality
            // and Invalid messages plain string equality.
            if (obj == null || Tag != obj.Tag)
                return false;

            switch (this)
            {
                case Active active:
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic(active.item, ((Active)obj).item);
                case Invalid invalid:
                    return string.Equals(invalid._errorMessage, ((Invalid)obj)._errorMessage);
                default:
                    return true;
            }
        }

        public sealed override bool Equals(object obj)
        {
            // A null or non-OutputState argument gives false rather than throwing.
            var other = obj as OutputState<Out>;
            return other != null && Equals(other);
        }

        public class Active : OutputState<Out>
        {
            internal readonly Out item;

            internal Active(Out item)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public Out Item => item;
        }

        /// <summary>
        /// Has no payload, so all Inactive states compare equal and hash alike.
        /// </summary>
        internal class _Inactive : OutputState<Out>
        {
            internal _Inactive()
            {
            }
        }

        public class Invalid : OutputState<Out>
        {
            internal readonly string _errorMessage;

            internal Invalid(string _errorMessage)
            {
                this._errorMessage = _errorMessage;
            }

            [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
            public string errorMessage => _errorMessage;
        }
    }
}
