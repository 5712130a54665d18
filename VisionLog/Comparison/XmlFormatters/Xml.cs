/*
 * Holds shared, debugger-hidden function objects that turn an F# list or an array of CustomData
 * into an XmlElement array, with one instance reused by every caller, plus a mutable internal
 * counter that starts at zero.
 */
using System.Diagnostics;
using FSharp.Data.Runtime.BaseTypes;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace VisionLog.Comparison.XmlFormatters {

  static class Xml {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly
      FSharpFunc<FSharpList<VisionLog.CustomData>, XmlElement[]> ListToXmlConverter =
      new global::VisionLog.Xml.CustomDataListExporter();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly FSharpFunc<VisionLog.CustomData[], XmlElement[]>
      ArrayToXmlConverter = new global::VisionLog.Xml.CustomDataArrayExporter();

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static int ParseCount = 0;
  }
}
