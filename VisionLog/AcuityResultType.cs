/*
 * Names the notation of an acuity result as a union of five cases without fields: Undefined (tag
 * 0, no notation chosen), Decimal, LogMAR, MetricSnellen6 and ImperialSnellen20 (tags 1 to 4), in
 * the shape F# gives such a union: one class holding the tag, a shared instance for each case and
 * a nested Tags class of constants. Equality, hashing and ordering go by the tag alone.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Core;

namespace VisionLog
{
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class AcuityResultType : IEquatable<AcuityResultType>, IStructuralEquatable, IComparable<AcuityResultType>, IComparable, IStructuralComparable
    {
        public static class Tags
        {
            public const int Undefined = 0;
            public const int Decimal = 1;
            public const int LogMAR = 2;
            public const int MetricSnellen6 = 3;
            public const int ImperialSnellen20 = 4;
        }

        internal readonly int _tag;

        internal static readonly AcuityResultType _unique_Undefined = new AcuityResultType(Tags.Undefined);

        internal static readonly AcuityResultType _unique_Decimal = new AcuityResultType(Tags.Decimal);

        internal static readonly AcuityResultType _unique_LogMAR = new AcuityResultType(Tags.LogMAR);

        internal static readonly AcuityResultType _unique_MetricSnellen6 = new AcuityResultType(Tags.MetricSnellen6);

        internal static readonly AcuityResultType _unique_ImperialSnellen20 = new AcuityResultType(Tags.ImperialSnellen20);

        internal AcuityResultType(int _tag)
        {
            this._tag = _tag;
        }

        public static AcuityResultType Undefined => _unique_Undefined;

        public static AcuityResultType Decimal => _unique_Decimal;

        public static AcuityResultType LogMAR => _unique_LogMAR;

        public static AcuityResultType MetricSnellen6 => _unique_MetricSnellen6;

        public static AcuityResultType ImperialSnellen20 => _unique_ImperialSnellen20;

        public bool IsUndefined => _tag == Tags.Undefined;

        public bool IsDecimal => _tag == Tags.Decimal;

        public bool IsLogMAR => _tag == Tags.LogMAR;

        public bool IsMetricSnellen6 => _tag == Tags.MetricSnellen6;

        public bool IsImperialSnellen20 => _tag == Tags.ImperialSnellen20;

        public int Tag => _tag;

        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<AcuityResultType, string>>(new PrintfFormat<FSharpFunc<AcuityResultType, string>, Unit, string, string, AcuityResultType>("%+A")).Invoke(this);
        }

        public int CompareTo(AcuityResultType obj) => obj == null ? 1 : _tag - obj._tag;

        public int CompareTo(object obj) => CompareTo((AcuityResultType)obj);

        public int CompareTo(object obj, IComparer comp) => CompareTo((AcuityResultType)obj);

        public int GetHashCode(IEqualityComparer comp) => _tag;

        public sealed override int GetHashCode() => _tag;

        public bool Equals(object obj, IEqualityComparer comp) => Equals(obj as AcuityResultType);

        public bool Equals(AcuityResultType obj) => obj != null && _tag == obj._tag;

        public sealed override bool Equals(object obj) => Equals(obj as AcuityResultType);
    }
}
