/*
 * Turns one eye's logged measurements into time-stamped numeric series, and summarises those
 * series as value ranges or smoothed curves. makeEyeReport walks the chosen side's measurement
 * list once. It converts each acuity test, autorefraction, focus-reach test and axial-length set
 * into a DataPoint with a fixed error total, files it into one of four arrays, and records the
 * first and last entry times. rangeOfRefractionsSince and rangeOfAxialLengthsSince filter a
 * report's arrays against a cutoff through chooseDataPointsAfter and return the time window and
 * value bounds as a DataRange. makeEma turns any point sequence into an exponentially weighted
 * moving average. EyeReport, DataRange and DataPoint are records with read-only properties and F#
 * structural equality, hashing and field-by-field ordering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace VisionLog
{
    public static partial class Series
    {
        /// <summary>
        /// Builds an F# function that keeps only the Value of each point whose Time is at or after
        /// oldestDate, in input order. A point exactly at the cutoff is kept. The chooser returns
        /// null, which F# reads as None, so earlier points are dropped. An empty array gives an
        /// empty result.
        /// </summary>
        internal static FSharpFunc<DataPoint[], decimal[]> chooseDataPointsAfter(DateTimeOffset oldestDate) =>
            FSharpFunc<DataPoint[], decimal[]>.FromConverter(data => ArrayModule.Choose(
                FSharpFunc<DataPoint, FSharpOption<decimal>>.FromConverter(dp => dp.Time >= oldestDate ? FSharpOption<decimal>.Some(dp.Value) : null),
                data));

        /// <summary>
        /// Computes one time window and one pair of value bounds shared by the acuity,
        /// autorefraction and focus-reach series, filtering all three by the same cutoff.
        /// </summary>
        public static DataRange rangeOfRefractionsSince(DateTimeOffset oldestDate, EyeReport report)
        {
            // Conses from the end to build the F# list [acuity; autorefraction; focus reach];
            // Concat then joins the three arrays in that order into one array.
            var refractionPoints = FSharpList<DataPoint[]>.Cons(
                report.AcuityTests,
                FSharpList<DataPoint[]>.Cons(
                    report.Autorefractions,
                    FSharpList<DataPoint[]>.Cons(report.FocusReaches, FSharpList<DataPoint[]>.Empty)));
            var combinedPoints = ArrayModule.Concat<DataPoint>(refractionPoints);
            decimal[] usedPoints = chooseDataPointsAfter(oldestDate).Invoke(combinedPoints);
            // The window starts at the later of the cutoff and the report's first time. The end is
            // always LastTime, so a cutoff later than LastTime gives a start after the end.
            DateTimeOffset start = oldestDate < report.FirstTime ? report.FirstTime : oldestDate;
            DateTimeOffset end = report.LastTime;
            // With no points left after the cutoff, both bounds fall back to 0. Example: surviving
            // values -1.5, -2.25 and -0.75 give min -2.25 and max -0.75.
            decimal minValue = usedPoints.Length == 0 ? 0M : usedPoints.Min();
            decimal maxValue = usedPoints.Length == 0 ? 0M : usedPoints.Max();
            return new DataRange(start, end, minValue, maxValue);
        }

        /// <summary>
        /// Uses the same window rule as rangeOfRefractionsSince, but over the axial-length array
        /// alone.
        /// </summary>
        public static DataRange rangeOfAxialLengthsSince(DateTimeOffset oldestDate, EyeReport report)
        {
            var combinedPoints = report.AxialLengths;
            decimal[] usedPoints = chooseDataPointsAfter(oldestDate).Invoke(combinedPoints);
            DateTimeOffset start = oldestDate < report.FirstTime ? report.FirstTime : oldestDate;
            DateTimeOffset end = report.LastTime;
            // When no point survives the cutoff, both bounds default to 24 rather than 0.
            decimal minValue = usedPoints.Length == 0 ? 24M : usedPoints.Min();
            decimal maxValue = usedPoints.Length == 0 ? 24M : usedPoints.Max();
            return new DataRange(start, end, minValue, maxValue);
        }

        /// <summary>
        /// Returns a fully built F# list of smoothed points. An empty source returns an empty list
        /// before any seed is read. The seed is the first point's own value, so the first update
        /// leaves it unchanged: (1 - w) * v + w * v = v. sourceData is read three times: for the
        /// empty check, for the head and by emaSequence. It must therefore give the same items on
        /// every read.
        /// </summary>
        public static FSharpList<DataPoint> makeEma(int skip, decimal sampleWeight, IEnumerable<DataPoint> sourceData)
        {
            if (SeqModule.IsEmpty(sourceData)) return FSharpList<DataPoint>.Empty;
            decimal first = SeqModule.Head(sourceData).Value;
            return SeqModule.ToList(emaSequence(skip, sampleWeight, sourceData, first));
        }

        /// <summary>
        /// A lazy iterator holding the running average in cur. Each point updates it as (1 -
        /// sampleWeight) * cur + sampleWeight * value. The first skip updated values are withheld
        /// but still carried forward. Each output keeps its input time and gets an error total of
        /// 0. Example: weight 0.5, seed 2 and values 2, 4, 8 give 2, 3, 5.5; with skip 1 only 3 and
        /// 5.5 are yielded.
        /// </summary>
        private static IEnumerable<DataPoint> emaSequence(int skip, decimal sampleWeight, IEnumerable<DataPoint> sourceData, decimal cur)
        {
            // A local countdown, so the skip parameter keeps its value. A skip of 0 or below
            // yields every point.
            int firstSkip = skip;
            foreach (var dataPt in sourceData)
            {
                // The update runs before the skip check, so withheld points still shape every
                // later output. A weight of 1 follows the input exactly, and a weight of 0 holds
                // the seed throughout.
                cur = (1M - sampleWeight) * cur + sampleWeight * dataPt.Value;
                if (firstSkip <= 0)
                {
                    yield return new DataPoint(dataPt.Time, cur, 0M);
                }
                else
                {
                    firstSkip = firstSkip - 1;
                }
            }
        }

        /// <summary>
        /// Copies the list to an array and sorts it ascending. An odd count takes the middle
        /// element; an even count averages the two middle ones. Examples: 3, 1, 2 gives 2; 4, 1, 3,
        /// 2 gives (2 + 3) / 2 = 2.5. An empty list gives size 0, takes the even branch and reads
        /// index -1, which throws IndexOutOfRangeException.
        /// </summary>
        internal static decimal median(FSharpList<decimal> values)
        {
            decimal[] sortedValues = ListModule.ToArray(values);
            // Sorts the fresh array copy, so the caller's list is left untouched.
            ArrayModule.SortInPlace(sortedValues);
            int size = sortedValues.Length;
            return (size % 2 == 0) ? ((sortedValues[size / 2 - 1] + sortedValues[size / 2]) / 2M) : sortedValues[size / 2] ;
        }

        /// <summary>
        /// The error total given to each point of a series: diopters for the refraction series and
        /// mm for axial lengths.
        /// </summary>
        public const decimal acuityTestError = 0.25M;
        /// <summary>
        /// makeEyeReport attaches these constants as the ErrorTotal of every point in the matching
        /// series.
        /// </summary>
        public const decimal autorefractorError = 0.25M;
        public const decimal focusReachError = 0.25M;
        public const decimal axialLengthError = 0.02M;

        /// <summary>
        /// EyeReport's ordering after the acuity points: the other fields in their declared order,
        /// the first nonzero result winning. compareEyeReports uses the generic comparer,
        /// compareEyeReportsWithComparer the given one.
        /// </summary>
        internal static int compareEyeReports(EyeReport @this, EyeReport obj, Unit unitVar)
        {
            // unitVar is passed through unread. The only thing this overload adds is the choice of
            // F#'s generic comparer.
            return compareEyeReportsWithComparer(LanguagePrimitives.GenericComparer, @this, obj, unitVar);
        }

        /// <summary>
        /// Each array is compared with F# structural comparison, which orders arrays by length
        /// before comparing elements, and compares DataPoint elements through their own CompareTo.
        /// Acuity points are not compared here; the CompareTo methods compare them before calling
        /// in.
        /// </summary>
        internal static int compareEyeReportsWithComparer(IComparer comp, EyeReport @this, EyeReport that, Unit unitVar)
        {
            int num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DataPoint[]>(comp, @this.autorefractionPoints, that.autorefractionPoints);
            if (num != 0) return num;
            num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DataPoint[]>(comp, @this.focusReachPoints, that.focusReachPoints);
            if (num != 0) return num;
            num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DataPoint[]>(comp, @this.axialLengthPoints, that.axialLengthPoints);
            if (num != 0) return num;
            num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DateTimeOffset>(comp, @this.firstTimestamp, that.firstTimestamp);
            if (num != 0) return num;
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DateTimeOffset>(comp, @this.lastTimestamp, that.lastTimestamp);
        }

        /// <summary>
        /// Chooses the right or left measurement list from eyeSide. Walks it once in list order,
        /// turning each handled measurement into a DataPoint in one of four lists. Measurement tags
        /// the switch does not name are skipped without a point.
        /// </summary>
        public static EyeReport makeEyeReport(EyeSide eyeSide, TransformedLog tfLog)
        {
            FSharpList<TransformedMeasurement> ms =
                eyeSide.IsRight ? tfLog.rightTransformed.Measurements : tfLog.leftTransformed.Measurements;

            List<DataPoint> acuityTests = new List<DataPoint> { };
            List<DataPoint> autorefractions = new List<DataPoint> { };
            List<DataPoint> focusReaches = new List<DataPoint> { };
            List<DataPoint> axialLengths = new List<DataPoint> { };
            // xs is the current cell and xs2 is its tail. An F# list's TailOrNull is null only on
            // the empty list, so the loop visits each element once and stops after the last.
            var xs = ms;
            var xs2 = xs.TailOrNull;
            while (xs2 != null) {
                var x = xs.HeadOrDefault;
                // Holds 1/6 as a decimal, rounded by decimal division. Every series except
                // autorefractions without To6m subtracts it.
                decimal sixMetreVergence = 1M / 6M;
                Measurement m = x.Measurement;
                switch ((m.Tag)) {
                    case Measurement.Tags.AcuityTest:
                    {
                        AcuityTest test = ((Measurement.AcuityTest)m).item;
                        DateTimeOffset time = x.DateTimeOffset;
                        // Example: a spherical equivalent of -1.50 gives -1.50 - 0.1667 ≈ -1.6667.
                        // The point is built for every acuity test, but only tests with
                        // IsExpertTest set are added.
                        DataPoint pt = new DataPoint(time, (test.Refraction.SphericalEquivalent - sixMetreVergence) * 1M, acuityTestError);
                        if (test.IsExpertTest) acuityTests.Add(pt);
                        break;
                    }
                    case Measurement.Tags.Autorefraction:
                    {
                        Autorefraction ar = ((Measurement.Autorefraction)m).item;
                        // The 1/6 is subtracted only when To6m is set. Otherwise the spherical
                        // equivalent is used as given.
                        decimal score = ar.To6m ? ar.Refraction.SphericalEquivalent - sixMetreVergence : ar.Refraction.SphericalEquivalent;
                        autorefractions.Add(new DataPoint(x.DateTimeOffset, score * 1M, autorefractorError));
                        break;
                    }
                    case Measurement.Tags.FocusReach:
                    {
                        FocusReachTest test = ((Measurement.FocusReach)m).item;
                        // Sphere plus half the cylinder, then minus the reciprocal of Reach.
                        // Example: sphere -2.00, cylinder -0.50 and reach 0.5 give -2.25 - 2 =
                        // -4.25. A Reach of 0 throws DivideByZeroException.
                        decimal score = test.LensSph + (0.5M * test.LensCyl);
                        decimal comparableScore = score - 1.0M / test.Reach;
                        focusReaches.Add(new DataPoint(x.DateTimeOffset, comparableScore * 1M, focusReachError));
                        break;
                    }
                    case Measurement.Tags.AxialLength:
                    {
                        AxialLengthSet al = ((Measurement.AxialLength)m).item;
                        // Dividing by 0.001 multiplies the median sample by 1000; for example,
                        // 0.0123 becomes 12.3. An empty Samples list makes median throw.
                        decimal score = median(al.Samples) / 0.001M;
                        axialLengths.Add(new DataPoint(x.DateTimeOffset, score, axialLengthError));
                        break;
                    }
                }
                // Steps both cursors one cell further. Leaving this out would keep the loop on the
                // same measurement forever.
                xs = xs2;
                xs2 = xs.TailOrNull;
            }
            // Each list is copied to its own array. Within a series, points keep the order of the
            // measurement list.
            DataPoint[] acuityT = acuityTests.ToArray();
            DataPoint[] autorefsT = autorefractions.ToArray();
            DataPoint[] focusReachesT = focusReaches.ToArray();
            DataPoint[] axialLengthsT = axialLengths.ToArray();
            // Start and end come from the first and last list entries, not the earliest and latest
            // times, so they are time bounds only when the list is in time order. An empty list
            // gives DateTimeOffset.Now for both, read in two separate calls.
            DateTimeOffset start = ms.TailOrNull == null ? DateTimeOffset.Now : ms.Head.DateTimeOffset;
            DateTimeOffset end = ms.TailOrNull == null ? DateTimeOffset.Now : ListModule.Last(ms).DateTimeOffset;
            return new EyeReport(acuityT, autorefsT, focusReachesT, axialLengthsT, start, end);
        }

        /// <summary>
        /// Record of one eye's four series plus the first and last measurement times. The
        /// constructor stores the given array references, and the properties return those same
        /// arrays. Changing an element through either one therefore changes what the report
        /// compares, hashes and prints.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class EyeReport : IEquatable<EyeReport>, IStructuralEquatable, IComparable<EyeReport>, IComparable, IStructuralComparable
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal DataPoint[] acuityPoints;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal DataPoint[] autorefractionPoints;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal DataPoint[] focusReachPoints;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal DataPoint[] axialLengthPoints;

            /// <summary>
            /// makeEyeReport fills this from the head of the measurement list. rangeOf… methods use
            /// it as the earliest allowed window start.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal DateTimeOffset firstTimestamp;

            /// <summary>
            /// Both range methods use this unchanged as the window end.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal DateTimeOffset lastTimestamp;

            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public DataPoint[] AcuityTests
            {
                get
                {
                    return acuityPoints;
                }
            }

            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public DataPoint[] Autorefractions
            {
                get
                {
                    return autorefractionPoints;
                }
            }

            [CompilationMapping(SourceConstructFlags.Field, 2)]
            public DataPoint[] FocusReaches {
                get
                {
                    return focusReachPoints;
                }
            }

            [CompilationMapping(SourceConstructFlags.Field, 3)]
            public DataPoint[] AxialLengths {
                get
                {
                    return axialLengthPoints;
                }
            }

            [CompilationMapping(SourceConstructFlags.Field, 4)]
            public DateTimeOffset FirstTime {
                get
                {
                    return firstTimestamp;
                }
            }

            [CompilationMapping(SourceConstructFlags.Field, 5)]
            public DateTimeOffset LastTime {
                get
                {
                    return lastTimestamp;
                }
            }

            /// <summary>
            /// Stores every argument as given, without validation or copying.
            /// </summary>
            public EyeReport(DataPoint[] acuityTests, DataPoint[] autorefractions, DataPoint[] focusReaches, DataPoint[] axialLengths, DateTimeOffset firstTime, DateTimeOffset lastTime)
            {
                acuityPoints = acuityTests;
                autorefractionPoints = autorefractions;
                focusReachPoints = focusReaches;
                axialLengthPoints = axialLengths;
                firstTimestamp = firstTime;
                lastTimestamp = lastTime;
            }

            public override string ToString()
            {
                // Formats the record with F#'s %+A, which prints every field by name.
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<EyeReport, string>>(new PrintfFormat<FSharpFunc<EyeReport, string>, Unit, string, string, EyeReport>("%+A")).Invoke(this);
            }

            /// <summary>
            /// Compares acuityPoints first and passes ties to compareEyeReports. The full order is
            /// acuity, autorefraction, focus reach, axial length, first time, then last time. A
            /// null argument returns 1, so null sorts before any report.
            /// </summary>
            public int CompareTo(EyeReport obj)
            {
                if (this != null)
                {
                    if (obj != null)
                    {
                        int num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DataPoint[]>(LanguagePrimitives.GenericComparer, acuityPoints, obj.acuityPoints);
                        return num != 0 ? num : compareEyeReports(this, obj, null);
                    }
                    return 1;
                }
                else if (obj != null)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }

            public int CompareTo(object obj)
            {
                // A null argument casts to null and returns 1. An argument of any other type
                // throws InvalidCastException.
                return CompareTo((EyeReport)obj);
            }

            /// <summary>
            /// Uses the same field order as CompareTo(EyeReport), but every field goes through the
            /// supplied comparer instead of F#'s generic one.
            /// </summary>
            public int CompareTo(object obj, IComparer comp)
            {
                EyeReport that = (EyeReport)obj;
                if (this != null)
                {
                    if (that != null)
                    {
                        int num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DataPoint[]>(comp, acuityPoints, that.acuityPoints);
                        return num != 0 ? num : compareEyeReportsWithComparer(comp, this, that, null);
                    }
                    return 1;
                }
                else if (that != null)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }

            /// <summary>
            /// Folds the six fields from the last declared to the first, starting from 0. Each step
            /// adds GoldenRatio, the field's hash, and the running value shifted left 6 plus
            /// shifted right 2. It covers the same six fields that Equals checks, so equal reports
            /// hash alike.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp)
            {
                if (this != null)
                {
                    int num = 0;
                    num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<DateTimeOffset>(comp, lastTimestamp) + ((num << 6) + (num >> 2)));
                    num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<DateTimeOffset>(comp, firstTimestamp) + ((num << 6) + (num >> 2)));
                    num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<DataPoint[]>(comp, axialLengthPoints) + ((num << 6) + (num >> 2)));
                    num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<DataPoint[]>(comp, focusReachPoints) + ((num << 6) + (num >> 2)));
                    num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<DataPoint[]>(comp, autorefractionPoints) + ((num << 6) + (num >> 2)));
                    num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<DataPoint[]>(comp, acuityPoints) + ((num << 6) + (num >> 2)));
                    return num;
                }
                return 0;
            }

            public sealed override int GetHashCode()
            {
                // Uses F#'s generic equality comparer, which hashes array contents rather than
                // array references.
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            /// <summary>
            /// Returns true only when all six fields match under comp. Fields are checked in
            /// declaration order, and the first mismatch returns false. A null or non-EyeReport
            /// argument gives false.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp)
            {
                if (this != null)
                {
                    EyeReport that = obj as EyeReport;
                    if (that != null)
                    {
                        if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<DataPoint[]>(comp, acuityPoints, that.acuityPoints))
                        {
                            if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<DataPoint[]>(comp, autorefractionPoints, that.autorefractionPoints))
                            {
                                if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<DataPoint[]>(comp, focusReachPoints, that.focusReachPoints))
                                {
                                    if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<DataPoint[]>(comp, axialLengthPoints, that.axialLengthPoints))
                                    {
                                        if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<DateTimeOffset>(comp, firstTimestamp, that.firstTimestamp))
                                        {
                                            return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<DateTimeOffset>(comp, lastTimestamp, that.lastTimestamp);
                                        }
                                        return false;
                                    }
                                    return false;
                                }
                                return false;
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                else
                {
                    return obj == null;
                }
            }

            /// <summary>
            /// Makes the same six checks using F#'s equivalence-relation equality, which compares
            /// arrays element by element rather than by reference.
            /// </summary>
            public bool Equals(EyeReport obj)
            {
                if (this != null)
                {
                    if (obj != null)
                    {
                        if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<DataPoint[]>(acuityPoints, obj.acuityPoints))
                        {
                            if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<DataPoint[]>(autorefractionPoints, obj.autorefractionPoints))
                            {
                                if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<DataPoint[]>(focusReachPoints, obj.focusReachPoints))
                                {
                                    if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<DataPoint[]>(axialLengthPoints, obj.axialLengthPoints))
                                    {
                                        if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<DateTimeOffset>(firstTimestamp, obj.firstTimestamp))
                                        {
                                            return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<DateTimeOffset>(lastTimestamp, obj.lastTimestamp);
                                        }
                                        return false;
                                    }
                                    return false;
                                }
                                return false;
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                else
                {
                    return obj == null;
                }
            }

            /// <summary>
            /// A null argument or one of another type gives false before any field is read.
            /// </summary>
            public sealed override bool Equals(object obj)
            {
                EyeReport that = obj as EyeReport;
                return that == null ? false : Equals(that);
            }
        }

        /// <summary>
        /// A time window plus lower and upper value bounds, as returned by rangeOfRefractionsSince
        /// and rangeOfAxialLengthsSince. Ordering, equality and hashing all use the four fields in
        /// declared order.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class DataRange : IEquatable<DataRange>, IStructuralEquatable, IComparable<DataRange>, IComparable, IStructuralComparable
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal DateTimeOffset rangeStart;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal DateTimeOffset rangeEnd;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal decimal rangeMin;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal decimal rangeMax;

            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public DateTimeOffset PeriodStart
            {
                get
                {
                    return rangeStart;
                }
            }

            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public DateTimeOffset PeriodEnd
            {
                get
                {
                    return rangeEnd;
                }
            }

            [CompilationMapping(SourceConstructFlags.Field, 2)]
            public decimal MinValue
            {
                get
                {
                    return rangeMin;
                }
            }

            [CompilationMapping(SourceConstructFlags.Field, 3)]
            public decimal MaxValue
            {
                get
                {
                    return rangeMax;
                }
            }

            public DataRange(DateTimeOffset periodStart, DateTimeOffset periodEnd, decimal minValue, decimal maxValue)
            {
                rangeStart = periodStart;
                rangeEnd = periodEnd;
                rangeMin = minValue;
                rangeMax = maxValue;
            }

            public override string ToString()
            {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<DataRange, string>>(new PrintfFormat<FSharpFunc<DataRange, string>, Unit, string, string, DataRange>("%+A")).Invoke(this);
            }

            /// <summary>
            /// Orders by start, end, min, then max. DateTimeOffset values compare by UTC instant.
            /// decimal.Compare is numeric, so 1.0 and 1.00 tie. A null argument returns 1.
            /// </summary>
            public int CompareTo(DataRange obj)
            {
                if (this != null)
                {
                    if (obj != null)
                    {
                        int num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DateTimeOffset>(LanguagePrimitives.GenericComparer, rangeStart, obj.rangeStart);
                        if (num != 0)
                        {
                            return num;
                        }
                        int num2 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DateTimeOffset>(LanguagePrimitives.GenericComparer, rangeEnd, obj.rangeEnd);
                        if (num2 != 0)
                        {
                            return num2;
                        }
                        int num3 = decimal.Compare(rangeMin, obj.rangeMin);
                        return num3 != 0 ? num3 : decimal.Compare(rangeMax, obj.rangeMax);
                    }
                    return 1;
                }
                else if (obj != null)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }

            public int CompareTo(object obj)
            {
                // A null argument gives 1. An argument of any other type throws
                // InvalidCastException.
                return CompareTo((DataRange)obj);
            }

            /// <summary>
            /// Only the two times go through comp. The decimal bounds always use decimal.Compare.
            /// </summary>
            public int CompareTo(object obj, IComparer comp)
            {
                DataRange that = (DataRange)obj;
                if (this != null)
                {
                    if (that != null)
                    {
                        int num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DateTimeOffset>(comp, rangeStart, that.rangeStart);
                        if (num != 0)
                        {
                            return num;
                        }
                        int num2 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DateTimeOffset>(comp, rangeEnd, that.rangeEnd);
                        if (num2 != 0)
                        {
                            return num2;
                        }
                        int num3 = decimal.Compare(rangeMin, that.rangeMin);
                        return num3 != 0 ? num3 : decimal.Compare(rangeMax, that.rangeMax);
                    }
                    return 1;
                }
                else if (that != null)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }

            /// <summary>
            /// Combines the fields from rangeMax back to rangeStart, using the same golden-ratio
            /// fold as EyeReport. Numerically equal decimals hash alike, which matches the ==
            /// checks in Equals.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp)
            {
                if (this != null)
                {
                    int num = 0;
                    num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<decimal>(comp, rangeMax) + ((num << 6) + (num >> 2)));
                    num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<decimal>(comp, rangeMin) + ((num << 6) + (num >> 2)));
                    num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<DateTimeOffset>(comp, rangeEnd) + ((num << 6) + (num >> 2)));
                    num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<DateTimeOffset>(comp, rangeStart) + ((num << 6) + (num >> 2)));
                    return num;
                }
                return 0;
            }

            public sealed override int GetHashCode()
            {
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            /// <summary>
            /// The two times are compared through comp. The bounds use decimal ==, which ignores
            /// comp and trailing zeros.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp)
            {
                if (this != null)
                {
                    DataRange that = obj as DataRange;
                    if (that != null)
                    {
                        if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<DateTimeOffset>(comp, rangeStart, that.rangeStart))
                        {
                            if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<DateTimeOffset>(comp, rangeEnd, that.rangeEnd))
                            {
                                if (rangeMin == that.rangeMin)
                                {
                                    return rangeMax == that.rangeMax;
                                }
                                return false;
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                else
                {
                    return obj == null;
                }
            }

            /// <summary>
            /// Checks the same four fields in the same order, with the times compared as an
            /// equivalence relation.
            /// </summary>
            public bool Equals(DataRange obj)
            {
                if (this != null)
                {
                    if (obj != null)
                    {
                        if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<DateTimeOffset>(rangeStart, obj.rangeStart))
                        {
                            if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<DateTimeOffset>(rangeEnd, obj.rangeEnd))
                            {
                                if (rangeMin == obj.rangeMin)
                                {
                                    return rangeMax == obj.rangeMax;
                                }
                                return false;
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                else
                {
                    return obj == null;
                }
            }

            /// <summary>
            /// A null argument or one of another type returns false.
            /// </summary>
            public sealed override bool Equals(object obj)
            {
                DataRange that = obj as DataRange;
                return that == null ? false : Equals(that);
            }
        }

        /// <summary>
        /// A single timestamped value with its error total. Ordering compares time first, so
        /// sorting points puts them in chronological order, with value and then error total
        /// breaking ties. makeEma emits points with an error total of 0.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class DataPoint : IEquatable<DataPoint>, IStructuralEquatable, IComparable<DataPoint>, IComparable, IStructuralComparable
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal DateTimeOffset pointTime;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal decimal pointValue;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal decimal pointError;

            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public DateTimeOffset Time
            {
                get
                {
                    return pointTime;
                }
            }

            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public decimal Value
            {
                get
                {
                    return pointValue;
                }
            }

            [CompilationMapping(SourceConstructFlags.Field, 2)]
            public decimal ErrorTotal
            {
                get
                {
                    return pointError;
                }
            }

            /// <summary>
            /// Stores the three values as given. Nothing checks the value or the error total.
            /// </summary>
            public DataPoint(DateTimeOffset time, decimal value, decimal errorTotal)
            {
                pointTime = time;
                pointValue = value;
                pointError = errorTotal;
            }

            public override string ToString()
            {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<DataPoint, string>>(new PrintfFormat<FSharpFunc<DataPoint, string>, Unit, string, string, DataPoint>("%+A")).Invoke(this);
            }

            /// <summary>
            /// Compares time by UTC instant, then value, then error total, each numerically. A null
            /// argument returns 1.
            /// </summary>
            public int CompareTo(DataPoint obj)
            {
                if (this != null)
                {
                    if (obj != null)
                    {
                        int num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DateTimeOffset>(LanguagePrimitives.GenericComparer, pointTime, obj.pointTime);
                        if (num != 0)
                        {
                            return num;
                        }
                        int num2 = decimal.Compare(pointValue, obj.pointValue);
                        return num2 != 0 ? num2 : decimal.Compare(pointError, obj.pointError);
                    }
                    return 1;
                }
                else if (obj != null)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }

            public int CompareTo(object obj)
            {
                // A null argument gives 1. Any other non-DataPoint type throws
                // InvalidCastException.
                return CompareTo((DataPoint)obj);
            }

            public int CompareTo(object obj, IComparer comp)
            {
                // Only the timestamp goes through comp. Value and error total always use
                // decimal.Compare.
                DataPoint that = (DataPoint)obj;
                if (this != null)
                {
                    if (that != null)
                    {
                        int num = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<DateTimeOffset>(comp, pointTime, that.pointTime);
                        if (num != 0)
                        {
                            return num;
                        }
                        int num2 = decimal.Compare(pointValue, that.pointValue);
                        return num2 != 0 ? num2 : decimal.Compare(pointError, that.pointError);
                    }
                    return 1;
                }
                else if (that != null)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }

            /// <summary>
            /// Folds error, value, then time into the hash, in reverse field order. It covers the
            /// same three fields that Equals checks.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp)
            {
                if (this != null)
                {
                    int num = 0;
                    num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<decimal>(comp, pointError) + ((num << 6) + (num >> 2)));
                    num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<decimal>(comp, pointValue) + ((num << 6) + (num >> 2)));
                    num = RecordHash.GoldenRatio + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<DateTimeOffset>(comp, pointTime) + ((num << 6) + (num >> 2)));
                    return num;
                }
                return 0;
            }

            public sealed override int GetHashCode()
            {
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            /// <summary>
            /// The timestamp is compared through comp, and both decimals through ==. Two points at
            /// the same instant with different offsets are therefore equal.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp)
            {
                if (this != null)
                {
                    DataPoint that = obj as DataPoint;
                    if (that != null)
                    {
                        if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<DateTimeOffset>(comp, pointTime, that.pointTime))
                        {
                            if (pointValue == that.pointValue)
                            {
                                return pointError == that.pointError;
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                else
                {
                    return obj == null;
                }
            }

            /// <summary>
            /// Makes the same three checks, with the timestamp compared as an equivalence relation.
            /// </summary>
            public bool Equals(DataPoint obj)
            {
                if (this != null)
                {
                    if (obj != null)
                    {
                        if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<DateTimeOffset>(pointTime, obj.pointTime))
                        {
                            if (pointValue == obj.pointValue)
                            {
                                return pointError == obj.pointError;
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                else
                {
                    return obj == null;
                }
            }

            /// <summary>
            /// A null argument or one of another type returns false.
            /// </summary>
            public sealed override bool Equals(object obj)
            {
                DataPoint that = obj as DataPoint;
                return that == null ? false : Equals(that);
            }
        }
    }
}
