/*
 * Reads and writes a vision log as XML. Import starts from a VisionLog root and turns each Entry
 * element into an Entry whose measurements are (eye, measurement, custom data) tuples built from
 * the AutoScan, AcuityTest, FocusReach and AxialLength children. It then folds the entries into a
 * map keyed by timestamp. Errors this code detects itself are raised through errorf, which formats
 * a printf message and throws XmlImportException. Export runs the other way: each entry becomes an
 * Entry element built with XmlRuntime.CreateRecord, then has its children appended, and the log is
 * written with formatVersion 0.1.2. tryAppendEntry chains the two directions by importing the
 * file, adding one entry and saving the result over the same path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using FSharp.Data.Runtime;
using FSharp.Data.Runtime.BaseTypes;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace VisionLog {

[CompilationMapping(SourceConstructFlags.Module)]
public static partial class Xml
{
  /// <summary>
  /// The continuation passed to PrintFormatToStringThen throws XmlImportException with the
  /// formatted text, so no call ever returns a value. The generic return type only lets callers use
  /// the call in any expression position, such as an assignment or a return.
  /// </summary>
  internal static a errorf<a, T>(PrintfFormat<a, Unit, string, T> s)
  {
    return PrintfModule.PrintFormatToStringThen(FSharpFunc<string, T>.FromConverter(x => throw new XmlImportException(x)), s);
  }
  /// <summary>
  /// The comparison is exact and case-sensitive: "l", " L" or an empty string all fail with
  /// XmlImportException rather than defaulting to a side.
  /// </summary>
  internal static EyeSide importEyeSide(string s)
  {
    if (string.Equals(s, "L")){return EyeSide.Left;}
    else {if (string.Equals(s, "R")){return EyeSide.Right;}
    else {return errorf(new PrintfFormat<FSharpFunc<string, EyeSide>, Unit, string, EyeSide, string>("String %s is not a valid eye side; must be L or R).")).Invoke(s);}}
  }
  /// <summary>
  /// Array.ConvertAll keeps document order, so the resulting list matches the order of the
  /// CustomData children; an empty array gives an empty list.
  /// </summary>
  internal static FSharpList<CustomData> importCustomDataList(XmlElement[] elements)
  {
    return ArrayModule.ToList(Array.ConvertAll(elements ?? throw new ArgumentNullException("array"), importCustomData));
  }
  /// <summary>
  /// key is required and fails in GetNonOptionalValue when absent, while a missing value attribute
  /// becomes None.
  /// </summary>
  internal static CustomData importCustomData(XmlElement xml)
  {
    FSharpOption<string> key = XmlRuntime.TryGetAttribute(xml, "key");
    return new CustomData(TextRuntime.GetNonOptionalValue<string>("Attribute key", TextRuntime.ConvertString(key), key),
      TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(xml, "value")));
  }
  /// <summary>
  /// Like importCustomData, but the optional eye attribute is mapped through importEyeSide, so a
  /// present but invalid eye still throws XmlImportException.
  /// </summary>
  internal static CustomEntryData importCustomEntryData(XmlElement xml)
  {
    FSharpOption<string> key = XmlRuntime.TryGetAttribute(xml, "key");
    return new CustomEntryData(TextRuntime.GetNonOptionalValue<string>("Attribute key", TextRuntime.ConvertString(key), key),
      TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(xml, "value")),
      OptionModule.Map(FSharpFunc<string, EyeSide>.FromConverter(importEyeSide), TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(xml, "eye"))));
  }
  /// <summary>
  /// Missing sphere or cylinder become 0, while the axis stays optional. This is the counterpart of
  /// exportDiopters, which drops zero values so that they round-trip as absent attributes.
  /// </summary>
  internal static Refraction refractionFromParams(FSharpOption<decimal> sph, FSharpOption<decimal> cyl, FSharpOption<decimal> axis)
  {
    return new Refraction(sph == null ? 0M : sph.Value, cyl == null ? 0M : cyl.Value, axis);
  }
  /// <summary>
  /// Zero becomes None so the attribute is left out on export; for example a sph of 0 is not
  /// written, and refractionFromParams reads it back as 0.
  /// </summary>
  internal static FSharpOption<decimal> exportDiopters(decimal diopters)
  {
    return diopters == 0M ? null : FSharpOption<decimal>.Some(diopters);
  }
  internal static Tuple<EyeSide, Measurement, FSharpList<CustomData>> importAutorefraction(XmlElement xml)
  {
    FSharpOption<string> device = TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(xml, "device"));
    FSharpOption<string> mode = TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(xml, "mode"));
    // An absent or unparsable use6mHorizon flag means false; only a value that ConvertBoolean
    // reads as true enables it.
    FSharpOption<bool> use6mHorizonOpt = TextRuntime.ConvertBoolean(XmlRuntime.TryGetAttribute(xml, "use6mHorizon"));
    bool use6mHorizon = use6mHorizonOpt == null ? false : use6mHorizonOpt.Value;
    Autorefraction autorefraction = new Autorefraction(device, mode, use6mHorizon,
      refractionFromParams(TextRuntime.ConvertDecimal("", XmlRuntime.TryGetAttribute(xml, "sph")),
      TextRuntime.ConvertDecimal("", XmlRuntime.TryGetAttribute(xml, "cyl")),
      TextRuntime.ConvertDecimal("", XmlRuntime.TryGetAttribute(xml, "A"))));
    // eye is required for every measurement element; its absence fails in GetNonOptionalValue
    // before importEyeSide is reached.
    FSharpOption<string> eye = XmlRuntime.TryGetAttribute(xml, "eye");
    return new Tuple<EyeSide, Measurement, FSharpList<CustomData>>(
      importEyeSide(TextRuntime.GetNonOptionalValue<string>("Attribute eye", TextRuntime.ConvertString(eye), eye)),
      Measurement.NewAutorefraction(autorefraction),
      importCustomDataList(XmlRuntime.ConvertArray(xml, "CustomData", new Func<XmlElement, XmlElement>(t => t))));
  }
  /// <summary>
  /// A missing acuityType yields Undefined, which tryImportAcuityResult treats as "no type given";
  /// an unrecognized text throws instead of falling back.
  /// </summary>
  internal static AcuityResultType importAcuityResultType(FSharpOption<string> rawType)
  {
    if (rawType != null) {
      string typeText = rawType.Value;
      if (string.Equals(typeText, "Decimal")){return AcuityResultType.Decimal;}
      else {if (string.Equals(typeText, "LogMAR")){return AcuityResultType.LogMAR;}
      else {if (string.Equals(typeText, "ImperialSnellen20")){return AcuityResultType.ImperialSnellen20;}
      else {if (string.Equals(typeText, "MetricSnellen6")){return AcuityResultType.MetricSnellen6;}
      else {return errorf(new PrintfFormat<FSharpFunc<string, AcuityResultType>, Unit, string, AcuityResultType, string>("Unknown acuity result type %s")).Invoke(typeText);}}}}
    }
    else {return AcuityResultType.Undefined;}
  }
  /// <summary>
  /// Combines the type and result attributes. A result without a type is rejected first, then
  /// LogModule.tryReadAcuityResult does the parsing, and a None from it becomes an
  /// XmlImportException that prints both inputs with %A.
  /// </summary>
  internal static AcuityResult tryImportAcuityResult(FSharpOption<string> rawType, FSharpOption<string> rawResult)
  {
    AcuityResultType ty = importAcuityResultType(rawType);
    // Only checked when result text exists, so an element with neither attribute reaches
    // tryReadAcuityResult with Undefined and no text.
    if (ty.IsUndefined && rawResult != null) {
      return errorf(new PrintfFormat<FSharpFunc<string, AcuityResult>, Unit, string, AcuityResult, string>("Encountered acuity result without type. Result text: %s")).Invoke(rawResult.Value);
    }
    FSharpOption<AcuityResult> result = LogModule.tryReadAcuityResult(ty, rawResult);
    if (result != null) {
      return result.Value;
    }
    return errorf(new PrintfFormat<FSharpFunc<AcuityResultType, FSharpFunc<FSharpOption<string>, AcuityResult>>, Unit, string, AcuityResult, Tuple<AcuityResultType, FSharpOption<string>>>("Failed to parse acuity data: %A %A")).Invoke(ty).Invoke(rawResult);
  }
  /// <summary>
  /// Builds an AcuityTest from the refraction attributes, the acuity result and the expertTest
  /// flag, also accepting the deprecated logMAR attribute.
  /// </summary>
  internal static Tuple<EyeSide, Measurement, FSharpList<CustomData>> importAcuityTest(XmlElement xml)
  {
    AcuityResult result = tryImportAcuityResult(TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(xml, "acuityType")), TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(xml, "acuityResult")));
    // hasResult is false only when the parsed result is exactly NoResult(Undefined), meaning
    // neither acuityType nor acuityResult produced anything.
    bool hasResult = !result.Equals(AcuityResult.NewNoResult(AcuityResultType.Undefined), LanguagePrimitives.GenericEqualityComparer);
    FSharpOption<decimal> logMAR = TextRuntime.ConvertDecimal("", XmlRuntime.TryGetAttribute(xml, "logMAR"));
    AcuityResult acuityResult;
    // The deprecated logMAR may only stand alone. For example logMAR="0.1" with no acuityType or
    // acuityResult gives LogMAR 0.1, while adding acuityType="Decimal" as well throws.
    if (logMAR != null && hasResult) {
      acuityResult = errorf(new PrintfFormat<AcuityResult, Unit, string, AcuityResult, Unit>("Acuity is set in both the deprecated logMAR attribute and its replacement."));
    }
    else if (logMAR == null) {
      acuityResult = result;
    }
    else {
      acuityResult = AcuityResult.NewLogMAR(logMAR.Value);
    }
    // expertTest is true only when the attribute is present and parses as true.
    FSharpOption<bool> expertTest = TextRuntime.ConvertBoolean(XmlRuntime.TryGetAttribute(xml, "expertTest"));
    AcuityTest acuitytest = new AcuityTest(
      refractionFromParams(TextRuntime.ConvertDecimal("", XmlRuntime.TryGetAttribute(xml, "sph")), TextRuntime.ConvertDecimal("", XmlRuntime.TryGetAttribute(xml, "cyl")), TextRuntime.ConvertDecimal("", XmlRuntime.TryGetAttribute(xml, "A"))),
      acuityResult,
      expertTest != null && expertTest.Value);
    FSharpOption<string> eyesidetextOpt = XmlRuntime.TryGetAttribute(xml, "eye");
    return new Tuple<EyeSide, Measurement, FSharpList<CustomData>>(
      importEyeSide(TextRuntime.GetNonOptionalValue<string>("Attribute eye", TextRuntime.ConvertString(eyesidetextOpt), eyesidetextOpt)),
      Measurement.NewAcuityTest(acuitytest),
      importCustomDataList(XmlRuntime.ConvertArray(xml, "CustomData", new Func<XmlElement, XmlElement>(t => t))));
  }
  /// <summary>
  /// Converts a FocusReach element. The cm attribute is required and is stored as a reach in
  /// metres, and the lens power defaults to zero when absent.
  /// </summary>
  internal static Tuple<EyeSide, Measurement, FSharpList<CustomData>> importFocusReach(XmlElement xml)
  {
    FSharpOption<string> target = TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(xml, "target"));
    FSharpOption<string> matchValue = XmlRuntime.TryGetAttribute(xml, "cm");
    decimal cm = TextRuntime.GetNonOptionalValue<decimal>("Attribute cm", TextRuntime.ConvertDecimal("", matchValue), matchValue);
    // Centimetres to metres: cm="40" gives reach 0.40; export divides by 0.01 to write 40 again.
    decimal reach = cm * 0.01M;
    FSharpOption<decimal> lensSphOption = TextRuntime.ConvertDecimal("", XmlRuntime.TryGetAttribute(xml, "lensSph"));
    decimal sph = lensSphOption == null ? 0M : lensSphOption.Value;
    FSharpOption<decimal> lensCylOption = TextRuntime.ConvertDecimal("", XmlRuntime.TryGetAttribute(xml, "lensCyl"));
    decimal cyl = lensCylOption == null ? 0M : lensCylOption.Value;
    FocusReachTest focusreachtest = new FocusReachTest(target, reach, sph, cyl);
    FSharpOption<string> eye = XmlRuntime.TryGetAttribute(xml, "eye");
    return new Tuple<EyeSide, Measurement, FSharpList<CustomData>>(
      importEyeSide(TextRuntime.GetNonOptionalValue<string>("Attribute eye", TextRuntime.ConvertString(eye), eye)),
      Measurement.NewFocusReach(focusreachtest),
      importCustomDataList(XmlRuntime.ConvertArray(xml, "CustomData", new Func<XmlElement, XmlElement>(t => t))));
  }
  /// <summary>
  /// Converts an AxialLength element. The required samples text is parsed by
  /// LogModule.tryParseAxialLengthSamples, and a failed parse throws XmlImportException quoting the
  /// original string.
  /// </summary>
  internal static Tuple<EyeSide, Measurement, FSharpList<CustomData>> importAxialLength(XmlElement xml)
  {
    FSharpOption<string> matchValue = XmlRuntime.TryGetAttribute(xml, "samples");
    FSharpOption<FSharpList<decimal>> s = LogModule.tryParseAxialLengthSamples(TextRuntime.GetNonOptionalValue<string>("Attribute samples", TextRuntime.ConvertString(matchValue), matchValue));
    FSharpList<decimal> result;
    if (s == null) {
      // The attribute is read again only to quote it in the error message; the first read already
      // proved it exists.
      FSharpOption<string> matchValue_1 = XmlRuntime.TryGetAttribute(xml, "samples");
      result = errorf(new PrintfFormat<FSharpFunc<string, FSharpList<decimal>>, Unit, string, FSharpList<decimal>, string>("Encountered invalid AxialLength samples string: \"%s\"")).Invoke(TextRuntime.GetNonOptionalValue<string>("Attribute samples", TextRuntime.ConvertString(matchValue_1), matchValue_1));
    } else {
      result = s.Value;
    }
    FSharpOption<string> eye = XmlRuntime.TryGetAttribute(xml, "eye");
    return new Tuple<EyeSide, Measurement, FSharpList<CustomData>>(
      importEyeSide(TextRuntime.GetNonOptionalValue<string>("Attribute eye", TextRuntime.ConvertString(eye), eye)),
      Measurement.NewAxialLength(new AxialLengthSet(TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(xml, "device")), result)),
      importCustomDataList(XmlRuntime.ConvertArray(xml, "CustomData", new Func<XmlElement, XmlElement>(t => t))));
  }
  /// <summary>
  /// Lazily yields the tuples grouped by element kind, in this order: all AutoScan, then
  /// AcuityTest, FocusReach and AxialLength. The original interleaving of the children in the
  /// document is not kept.
  /// </summary>
  private static IEnumerable<Tuple<EyeSide, Measurement, FSharpList<CustomData>>> importMeasurements(XmlElement xml)
  {
    foreach (Tuple<EyeSide, Measurement, FSharpList<CustomData>> m in Array.ConvertAll(XmlRuntime.ConvertArray(xml, "AutoScan", new Func<XmlElement, XmlElement>(t => t)) ?? throw new ArgumentNullException("array"), importAutorefraction)) {
      yield return m;
    }
    foreach (Tuple<EyeSide, Measurement, FSharpList<CustomData>> m in Array.ConvertAll(XmlRuntime.ConvertArray(xml, "AcuityTest", new Func<XmlElement, XmlElement>(t => t)) ?? throw new ArgumentNullException("array"), importAcuityTest)) {
      yield return m;
    }
    foreach (Tuple<EyeSide, Measurement, FSharpList<CustomData>> m in Array.ConvertAll(XmlRuntime.ConvertArray(xml, "FocusReach", new Func<XmlElement, XmlElement>(t => t)) ?? throw new ArgumentNullException("array"), importFocusReach)) {
      yield return m;
    }
    foreach (Tuple<EyeSide, Measurement, FSharpList<CustomData>> m in Array.ConvertAll(XmlRuntime.ConvertArray(xml, "AxialLength", new Func<XmlElement, XmlElement>(t => t)) ?? throw new ArgumentNullException("array"), importAxialLength)) {
      yield return m;
    }
  }
  /// <summary>
  /// Builds one Entry from its timestamp, location, measurements, CustomEntryData children and
  /// Comment texts.
  /// </summary>
  internal static Entry importEntry(XmlElement xml)
  {
    FSharpOption<DateTimeOffset> dateTimeOffset = TextRuntime.ConvertDateTimeOffset("", XmlRuntime.TryGetAttribute(xml, "dateTimeOffset"));
    FSharpOption<string> dateTimeLocal = TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(xml, "dateTimeLocal"));
    // The timestamp is chosen from two attributes. If both are set and the local text parses to
    // the same clock time as the offset value's DateTime, the offset value wins (for example a
    // local time of 10:00 with an offset value reading 10:00 at +02:00). If only the local time is
    // set, it gets the machine's current zone offset for that moment. If only the offset is set,
    // it is used as is. A mismatch or no attribute at all throws.
    DateTimeOffset timestamp;
    if (dateTimeOffset != null &&
      dateTimeLocal != null &&
      DateTime.Parse(dateTimeLocal.Value, System.Globalization.CultureInfo.InvariantCulture) == dateTimeOffset.Value.DateTime) {
      timestamp = dateTimeOffset.Value;
    }
    else if (dateTimeOffset == null && dateTimeLocal != null) {
      // InvariantCulture keeps parsing independent of the machine's regional settings.
      DateTime dt = DateTime.Parse(dateTimeLocal.Value, System.Globalization.CultureInfo.InvariantCulture);
      timestamp = new DateTimeOffset(dt, TimeZone.CurrentTimeZone.GetUtcOffset(dt));
    }
    else if (dateTimeOffset != null && dateTimeLocal == null) {
      timestamp = dateTimeOffset.Value;
    }
    else if (dateTimeOffset != null) {
      timestamp = errorf(new PrintfFormat<DateTimeOffset, Unit, string, DateTimeOffset, Unit>("Encountered entry with conflicting dateTimeLocal and dateTimeOffset."));
    }
    else {
      timestamp = errorf(new PrintfFormat<DateTimeOffset, Unit, string, DateTimeOffset, Unit>("Encountered entry with neither of the dateTime attributes set."));
    }
    FSharpOption<string> location = TextRuntime.ConvertString(XmlRuntime.TryGetAttribute(xml, "location"));
    // ToList forces the lazy sequence from importMeasurements, so any measurement error is thrown
    // here while the entry is being built.
    FSharpList<Tuple<EyeSide, Measurement, FSharpList<CustomData>>> measurements = SeqModule.ToList(importMeasurements(xml));
    XmlElement[] customEntryElements = XmlRuntime.ConvertArray(xml, "CustomEntryData", new Func<XmlElement, XmlElement>(t => t));
    CustomEntryData[] customEntryData = Array.ConvertAll(customEntryElements ?? throw new ArgumentNullException("array"), importCustomEntryData);
    // Each Comment element must have text content; an empty value fails in GetNonOptionalValue.
    return new Entry(timestamp, location, measurements, ArrayModule.ToList(customEntryData),
      ArrayModule.ToList(XmlRuntime.ConvertArray(xml, "Comment", new Func<XmlElement, string>(t => {
        FSharpOption<string> value = XmlRuntime.TryGetValue(t);
        return TextRuntime.GetNonOptionalValue<string>("Value", TextRuntime.ConvertString(value), value);
      }))));
  }
  /// <summary>
  /// Returns the element only if its name is VisionLog. An XmlException raised while inspecting it
  /// is turned into an XmlImportException carrying the original message.
  /// </summary>
  internal static XmlElement requireValidRoot(XmlElement xmlChoice)
  {
    XmlElement result;
    try {
      FSharpOption<XmlElement> x = XmlRuntime.ConvertAsName(xmlChoice, "VisionLog", new Func<XmlElement, XmlElement>(t => t));
      if (x == null) {
        result = errorf(new PrintfFormat<XmlElement, Unit, string, XmlElement, Unit>("Invalid XML root; must be VisionLog."));
      } else {
        result = x.Value;
      }
    } catch (System.Xml.XmlException data) {
      result = errorf(new PrintfFormat<FSharpFunc<string, XmlElement>, Unit, string, XmlElement, string>("Encountered XmlException when parsing file. Message: %s")).Invoke(data.Message);
    }
    return result;
  }
  /// <summary>
  /// Walks the list of entries iteratively and adds each one to the immutable map acc keyed by
  /// DateTimeOffset, returning the final map. The loop stops at the empty list, whose TailOrNull is
  /// null.
  /// </summary>
  internal static FSharpMap<DateTimeOffset, Entry> MergeEntriesByDate(XmlElement root, FSharpList<Entry> remaining, FSharpMap<DateTimeOffset, Entry> acc)
  {
    while (remaining.TailOrNull != null) {
      FSharpList<Entry> tail = remaining.TailOrNull;
      Entry head = remaining.HeadOrDefault;
      // A duplicate timestamp is only tolerated for legacy files whose formatVersion is empty or
      // 0.1.1; for those the two entries go through EntryModule.tryMerge.
      if (MapModule.ContainsKey(head.DateTimeOffset, acc)) {
        FSharpOption<string> matchValue = XmlRuntime.TryGetAttribute(root, "formatVersion");
        // formatVersion is re-read from root on every duplicate; root is passed in only for this
        // lookup.
        string s = TextRuntime.GetNonOptionalValue<string>("Attribute formatVersion", TextRuntime.ConvertString(matchValue), matchValue);
        if (string.Equals(s, "") || string.Equals(s, "0.1.1")) {
          FSharpOption<Entry> matchValue_1 = EntryModule.tryMerge(acc[head.DateTimeOffset], head);
          if (matchValue_1 == null) {
            return errorf(new PrintfFormat<FSharpFunc<string, FSharpMap<DateTimeOffset, Entry>>, Unit, string, FSharpMap<DateTimeOffset, Entry>, string>("Format version upgrade failed, as more than one entry for dateTime %s exists, with different locations.")).Invoke(head.DateTimeOffset.ToString("s"));
          }
          // Map.Add with an existing key replaces the earlier entry, so the merged entry takes its
          // place.
          acc = acc.Add(head.DateTimeOffset, matchValue_1.Value);
        } else {
          // For 0.1.2, or any other version, a repeated timestamp is an error. The "s" format
          // prints the time in sortable form without an offset.
          return errorf(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, FSharpMap<DateTimeOffset, Entry>>>, Unit, string, FSharpMap<DateTimeOffset, Entry>, Tuple<string, string>>("dateTime %s is present in more than one entry. This is forbidden since version 0.1.2 of visionlog.xsd. Specified version: %s")).Invoke(head.DateTimeOffset.ToString("s")).Invoke(s);
        }
      } else {
        acc = acc.Add(head.DateTimeOffset, head);
      }
      remaining = tail;
    }
    return acc;
  }
  /// <summary>
  /// Validates the root, then checks that the version is one of "", 0.1.1 or 0.1.2, and requires a
  /// person attribute. After that it converts every Entry and merges them by date, so the resulting
  /// map holds at most one entry per timestamp.
  /// </summary>
  internal static Log importLogFromXmlChoice(XmlElement xmlChoice)
  {
    XmlElement xml = requireValidRoot(xmlChoice);
    FSharpOption<string> matchValue = XmlRuntime.TryGetAttribute(xml, "formatVersion");
    string s = TextRuntime.GetNonOptionalValue<string>("Attribute formatVersion", TextRuntime.ConvertString(matchValue), matchValue);
    // errorf throws, so its discarded value never matters; execution continues only for supported
    // versions.
    if (!(string.Equals(s, "") || string.Equals(s, "0.1.1") || string.Equals(s, "0.1.2"))) {
      errorf(new PrintfFormat<FSharpFunc<string, Unit>, Unit, string, Unit, string>("Unsupported input version of the visionlog.xsd format: %s")).Invoke(s);
    }
    FSharpOption<string> personText = XmlRuntime.TryGetAttribute(xml, "person");
    string person = TextRuntime.GetNonOptionalValue<string>("Attribute person", TextRuntime.ConvertString(personText), personText);
    XmlElement[] entryElements = XmlRuntime.ConvertArray(xml, "Entry", new Func<XmlElement, XmlElement>(t => t));
    Entry[] entries = Array.ConvertAll(entryElements ?? throw new ArgumentNullException("array"), importEntry);
    return new Log(person, MergeEntriesByDate(xml, ArrayModule.ToList(entries), MapModule.Empty<DateTimeOffset, Entry>()));
  }
  /// <summary>
  /// Reads the log file at path. Raises XmlImportException when the file is not XML or not a valid log.
  /// </summary>
  public static Log importLogFromFile(string path)
  {
    XmlElement xml;
    try {
      // The reader is disposed before import continues, so the file is closed by the time
      // tryAppendEntry saves over it.
      using (System.IO.StreamReader reader = new System.IO.StreamReader(path)) {
        xml = XmlElement.Create(reader);
      }
    } catch (System.Xml.XmlException data) {
      return errorf(new PrintfFormat<FSharpFunc<string, Log>, Unit, string, Log, string>("Encountered XmlException when parsing file. Message: %s")).Invoke(data.Message);
    }
    return importLogFromXmlChoice(xml);
  }
  /// <summary>
  /// Adds entry to the log file at path, merging it into an entry of the same time and location.
  /// Returns false, leaving the file as it was, when an entry of that time has another location.
  /// </summary>
  public static bool tryAppendEntry(string path, Entry entry)
  {
    // Any import failure propagates as an exception rather than false. Only a None from
    // tryAddOrMergeEntry returns false, and in that case nothing is written.
    FSharpOption<Log> log = LogModule.tryAddOrMergeEntry(entry, importLogFromFile(path));
    if (log == null) {
      return false;
    }
    // The whole log is rewritten, so the saved file always carries formatVersion 0.1.2 and
    // timestamps in the export format, whatever the input used.
    exportLogToXDoc(log.Value).Save(path);
    return true;
  }
  /// <summary>
  /// The inverse of importAcuityResultType; any other case, such as Undefined, gives None, so no
  /// acuityType attribute is written.
  /// </summary>
  internal static FSharpOption<string> exportAcuityResultType(AcuityResultType resultType)
  {
    if (resultType.IsDecimal) {
      return FSharpOption<string>.Some("Decimal");
    }
    else if (resultType.IsLogMAR) {
      return FSharpOption<string>.Some("LogMAR");
    }
    else if (resultType.IsImperialSnellen20) {
      return FSharpOption<string>.Some("ImperialSnellen20");
    }
    else if (resultType.IsMetricSnellen6) {
      return FSharpOption<string>.Some("MetricSnellen6");
    }
    else {
      return null;
    }
  }
  /// <summary>
  /// Returns (type text, result text). Numeric results are printed with %g. NoResult keeps its own
  /// type, so an acuityType can be exported without an acuityResult.
  /// </summary>
  internal static Tuple<FSharpOption<string>, FSharpOption<string>> exportAcuityResult(AcuityResult result)
  {
    FSharpOption<string> resultText;
    AcuityResultType resultType;
    if (result.IsDecimal) {
      resultText = FSharpOption<string>.Some(PrintfModule.PrintFormatToStringThen(new PrintfFormat<FSharpFunc<decimal, string>, Unit, string, string, decimal>("%g")).Invoke(((AcuityResult.Decimal)result).Item));
      resultType = AcuityResultType.Decimal;
    }
    else if (result.IsLogMAR) {
      resultText = FSharpOption<string>.Some(PrintfModule.PrintFormatToStringThen(new PrintfFormat<FSharpFunc<decimal, string>, Unit, string, string, decimal>("%g")).Invoke(((AcuityResult.LogMAR)result).Item));
      resultType = AcuityResultType.LogMAR;
    }
    else if (result.IsImperialSnellen20) {
      resultText = FSharpOption<string>.Some(PrintfModule.PrintFormatToStringThen(new PrintfFormat<FSharpFunc<decimal, string>, Unit, string, string, decimal>("%g")).Invoke(((AcuityResult.ImperialSnellen20)result).Item));
      resultType = AcuityResultType.ImperialSnellen20;
    }
    else if (result.IsMetricSnellen6) {
      resultText = FSharpOption<string>.Some(PrintfModule.PrintFormatToStringThen(new PrintfFormat<FSharpFunc<decimal, string>, Unit, string, string, decimal>("%g")).Invoke(((AcuityResult.MetricSnellen6)result).Item));
      resultType = AcuityResultType.MetricSnellen6;
    }
    else {
      resultText = null;
      resultType = ((AcuityResult.NoResult)result).Item;
    }
    return new Tuple<FSharpOption<string>, FSharpOption<string>>(exportAcuityResultType(resultType), resultText);
  }
  /// <summary>
  /// The list exporter used for measurement custom data is the converter held by
  /// VisionLog.Comparison.XmlFormatters.Xml.
  /// </summary>
  [CompilationMapping(SourceConstructFlags.Value)]
  internal static FSharpFunc<FSharpList<CustomData>, XmlElement[]> exportCustomDataList => global::VisionLog.Comparison.XmlFormatters.Xml.ListToXmlConverter;
  [CompilationMapping(SourceConstructFlags.Value)]
  internal static FSharpFunc<CustomData[], XmlElement[]> CustomDataArrayExport => global::VisionLog.Comparison.XmlFormatters.Xml.ArrayToXmlConverter;
  /// <summary>
  /// Builds a CustomData element with key and optional value attributes and no children, matching
  /// what importCustomData reads back.
  /// </summary>
  internal static XmlElement ExportCustomData(CustomData d)
  {
    string key = d.Key;
    FSharpOption<string> value = d.Value;
    XmlElement element = XmlRuntime.CreateRecord("CustomData",
      new[] { new Tuple<string, object>("key", key), new Tuple<string, object>("value", value) },
      new Tuple<string, object>[0], "");
    return element;
  }
  /// <summary>
  /// Creates the Entry element with empty child collections, then appends children in a fixed
  /// order: comments, measurements in list order, then custom entry data. Last it sets
  /// dateTimeOffset explicitly. dateTimeLocal is always None, so exported files carry only the
  /// offset form.
  /// </summary>
  internal static XElement exportEntryToXElement(Entry entry)
  {
    FSharpOption<string> dateTimeLocal = null;
    FSharpOption<DateTimeOffset> dateTimeOffset = FSharpOption<DateTimeOffset>.Some(entry.DateTimeOffset);
    FSharpOption<string> location = entry.Location;
    XmlElement entryElement = XmlRuntime.CreateRecord("Entry",
      new[] {
        new Tuple<string, object>("dateTimeLocal", dateTimeLocal),
        new Tuple<string, object>("dateTimeOffset", dateTimeOffset),
        new Tuple<string, object>("location", location) },
      new[] {
        new Tuple<string, object>("AcuityTest", new XmlElement[0]),
        new Tuple<string, object>("AutoScan", new XmlElement[0]),
        new Tuple<string, object>("FocusReach", new XmlElement[0]),
        new Tuple<string, object>("AxialLength", new XmlElement[0]),
        new Tuple<string, object>("CustomEntryData", new XmlElement[0]),
        new Tuple<string, object>("Comment", new string[0]) },
      "");
    XElement xel = entryElement.XElement;
    foreach (string s in entry.Comments) {
      xel.Add(new XElement(XName.Get("Comment"), s));
    }
    foreach (Tuple<EyeSide, Measurement, FSharpList<CustomData>> eyeMeasurement in entry.Measurements) {
      EyeSide eyeSide = eyeMeasurement.Item1;
      Measurement measurement = eyeMeasurement.Item2;
      XmlElement[] customData = exportCustomDataList.Invoke(eyeMeasurement.Item3);
      // Any side other than Right is written as "L", matching the two values importEyeSide
      // accepts.
      string eye = eyeSide.IsRight ? "R" : "L";
      XmlElement element;
      if (measurement.IsAutorefraction) {
        Autorefraction autorefraction = ((Measurement.Autorefraction)measurement).Item;
        Refraction refraction = autorefraction.Refraction;
        // The flag is written only when true; false is left out, and import defaults an absent
        // flag to false.
        FSharpOption<bool> use6mHorizon = autorefraction.To6m ? FSharpOption<bool>.Some(true) : null;
        element = XmlRuntime.CreateRecord("AutoScan",
          new[] {
            new Tuple<string, object>("device", autorefraction.Device),
            new Tuple<string, object>("eye", eye),
            new Tuple<string, object>("mode", autorefraction.Mode),
            new Tuple<string, object>("sph", exportDiopters(refraction.Sph)),
            new Tuple<string, object>("cyl", exportDiopters(refraction.Cyl)),
            new Tuple<string, object>("A", refraction.Axis),
            new Tuple<string, object>("use6mHorizon", use6mHorizon) },
          new[] { new Tuple<string, object>("CustomData", customData) },
          "");
      } else if (measurement.IsFocusReach) {
        FocusReachTest focusReach = ((Measurement.FocusReach)measurement).Item;
        element = XmlRuntime.CreateRecord("FocusReach",
          new[] {
            new Tuple<string, object>("target", focusReach.Target),
            new Tuple<string, object>("eye", eye),
            new Tuple<string, object>("lensSph", exportDiopters(focusReach.LensSph)),
            new Tuple<string, object>("lensCyl", exportDiopters(focusReach.LensCyl)),
            new Tuple<string, object>("cm", focusReach.Reach / 0.01M) },
          new[] { new Tuple<string, object>("CustomData", customData) },
          "");
      } else if (measurement.IsAxialLength) {
        AxialLengthSet axialLength = ((Measurement.AxialLength)measurement).Item;
        // Each sample is divided by 0.001 and printed with %g, then the samples are joined with ";
        // ". For example 0.0235 becomes "23.5", and two samples give "23.5; 23.6".
        string samples = string.Join("; ", axialLength.Samples.Select(sample => PrintfModule.PrintFormatToStringThen(new PrintfFormat<FSharpFunc<decimal, string>, Unit, string, string, decimal>("%g")).Invoke(sample / 0.001M)));
        element = XmlRuntime.CreateRecord("AxialLength",
          new[] {
            new Tuple<string, object>("device", axialLength.Device),
            new Tuple<string, object>("eye", eye),
            new Tuple<string, object>("samples", samples) },
          new[] { new Tuple<string, object>("CustomData", customData) },
          "");
      } else {
        // Any measurement not matched above is handled as an acuity test.
        AcuityTest acuityTest = ((Measurement.AcuityTest)measurement).Item;
        Refraction refraction = acuityTest.Refraction;
        Tuple<FSharpOption<string>, FSharpOption<string>> acuityResult = exportAcuityResult(acuityTest.Result);
        FSharpOption<bool> expertTest = acuityTest.IsExpertTest ? FSharpOption<bool>.Some(true) : null;
        // The deprecated logMAR is never written; the result always goes through acuityType and
        // acuityResult, so import does not see both and reject the entry.
        FSharpOption<decimal> logMAR = null;
        element = XmlRuntime.CreateRecord("AcuityTest",
          new[] {
            new Tuple<string, object>("eye", eye),
            new Tuple<string, object>("sph", exportDiopters(refraction.Sph)),
            new Tuple<string, object>("cyl", exportDiopters(refraction.Cyl)),
            new Tuple<string, object>("A", refraction.Axis),
            new Tuple<string, object>("logMAR", logMAR),
            new Tuple<string, object>("acuityType", acuityResult.Item1),
            new Tuple<string, object>("acuityResult", acuityResult.Item2),
            new Tuple<string, object>("expertTest", expertTest) },
          new[] { new Tuple<string, object>("CustomData", customData) },
          "");
      }
      xel.Add(element.XElement);
    }
    foreach (CustomEntryData customEntry in entry.CustomData) {
      // An eye is optional here, so None leaves the attribute out, and importCustomEntryData reads
      // that back as no eye.
      FSharpOption<string> eye = OptionModule.Map(FSharpFunc<EyeSide, string>.FromConverter(side => side.IsRight ? "R" : "L"), customEntry.Eye);
      XmlElement element = XmlRuntime.CreateRecord("CustomEntryData",
        new[] {
          new Tuple<string, object>("eye", eye),
          new Tuple<string, object>("key", customEntry.Key),
          new Tuple<string, object>("value", customEntry.Value) },
        new Tuple<string, object>[0],
        "");
      xel.Add(element.XElement);
    }
    // The format written here gives whole seconds and a numeric offset such as +02:00 in invariant
    // digits; fractional seconds are dropped.
    string dateTimeOffsetText = entry.DateTimeOffset.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'sszzz", System.Globalization.CultureInfo.InvariantCulture);
    xel.SetAttributeValue(XName.Get("dateTimeOffset"), dateTimeOffsetText);
    return xel;
  }
  /// <summary>
  /// Builds the VisionLog root from the person, version 0.1.2 and every entry, then adds the xsi
  /// namespace declaration and schema location.
  /// </summary>
  internal static XDocument exportLogToXDoc(Log log)
  {
    // MapModule.ToArray yields pairs in ascending key order, so entries are written sorted by
    // timestamp.
    Tuple<DateTimeOffset, Entry>[] entries = MapModule.ToArray(log.Entries) ?? throw new ArgumentNullException("array");
    XmlElement[] entryElements = Array.ConvertAll(entries, entry => XmlElement.Create(exportEntryToXElement(entry.Item2)));
    XmlElement logElement = XmlRuntime.CreateRecord("VisionLog",
      new[] { new Tuple<string, object>("person", log.Person), new Tuple<string, object>("formatVersion", "0.1.2") },
      new[] { new Tuple<string, object>("Entry", entryElements) },
      "");
    XElement root = logElement.XElement;
    XNamespace xsi = XNamespace.Get("http://www.w3.org/2001/XMLSchema-instance");
    root.SetAttributeValue(XNamespace.Xmlns + "xsi", xsi);
    root.SetAttributeValue(xsi + "noNamespaceSchemaLocation", "../dat/visionlog-0.1.2.xsd");
    // The returned document is a fresh parse of the serialized root text, not the tree built
    // above.
    return XDocument.Parse(root.ToString());
  }
  /// <summary>
  /// Function object that converts a CustomData array element by element with ExportCustomData,
  /// keeping the order; a null array throws ArgumentNullException.
  /// </summary>
  [Serializable]
  internal sealed class CustomDataArrayExporter : FSharpFunc<CustomData[], XmlElement[]>
  {
    internal CustomDataArrayExporter() {
    }
    public override XmlElement[] Invoke(CustomData[] array)
    {
      return Array.ConvertAll(array ?? throw new ArgumentNullException("array"), ExportCustomData);
    }
  }
  /// <summary>
  /// Function object that turns a CustomData list into an array and hands it to the converter held
  /// by CustomDataArrayExport.
  /// </summary>
  [Serializable]
  internal sealed class CustomDataListExporter : FSharpFunc<FSharpList<CustomData>, XmlElement[]>
  {
    internal CustomDataListExporter() {
    }
    public override XmlElement[] Invoke(FSharpList<CustomData> x)
    {
      return CustomDataArrayExport.Invoke(ListModule.ToArray(x));
    }
  }
}
}
