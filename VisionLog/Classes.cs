/*
 * Holds three serializable record classes: Entry, one dated journal entry; Log, a person's name
 * with entries keyed by time; and TransformedMeasurement, a measurement paired with the entry it
 * came from. Each constructor stores its arguments as they are, and read-only properties expose
 * them. Equality, hashing and ordering go field by field through FSharp.Core generic helpers, so
 * nested F# lists, options and maps are compared by content, not by reference.
 * TransformedMeasurement calls Entry's structural comparison, hashing and equality directly, so
 * changing Entry's field order also changes how pairs sort and hash.
 */
namespace VisionLog {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Microsoft.FSharp.Core;
    using Microsoft.FSharp.Collections;
    using VisionLog.Comparison;

    /// <summary>
    /// One journal entry. All five fields feed equality, hashing and ordering, so a new field must
    /// be added to each of those methods or equal entries could hash differently.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Entry : IEquatable<Entry>, IStructuralEquatable, IComparable<Entry>, IComparable, IStructuralComparable {
        internal DateTimeOffset timestamp;
        internal FSharpOption<String> location;
        /// <summary>
        /// Each tuple holds an eye side, its measurement and that measurement's extra data. List
        /// order counts for equality and comparison.
        /// </summary>
        internal FSharpList<Tuple<EyeSide, Measurement, FSharpList<CustomData>>> measurements;
        internal FSharpList<CustomEntryData> customEntries;
        internal FSharpList<String> comments;

        /// <summary>
        /// Named after its type, it returns the timestamp field, which is also the first key of
        /// ordering.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public DateTimeOffset DateTimeOffset => this.timestamp;
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<String> Location => this.location;
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpList<Tuple<EyeSide, Measurement, FSharpList<CustomData>>> Measurements => this.measurements;
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpList<CustomEntryData> CustomData => this.customEntries;
        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public FSharpList<String> Comments => this.comments;

        public Entry(DateTimeOffset dateTimeOffset, FSharpOption<String> location, FSharpList<Tuple<EyeSide, Measurement, FSharpList<CustomData>>> measurements, FSharpList<CustomEntryData> customData, FSharpList<String> comments) {
            this.timestamp = dateTimeOffset;
            this.location = location;
            this.measurements = measurements;
            this.customEntries = customData;
            this.comments = comments;
        }

        /// <summary>
        /// Formats with F# structured "%+A" printing and builds a new format object on every call.
        /// </summary>
        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Entry, string>>(new PrintfFormat<FSharpFunc<Entry, string>, Unit, string, string, Entry>("%+A")).Invoke(this);

        /// <summary>
        /// Orders by timestamp first. A negative result returns at once, while zero or positive
        /// results go to EntryComparer.CompareEntries with both entries and that result. A null
        /// argument sorts below any entry.
        /// </summary>
        public int CompareTo(Entry obj) {
            if (this == null) {
                return object.ReferenceEquals(obj, null) ? 0 : -1;
            }
            if (object.ReferenceEquals(obj, null)) {
                return 1;
            }
            IComparer comp = LanguagePrimitives.GenericComparer;
            // DateTimeOffset compares instants, so 10:00+02:00 and 08:00+00:00 give 0 here and
            // fall through to EntryComparer.
            int num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DateTimeOffset>(comp, this.timestamp, obj.timestamp);
            if (num < 0) {
                return num;
            }
            return EntryComparer.CompareEntries(this, obj, num, null);
        }

        /// <summary>
        /// A direct cast, so a non-Entry argument throws InvalidCastException, while null reaches
        /// the typed overload and yields 1.
        /// </summary>
        public int CompareTo(object obj) {
            return this.CompareTo((Entry)obj);
        }

