/*
 * Names the eye a measurement belongs to as a two-case union without fields, Left (tag 0) and
 * Right (tag 1), in the shape F# gives such a union: one class holding the tag, a shared instance
 * for each case and a nested Tags class of constants. Equality, hashing and ordering go by the
 * tag alone, so Left sorts before Right.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Core;

namespace VisionLog
{
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class EyeSide : IEquatable<EyeSide>, IStructuralEquatable, IComparable<EyeSide>, IComparable, IStructuralComparable
    {
        public static class Tags
        {
            public const int Left = 0;
            public const int Right = 1;
        }

        internal readonly int _tag;

        internal static readonly EyeSide _unique_Left = new EyeSide(Tags.Left);

        internal static readonly EyeSide _unique_Right = new EyeSide(Tags.Right);

        internal EyeSide(int _tag)
        {
            this._tag = _tag;
        }

        public static EyeSide Left => _unique_Left;

        public static EyeSide Right => _unique_Right;

        public bool IsLeft => _tag == Tags.Left;

        public bool IsRight => _tag == Tags.Right;

        public int Tag => _tag;

        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<EyeSide, string>>(new PrintfFormat<FSharpFunc<EyeSide, string>, Unit, string, string, EyeSide>("%+A")).Invoke(this);
        }

        public int CompareTo(EyeSide obj) => obj == null ? 1 : _tag - obj._tag;

        public int CompareTo(object obj) => CompareTo((EyeSide)obj);

        public int CompareTo(object obj, IComparer comp) => CompareTo((EyeSide)obj);

        public int GetHashCode(IEqualityComparer comp) => _tag;

        public sealed override int GetHashCode() => _tag;

        public bool Equals(object obj, IEqualityComparer comp) => Equals(obj as EyeSide);

        public bool Equals(EyeSide obj) => obj != null && _tag == obj._tag;

        public sealed override bool Equals(object obj) => Equals(obj as EyeSide);
    }
}
