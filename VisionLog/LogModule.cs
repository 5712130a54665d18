/*
 * Parses and range-checks raw form input for a vision log, and adds entries to a log keyed by
 * timestamp. Each reader returns an F# option, with null standing for None, so malformed text and
 * out-of-range text both come back as None. Numbers are parsed with NumberStyles.Any under the
 * invariant culture after any comma is refused. Small FSharpFunc subclasses supply the validation
 * and construction steps that Option.Map and Option.Bind apply.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;

namespace VisionLog {

  [CompilationMapping(SourceConstructFlags.Module)]
  public static partial class LogModule {

    /// <summary>The decimal acuity range that the Decimal, LogMAR and Snellen readers accept.</summary>
    public const decimal minValidAcuityDecimal = 0.01m;
    public const decimal maxValidAcuityDecimal = 2.0m;

    /// <summary>The range of sphere and cylinder values, in diopters, that the form accepts.</summary>
    public const decimal minValidDiopters = -30m;
    public const decimal maxValidDiopters = 30m;

    /// <summary>A focus reach, in metres, must be longer than this.</summary>
    public const decimal minValidFocusReach = 0.03m;

    /// <summary>
    /// With no entry at the new entry's timestamp, the entry is simply added. Otherwise it is
    /// merged through EntryModule.tryMerge and the result replaces that map slot. A location
    /// mismatch makes the whole call return None, and no new log is produced.
    /// </summary>
    public static FSharpOption<Log> tryAddOrMergeEntry(Entry newEntry, Log log) {
      FSharpOption<Entry> existing = MapModule.TryFind<DateTimeOffset, Entry>(newEntry.timestamp, log.entries);

      return existing == null
        ? FSharpOption<Log>.Some(new Log(log.person, log.entries.Add(newEntry.timestamp, newEntry)))
        : OptionModule.Map<Entry, Log>(new EntryAppender(log), EntryModule.tryMerge(existing.Value, newEntry));
    }

    /// <summary>
    /// Reads ';'-separated readings and scales each by 0.001, so "23500;23610" becomes [23.5,
    /// 23.61]. It returns None if nothing parsed or any part failed, and an empty string or a
    /// trailing ';' each produce a failing empty part.
    /// </summary>
    public static FSharpOption<FSharpList<decimal>>
      tryParseAxialLengthSamples(string raw) {
      // This is refused up front because NumberStyles.Any with the invariant culture accepts ','
      // as a group separator, which would read "23,5" as 235 instead of failing.
      if (raw.Contains(",")) {
        return null;
      }

      // Starts true and is cleared by the sequence on any unparsable part. It only means something
      // after ToList below has run the sequence to its end.
      FSharpRef<bool> valid = new FSharpRef<bool>(true);

      FSharpList<decimal>
        seqList = SeqModule.ToList<decimal>(
          new DecimalSequence(raw, valid, null, 0, default(decimal))
        );

      return !((seqList.Length > 0) && valid.contents) ? null :
        FSharpOption<FSharpList<decimal>>.Some(seqList);
    }

    /// <summary>
    /// Accepts a bare denominator such as "12", or a fraction whose numerator equals
    /// expectedNominator, such as "6/12". "20/40" with an expected 6 gives None, as does text with
    /// two slashes. Any parsed denominator must then pass SnellenDenominatorValidator.
    /// </summary>
    public static FSharpOption<decimal> tryReadSnellenDenominator(
      decimal expectedNominator, string rawResult
    ) {
      if (rawResult.Contains(",")) {
        return null;
      }

      SnellenDenominatorValidator validator =
        new SnellenDenominatorValidator(expectedNominator);
      FSharpOption<decimal> denominator = null;
      decimal d;

      if (rawResult.Contains("/")) {
        string[] strArray = rawResult.Split('/');

        if (strArray.Length == 2) {
          FSharpOption<decimal> nominator =
            decimal.TryParse(
              strArray[0], NumberStyles.Any,
              CultureInfo.InvariantCulture, out d
            ) ? FSharpOption<decimal>.Some(d) : null;

          // The two values are compared as options, so a numerator that fails to parse (None)
          // never matches. The denominator is parsed only when the numerator matches.
          if (LanguagePrimitives.HashCompare
                .GenericEqualityIntrinsic<FSharpOption<decimal>>(
                  nominator, FSharpOption<decimal>.Some(expectedNominator)
                ) &&
              decimal.TryParse(
                strArray[1], NumberStyles.Any,
                CultureInfo.InvariantCulture, out d
              )) {
            denominator = FSharpOption<decimal>.Some(d);
          }
        }
      } else if (decimal.TryParse(
                   rawResult, NumberStyles.Any,
                   CultureInfo.InvariantCulture, out d
                 )) {
        denominator = FSharpOption<decimal>.Some(d);
      }

      return OptionModule.Bind<decimal, decimal>(validator, denominator);
    }

    /// <summary>
    /// An absent raw value counts as success and carries NoResult for the requested type. Only text
    /// that is present but unreadable or out of range yields None.
    /// </summary>
    public static FSharpOption<AcuityResult> tryReadAcuityResult(
      AcuityResultType resultType, FSharpOption<string> rawResultOption
    ) {
      if (rawResultOption == null) {
        return FSharpOption<AcuityResult>.Some(
          AcuityResult.NewNoResult(resultType)
        );
      }

      string s;
      decimal d;

      switch (resultType.Tag) {
        case AcuityResultType.Tags.Decimal:
          s = rawResultOption.Value;
          if (s.Contains(",")) {
            return null;
          }
          // Bind is used rather than Map because the factory itself can still reject the parsed
          // value as out of range.
          return OptionModule.Bind<decimal, AcuityResult>(
            new DecimalAcuityFactory(),
            decimal.TryParse(
              s, NumberStyles.Any,
              CultureInfo.InvariantCulture, out d
            ) ? FSharpOption<decimal>.Some(d) : null
          );
        case AcuityResultType.Tags.LogMAR:
          s = rawResultOption.Value;
          if (s.Contains(",")) {
            return null;
          }
          return OptionModule.Bind<decimal, AcuityResult>(
            new LogMarAcuityFactory(),
            decimal.TryParse(
              s, NumberStyles.Any,
              CultureInfo.InvariantCulture, out d
            ) ? FSharpOption<decimal>.Some(d) : null
          );
        case AcuityResultType.Tags.MetricSnellen6:
          s = rawResultOption.Value;
          return OptionModule.Map<decimal, AcuityResult>(
            new MetricSnellen6Factory(),
            tryReadSnellenDenominator(6m, s)
          );
        case AcuityResultType.Tags.ImperialSnellen20:
          s = rawResultOption.Value;
          return OptionModule.Map<decimal, AcuityResult>(
            new ImperialSnellen20Factory(),
            tryReadSnellenDenominator(20m, s)
          );
        // Any other result type has no reader here and gives None.
        default:
          return null;
      }
    }

    /// <summary>
    /// Serves as the Option.Map step of tryAddOrMergeEntry. It stores the merged entry under its
    /// timestamp, and Map.Add replaces the entry already held there.
    /// </summary>
    internal sealed class EntryAppender : FSharpFunc<Entry, Log> {
      public Log log;

      internal EntryAppender(Log log) {
        this.log = log;
      }

      public override Log Invoke(Entry merged) {
        return new Log(log.person, log.entries.Add(merged.timestamp, merged));
      }
    }

    /// <summary>
    /// Lazily yields the scaled values of raw split on ';'. State 0 means not started, 1
    /// enumerating parts, 2 just yielded a value, and 3 finished. GenerateNext returns 1 with
    /// LastGenerated set, or 0 once the parts run out.
    /// </summary>
    internal sealed class DecimalSequence : GeneratedSequenceBase<decimal> {
      public string raw;
      public FSharpRef<bool> valid;
      public IEnumerator<string> partEnumerator;
      public int State;
      public decimal current;

      public DecimalSequence(
        string raw, FSharpRef<bool> valid,
        IEnumerator<string> partEnumerator, int state, decimal current
      ) {
        this.raw = raw;
        this.valid = valid;
        this.partEnumerator = partEnumerator;
        this.State = state;
        this.current = current;
      }

      public override int GenerateNext(ref IEnumerable<decimal> next) {
        if (State != 3) {
          if (State != 1) {
            if (State != 2) {
              partEnumerator =
                ((IEnumerable<string>)raw.Split(';')).GetEnumerator();
              State = 1;
            }

            while (partEnumerator.MoveNext()) {
              decimal d;
              if (decimal.TryParse(
                    partEnumerator.Current, NumberStyles.Any,
                    CultureInfo.InvariantCulture, out d
                  )) {
                State = 2;
                // Each part is scaled as thousandths, so for example 23500 becomes 23.5.
                current = d * 0.001m;
                return 1;
              }
              // An unparsable part is skipped rather than ending the sequence. Later parts still
              // yield, while the shared flag marks the whole input invalid.
              valid.contents = false;
            }
          }

          State = 3;
          LanguagePrimitives.IntrinsicFunctions.Dispose(partEnumerator);
          partEnumerator = null;
        }

        current = default(decimal);
        return 0;
      }

      /// <summary>
      /// State is set to 3 before Dispose, so the loop ends after one pass even if Dispose throws.
      /// That exception is kept and rethrown afterwards.
      /// </summary>
      public override void Close() {
        Exception error = null;

        while (State != 3) {
          try {
            if (State != 0) {
              State = 3;
              LanguagePrimitives.IntrinsicFunctions.Dispose(partEnumerator);
            }
            State = 3;
            current = default(decimal);
          } catch (Exception e) {
            error = e;
          }
        }

        if (error != null) {
          throw error;
        }
      }

      public override bool CheckClose {
        get { return State != 0 && State != 3; }
      }

      public override decimal LastGenerated {
        get { return current; }
      }

      /// <summary>
      /// A fresh enumeration restarts from the raw string but shares the same valid flag. It can
      /// clear the flag again but never set it back to true.
      /// </summary>
      public override IEnumerator<decimal> GetFreshEnumerator() {
        return new DecimalSequence(raw, valid, null, 0, default(decimal));
      }
    }

    /// <summary>
    /// Rejects denominators below 0.01, which also prevents division by zero. It also rejects any
    /// denominator whose implied acuity, expectedNominator/den, falls outside the shared decimal
    /// range. For example, 6/12 gives 0.5 and passes, while 6/2 gives 3 and fails.
    /// </summary>
    internal sealed class SnellenDenominatorValidator
      : FSharpFunc<decimal, FSharpOption<decimal>> {
      public decimal expectedNominator;

      internal SnellenDenominatorValidator(decimal expectedNominator) {
        this.expectedNominator = expectedNominator;
      }

      public override FSharpOption<decimal> Invoke(decimal den) {
        if (den < 0.01m) {
          return null;
        }

        decimal acuity = expectedNominator / den;
        if (acuity < minValidAcuityDecimal || acuity > maxValidAcuityDecimal) {
          return null;
        }

        return FSharpOption<decimal>.Some(den);
      }
    }

    internal sealed class DecimalAcuityFactory
      : FSharpFunc<decimal, FSharpOption<AcuityResult>> {
      internal DecimalAcuityFactory() {
      }

      public override FSharpOption<AcuityResult> Invoke(decimal d) {
        if (d < minValidAcuityDecimal || d > maxValidAcuityDecimal) {
          return null;
        }

        return FSharpOption<AcuityResult>.Some(AcuityResult.NewDecimal(d));
      }
    }

    /// <summary>
    /// The bounds come from the decimal range as -log10(acuity): 2.0 gives about -0.301 as the
    /// lower bound and 0.01 gives 2 as the upper bound. Both are computed in double and converted
    /// back to decimal.
    /// </summary>
    internal sealed class LogMarAcuityFactory
      : FSharpFunc<decimal, FSharpOption<AcuityResult>> {
      internal LogMarAcuityFactory() {
      }

      public override FSharpOption<AcuityResult> Invoke(decimal d) {
        if (d < Convert.ToDecimal(-Math.Log10(Convert.ToDouble(maxValidAcuityDecimal))) ||
            d > Convert.ToDecimal(-Math.Log10(Convert.ToDouble(minValidAcuityDecimal)))) {
          return null;
        }

        return FSharpOption<AcuityResult>.Some(AcuityResult.NewLogMAR(d));
      }
    }

    internal sealed class MetricSnellen6Factory : FSharpFunc<decimal, AcuityResult> {
      internal MetricSnellen6Factory() {
      }

      public override AcuityResult Invoke(decimal denominator) {
        return AcuityResult.NewMetricSnellen6(denominator);
      }
    }

    internal sealed class ImperialSnellen20Factory : FSharpFunc<decimal, AcuityResult> {
      internal ImperialSnellen20Factory() {
      }

      public override AcuityResult Invoke(decimal denominator) {
        return AcuityResult.NewImperialSnellen20(denominator);
      }
    }
  }
}
