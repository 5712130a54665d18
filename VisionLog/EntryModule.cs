/*
 * Builds log entries and joins two entries that share a timestamp and location into one, which is
 * how a second entry with an existing timestamp can reach a log.
 */
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace VisionLog {

  [CompilationMapping(SourceConstructFlags.Module)]
  public static class EntryModule {
    public static Entry make(DateTimeOffset dateTimeOffset, FSharpOption<string> location, FSharpList<Tuple<EyeSide, Measurement, FSharpList<CustomData>>> measurements, FSharpList<CustomEntryData> customEntries, FSharpList<string> comments) {
      return new Entry(dateTimeOffset, location, measurements, customEntries, comments);
    }

    /// <summary>
    /// Returns None (null) unless both timestamps and both locations are equal, with two absent
    /// locations counting as equal. Otherwise it keeps e1's timestamp and location and puts e1's
    /// measurements, custom data and comments ahead of e2's.
    /// </summary>
    public static FSharpOption<Entry> tryMerge(Entry e1, Entry e2) {
      if (!LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<DateTimeOffset>(e1.timestamp, e2.timestamp) ||
          !LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<FSharpOption<string>>(e1.location, e2.location)) {
        return null;
      }

      return FSharpOption<Entry>.Some(new Entry(
        e1.timestamp,
        e1.location,
        Operators.op_Append<Tuple<EyeSide, Measurement, FSharpList<CustomData>>>(e1.measurements, e2.measurements),
        Operators.op_Append<CustomEntryData>(e1.customEntries, e2.customEntries),
        Operators.op_Append<string>(e1.comments, e2.comments)
      ));
    }
  }
}
