using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace VisionLog {

  [CompilationMapping(SourceConstructFlags.Module)]
  public static class EntryModule {
    public static FSharpOption<Entry> tryMerge(Entry e1, Entry e2) {
      if (!LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<DateTimeOffset>(e1.cj, e2.cj) ||
          !LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<FSharpOption<string>>(e1.ck, e2.ck)) {
        return null;
      }

      return FSharpOption<Entry>.Some(new Entry(
        e1.cj,
        e1.ck,
        Operators.op_Append<Tuple<EyeSide, Measurement, FSharpList<CustomData>>>(e1.cl, e2.cl),
        Operators.op_Append<CustomEntryData>(e1.cm, e2.cm),
        Operators.op_Append<string>(e1.cn, e2.cn)
      ));
    }
  }
}
