/*
 * Splits a log into per-eye views. For each eye it walks the entries in ascending timestamp order
 * and lists every measurement taken on that eye, paired with its entry. It also records the latest
 * axial length set, focus reach test and autorefraction. A hand-written sequence writes those
 * latest values into three shared references as it runs, so they are read only after the sequence
 * is fully consumed.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;

namespace VisionLog {

  [CompilationMapping(SourceConstructFlags.Module)]
  public static class TransformedLogModule {
    public static TransformedLog transform(Log log) {
      return new TransformedLog(log, transformEyeSide(EyeSide.Left, log), transformEyeSide(EyeSide.Right, log));
    }

    internal static TransformedSingleEyeSet transformEyeSide(
      EyeSide eyeSide, Log log
    ) {
      // These start as None, and an eye with no measurement of a kind keeps None for that kind in
      // the result.
      FSharpRef<FSharpOption<AxialLengthSet>> lastAL =
            new FSharpRef<FSharpOption<AxialLengthSet>>(null);

      FSharpRef<FSharpOption<FocusReachTest>> lastFR =
            new FSharpRef<FSharpOption<FocusReachTest>>(null);

      FSharpRef<FSharpOption<Autorefraction>> lastAR =
            new FSharpRef<FSharpOption<Autorefraction>>(null);

      // C# evaluates arguments left to right, so ToList drains the sequence before the three
      // contents are read. Reading them first would pass the initial None values.
      return new TransformedSingleEyeSet(SeqModule.ToList<TransformedMeasurement>(
        new TransformedMeasurementSequence(eyeSide, log, lastAL, lastFR, lastAR, null, null, null, 0, null)), lastAL.contents, lastFR.contents, lastAR.contents
      );
    }

    /// <summary>
    /// Drops the timestamp key from each map pair, leaving the entries in the map's key order.
    /// </summary>
    internal sealed class EntryExtractor
      : FSharpFunc<Tuple<DateTimeOffset, Entry>, Entry> {
      internal EntryExtractor() {
      }

      public override Entry Invoke(Tuple<DateTimeOffset, Entry> tupledArg) {
        return tupledArg.Item2;
      }
    }

    /// <summary>
    /// State 0 means not started, 1 moving between entries, 2 a measurement enumerator just opened,
    /// 3 just yielded a measurement, and 4 finished. Resuming in state 3 continues with the same
    /// entry's measurements instead of moving on to the next entry.
    /// </summary>
    internal sealed class TransformedMeasurementSequence
      : GeneratedSequenceBase<TransformedMeasurement> {
      public EyeSide eyeSide;
      public Log log;
      public FSharpRef<FSharpOption<AxialLengthSet>> lastAL;
      public FSharpRef<FSharpOption<FocusReachTest>> lastFR;
      public FSharpRef<FSharpOption<Autorefraction>> lastAR;
      public Entry CurrentEntry;
      public IEnumerator<Entry> entryEnumerator;
      public IEnumerator<Tuple<EyeSide, Measurement, FSharpList<CustomData>>> measurementEnumerator;
      public int State;
      public TransformedMeasurement current;

      public TransformedMeasurementSequence(
        EyeSide eyeSide, Log log,
        FSharpRef<FSharpOption<AxialLengthSet>> lastAL,
        FSharpRef<FSharpOption<FocusReachTest>> lastFR,
        FSharpRef<FSharpOption<Autorefraction>> lastAR,
        Entry currentEntry,
        IEnumerator<Entry> entryEnumerator,
        IEnumerator<Tuple<EyeSide, Measurement, FSharpList<CustomData>>> measurementEnumerator,
        int state, TransformedMeasurement current
      ) {
        this.eyeSide = eyeSide;
        this.log = log;
        this.lastAL = lastAL;
        this.lastFR = lastFR;
        this.lastAR = lastAR;
        this.CurrentEntry = currentEntry;
        this.entryEnumerator = entryEnumerator;
        this.measurementEnumerator = measurementEnumerator;
        this.State = state;
        this.current = current;
      }

      public override int GenerateNext(ref IEnumerable<TransformedMeasurement> next) {
        if (State != 4) {
          if (State != 1) {
            bool continueMeasurements = State == 3;
            bool closeMeasurements = State == 2;

            if (!continueMeasurements && !closeMeasurements) {
              entryEnumerator = SeqModule.Map<Tuple<DateTimeOffset, Entry>, Entry>(
                new EntryExtractor(),
                MapModule.ToSeq<DateTimeOffset, Entry>(log.entries)
              ).GetEnumerator();
              State = 1;
            }

            // The two flags make the first pass resume the current entry instead of advancing.
            // Once they are cleared, each pass fetches the next entry.
            while (continueMeasurements || closeMeasurements || entryEnumerator.MoveNext()) {
              if (!continueMeasurements && !closeMeasurements) {
                CurrentEntry = entryEnumerator.Current;
                measurementEnumerator =
                  ((IEnumerable<Tuple<EyeSide, Measurement, FSharpList<CustomData>>>)CurrentEntry.measurements)
                    .GetEnumerator();
                State = 2;
              }

              if (!closeMeasurements) {
                while (measurementEnumerator.MoveNext()) {
                  Tuple<EyeSide, Measurement, FSharpList<CustomData>> item =
                    measurementEnumerator.Current;
                  Measurement measurement = item.Item2;

                  // Measurements for the other eye are skipped and never yielded.
                  if (item.Item1.Equals(eyeSide, LanguagePrimitives.GenericEqualityComparer)) {
                    // Only the three tracked kinds update a reference, each overwriting any
                    // earlier value so the last one in timestamp order wins. Any other kind is
                    // still yielded.
                    switch (measurement.Tag) {
                      case Measurement.Tags.Autorefraction:
                        lastAR.contents = FSharpOption<Autorefraction>.Some(
                          ((Measurement.Autorefraction)measurement).Item);
                        break;
                      case Measurement.Tags.FocusReach:
                        lastFR.contents = FSharpOption<FocusReachTest>.Some(
                          ((Measurement.FocusReach)measurement).Item);
                        break;
                      case Measurement.Tags.AxialLength:
                        lastAL.contents = FSharpOption<AxialLengthSet>.Some(
                          ((Measurement.AxialLength)measurement).Item);
                        break;
                    }

                    // Returning here leaves measurementEnumerator open and CurrentEntry set, which
                    // state 3 relies on to continue at the next measurement.
                    State = 3;
                    current = new TransformedMeasurement(measurement, CurrentEntry);
                    return 1;
                  }
                }
              }

              // This entry's measurements are exhausted, so their enumerator is disposed and the
              // state falls back to 1 to advance to the next entry.
              continueMeasurements = false;
              closeMeasurements = false;
              State = 1;
              LanguagePrimitives.IntrinsicFunctions.Dispose(measurementEnumerator);
              measurementEnumerator = null;
              CurrentEntry = null;
            }
          }

          State = 4;
          LanguagePrimitives.IntrinsicFunctions.Dispose(entryEnumerator);
          entryEnumerator = null;
        }

        current = null;
        return 0;
      }

      /// <summary>
      /// Disposes the measurement enumerator if one may be open, then the entry enumerator. Each
      /// state is set before its Dispose, so a throwing Dispose cannot loop forever, and the last
      /// error is rethrown afterwards.
      /// </summary>
      public override void Close() {
        Exception error = null;

        while (State != 4) {
          try {
            if (State != 0) {
              if (State != 1) {
                State = 1;
                LanguagePrimitives.IntrinsicFunctions.Dispose(measurementEnumerator);
              }
              State = 4;
              LanguagePrimitives.IntrinsicFunctions.Dispose(entryEnumerator);
            }
            State = 4;
            current = null;
          } catch (Exception e) {
            error = e;
          }
        }

        if (error != null) {
          throw error;
        }
      }

      public override bool CheckClose {
        get { return State != 0 && State != 4; }
      }

      public override TransformedMeasurement LastGenerated {
        get { return current; }
      }

      /// <summary>
      /// A fresh enumeration shares the same three references, so enumerating again writes to them
      /// again.
      /// </summary>
      public override IEnumerator<TransformedMeasurement> GetFreshEnumerator() {
        return new TransformedMeasurementSequence(eyeSide, log, lastAL, lastFR, lastAR, null, null, null, 0, null);
      }
    }
  }
}