        /// <summary>
        /// Same steps as the typed overload, but the caller's comparer is used for the timestamp
        /// test and passed on to EntryComparer.CompareEntriesWithComparer.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) {
            Entry other = (Entry)obj;
            if (this == null) {
                return object.ReferenceEquals(other, null) ? 0 : -1;
            }
            if (object.ReferenceEquals(other, null)) {
                return 1;
            }
            int num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DateTimeOffset>(comp, this.timestamp, other.timestamp);
            if (num < 0) {
                return num;
            }
            return EntryComparer.CompareEntriesWithComparer(comp, this, other, num, null);
        }

        /// <summary>
        /// Folds each field's hash into num as num = -1640531527 + (fieldHash + (num &lt;&lt; 6) +
        /// (num &gt;&gt; 2)). It starts from comments and ends with the timestamp, so after the
        /// first step num is just -1640531527 plus the comments hash. The shifts make the result
        /// depend on order, so reordering these lines changes every hash value.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) {
            if (this == null) {
                return 0;
            }
            int num = 0;
            num = RecordHash.GoldenRatio + (this.comments.GetHashCode(comp) + ((num << 6) + (num >> 2)));
            num = RecordHash.GoldenRatio + (this.customEntries.GetHashCode(comp) + ((num << 6) + (num >> 2)));
            num = RecordHash.GoldenRatio + (this.measurements.GetHashCode(comp) + ((num << 6) + (num >> 2)));
            num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<String>>(comp, this.location) + ((num << 6) + (num >> 2)));
            num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<DateTimeOffset>(comp, this.timestamp) + ((num << 6) + (num >> 2)));
            return num;
        }

        /// <summary>
        /// Uses the F# generic equality comparer so that equal entries under the structural Equals
        /// give the same hash.
        /// </summary>
        public sealed override int GetHashCode() => this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// Checks fields in declaration order and stops at the first mismatch. Lists are compared
        /// element by element with the supplied comparer, and an argument of another type gives
        /// false.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) {
            if (this == null) {
                return object.ReferenceEquals(obj, null);
            }
            Entry other = obj as Entry;
            if (other == null) {
                return false;
            }
            return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<DateTimeOffset>(comp, this.timestamp, other.timestamp)
                && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<String>>(comp, this.location, other.location)
                && this.measurements.Equals(other.measurements, comp)
                && this.customEntries.Equals(other.customEntries, comp)
                && this.comments.Equals(other.comments, comp);
        }

        /// <summary>
        /// Uses the ER form of F# generic equality, which treats NaN as equal to itself so that the
        /// relation stays reflexive.
        /// </summary>
        public bool Equals(Entry obj) {
            return this == null ?
                object.ReferenceEquals(obj, null) : !object.ReferenceEquals(obj, null) &&
                LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<DateTimeOffset>(this.timestamp, obj.timestamp) &&
                LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<String>>(this.location, obj.location) &&
                LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<Tuple<EyeSide, Measurement, FSharpList<CustomData>>>>(this.measurements, obj.measurements) &&
                LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<CustomEntryData>>(this.customEntries, obj.customEntries) &&
                LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<String>>(this.comments, obj.comments);
        }

        /// <summary>
        /// The as cast turns a non-Entry argument into null, which then gives false.
        /// </summary>
        public sealed override bool Equals(object obj) => this.Equals(obj as Entry);
    }

    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Log : IEquatable<Log>, IStructuralEquatable, IComparable<Log>, IComparable, IStructuralComparable {
        internal String person;
        /// <summary>
        /// Map keys are unique and compared as instants, so two timestamps naming the same moment
        /// in different offsets share one slot and the later insert replaces the earlier.
        /// </summary>
        internal FSharpMap<DateTimeOffset, Entry> entries;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public String Person => this.person;
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpMap<DateTimeOffset, Entry> Entries => this.entries;

        public Log(String person, FSharpMap<DateTimeOffset, Entry> entries) {
            this.person = person;
            this.entries = entries;
        }

        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<Log, string>>(new PrintfFormat<FSharpFunc<Log, string>, Unit, string, string, Log>("%+A")).Invoke(this);

        /// <summary>
        /// Orders by person with ordinal, case-sensitive comparison, then by the entries map. For
        /// example, "Zoe" sorts before "adam" because 'Z' is code 90 and 'a' is 97. A null name
        /// sorts before any name, and the maps are compared only when names tie.
        /// </summary>
        public int CompareTo(Log obj) {
            if (this == null) {
                return object.ReferenceEquals(obj, null) ? 0 : -1;
            }
            if (object.ReferenceEquals(obj, null)) {
                return 1;
            }
            int num = string.CompareOrdinal(this.person, obj.person);
            if (num < 0) {
                return num;
            } else if (num > 0) {
                return num;
            }
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpMap<DateTimeOffset, Entry>>(LanguagePrimitives.GenericComparer, this.entries, obj.entries);
        }

        public int CompareTo(object obj) {
            return this.CompareTo((Log)obj);
        }

        /// <summary>
        /// Same as the typed overload, but the caller's comparer is used for the map. Person names
        /// are always compared ordinally.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) {
            Log other = (Log)obj;
            if (this == null) {
                return object.ReferenceEquals(other, null) ? 0 : -1;
            }
            if (object.ReferenceEquals(other, null)) {
                return 1;
            }
            int num = string.CompareOrdinal(this.person, other.person);
            if (num < 0) {
                return num;
            } else if (num > 0) {
                return num;
            }
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpMap<DateTimeOffset, Entry>>(comp, this.entries, other.entries);
        }

        /// <summary>
        /// Hashes the map first and the person last, with the same mixing step as Entry. The name
        /// uses string.GetHashCode rather than the supplied comparer, and a null name adds 0.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) {
            if (this == null) {
                return 0;
            }
            int num = 0;
            num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpMap<DateTimeOffset, Entry>>(comp, this.entries) + ((num << 6) + (num >> 2)));
            int personHash = this.person != null ? this.person.GetHashCode() : 0;
            num = RecordHash.GoldenRatio + (personHash + ((num << 6) + (num >> 2)));
            return num;
        }

        public sealed override int GetHashCode() => this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        public bool Equals(object obj, IEqualityComparer comp) {
            if (this == null) {
                return object.ReferenceEquals(obj, null);
            }
            Log other = obj as Log;
            if (other == null) {
                return false;
            }
            // string.Equals is ordinal and case-sensitive, and it treats two null names as equal.
            // The maps are compared only after the names match.
            return string.Equals(this.person, other.person) &&
                LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpMap<DateTimeOffset, Entry>>(comp, this.entries, other.entries);
        }

        /// <summary>
        /// ER equality for the map, as in Entry. A null argument or a differing name returns false
        /// before the map is touched.
        /// </summary>
        public bool Equals(Log obj) {
            return this == null ?
                object.ReferenceEquals(obj, null) : !object.ReferenceEquals(obj, null) && string.Equals(this.person, obj.person) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpMap<DateTimeOffset, Entry>>(this.entries, obj.entries);
        }

        public sealed override bool Equals(object obj) => this.Equals(obj as Log);
    }

    /// <summary>
    /// Both the measurement and its source entry take part in ordering, hashing and equality, so
    /// equal measurements taken from different entries are unequal pairs.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class TransformedMeasurement : IEquatable<TransformedMeasurement>, IStructuralEquatable, IComparable<TransformedMeasurement>, IComparable, IStructuralComparable {
        internal Measurement measurement;
        internal Entry originalEntry;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public Measurement Measurement => this.measurement;
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public Entry OriginalEntry => this.originalEntry;

        public TransformedMeasurement(Measurement measurement, Entry originalEntry) {
            this.measurement = measurement;
            this.originalEntry = originalEntry;
        }

        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<TransformedMeasurement, string>>(new PrintfFormat<FSharpFunc<TransformedMeasurement, string>, Unit, string, string, TransformedMeasurement>("%+A")).Invoke(this);

        /// <summary>
        /// Orders by measurement, then by the source entry through Entry's structural CompareTo,
        /// which starts with the timestamp.
        /// </summary>
        public int CompareTo(TransformedMeasurement obj) {
            if (this == null) {
                return object.ReferenceEquals(obj, null) ? 0 : -1;
            }
            if (object.ReferenceEquals(obj, null)) {
                return 1;
            }
            IComparer comp = LanguagePrimitives.GenericComparer;
            int num = this.measurement.CompareTo(obj.measurement, comp);
            if (num < 0) {
                return num;
            } else if (num > 0) {
                return num;
            }
            comp = LanguagePrimitives.GenericComparer;
            return this.originalEntry.CompareTo(obj.originalEntry, comp);
        }

        public int CompareTo(object obj) {
            return this.CompareTo((TransformedMeasurement)obj);
        }

        /// <summary>
        /// Same order as the typed overload, with the caller's comparer passed to both the
        /// measurement and the entry comparison.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) {
            TransformedMeasurement other = (TransformedMeasurement)obj;
            if (this == null) {
                return object.ReferenceEquals(other, null) ? 0 : -1;
            }
            if (object.ReferenceEquals(other, null)) {
                return 1;
            }
            int num = this.measurement.CompareTo(other.measurement, comp);
            if (num < 0) {
                return num;
            } else if (num > 0) {
                return num;
            }
            return this.originalEntry.CompareTo(other.originalEntry, comp);
        }

        /// <summary>
        /// Hashes the entry first and the measurement second with the same mixing step, so hashing
        /// walks the whole entry, including all its lists.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) {
            if (this == null) {
                return 0;
            }
            int num = 0;
            num = RecordHash.GoldenRatio + (this.originalEntry.GetHashCode(comp) + ((num << 6) + (num >> 2)));
            num = RecordHash.GoldenRatio + (this.measurement.GetHashCode(comp) + ((num << 6) + (num >> 2)));
            return num;
        }

        public sealed override int GetHashCode() => this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        public bool Equals(object obj, IEqualityComparer comp) {
            if (this == null) {
                return object.ReferenceEquals(obj, null);
            }
            TransformedMeasurement other = obj as TransformedMeasurement;
            if (other == null) {
                return false;
            }
            // Stops at the first mismatch; the source entry is compared only when the measurements
            // are equal.
            return this.measurement.Equals(other.measurement, comp) &&
                this.originalEntry.Equals(other.originalEntry, comp);
        }
/// <summary>
/// Returns the source entry's timestamp, read again from OriginalEntry on each call rather than
/// stored in this pair.
/// </summary>
public System.DateTimeOffset DateTimeOffset => OriginalEntry.DateTimeOffset; 
        /// <summary>
        /// Uses Measurement's typed Equals and then Entry's ER-based typed Equals.
        /// </summary>
        public bool Equals(TransformedMeasurement obj) {
            return this == null ?
                object.ReferenceEquals(obj, null) : !object.ReferenceEquals(obj, null) && this.measurement.Equals(obj.measurement) && this.originalEntry.Equals(obj.originalEntry);
        }

        /// <summary>
        /// A non-TransformedMeasurement argument becomes null through the as cast and gives false.
        /// </summary>
        public sealed override bool Equals(object obj) => this.Equals(obj as TransformedMeasurement);
    }

}
