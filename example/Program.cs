/*
 * An example of the library used as a front end would use it. Given a log file and, optionally,
 * right-eye and left-eye axial-length samples in mm (such as "23.1; 23.2"), it lists the file's
 * folder, commits the samples as a new entry through an EntryBuilder, and prints each eye's
 * history from the log.
 */
using System;
using System.IO;
using VisionLog;

if (args.Length < 1)
{
    Console.Error.WriteLine("usage: VisionLog.Example LOGFILE [RIGHT_AXIAL_SAMPLES_MM [LEFT_AXIAL_SAMPLES_MM]]");
    return 2;
}
string path = Path.GetFullPath(args[0]);

Console.WriteLine($"Log files in {Path.GetDirectoryName(path)}:");
foreach (KnownLogFolderFile file in new LogFolder(Path.GetDirectoryName(path)).Files)
{
    Console.WriteLine(file.IsValid ? $"  valid    {file.Filename}" : $"  INVALID  {file.Filename}: {file.ErrorMessage}");
}

if (args.Length > 1)
{
    var builder = new EntryBuilder();
    builder.AlSamplesR.Raw = args[1];
    builder.AlSamplesL.Raw = args.Length > 2 ? args[2] : "";
    Console.WriteLine($"Entry: {builder.EntryInfo}");
    if (builder.EntryReadyForCommit)
    {
        Console.WriteLine(builder.TryCommitWithValidCandidate(path) ? "Committed." : "Not committed: an entry of that time has another location.");
    }
}

Log log;
try
{
    log = Xml.importLogFromFile(path);
}
catch (XmlImportException e)
{
    Console.WriteLine($"{Path.GetFileName(path)} is not a valid log: {e.Message}");
    return 1;
}
TransformedLog transformed = TransformedLogModule.transform(log);
Console.WriteLine($"Person: {log.Person}");
Console.WriteLine($"Entries: {log.Entries.Count}");
foreach (EyeSide eye in new[] { EyeSide.Right, EyeSide.Left })
{
    Series.EyeReport report = Series.makeEyeReport(eye, transformed);
    Console.WriteLine($"{eye} eye:");
    PrintPoints("acuity tests (D)", report.AcuityTests);
    PrintPoints("autorefractions (D)", report.Autorefractions);
    PrintPoints("focus reaches (D)", report.FocusReaches);
    PrintPoints("axial lengths (mm)", report.AxialLengths);
    PrintRange("refraction range (D)", Series.rangeOfRefractionsSince(report.FirstTime, report));
    PrintRange("axial length range (mm)", Series.rangeOfAxialLengthsSince(report.FirstTime, report));
}
return 0;

static void PrintPoints(string name, Series.DataPoint[] points)
{
    Console.WriteLine($"  {name}:");
    foreach (Series.DataPoint point in points)
    {
        Console.WriteLine($"    {point.Time:yyyy-MM-dd HH:mm zzz}  {point.Value:0.00} ± {point.ErrorTotal:0.00}");
    }
}

static void PrintRange(string name, Series.DataRange range)
{
    Console.WriteLine($"  {name}: {range.MinValue:0.00} to {range.MaxValue:0.00}, {range.PeriodStart:yyyy-MM-dd} to {range.PeriodEnd:yyyy-MM-dd}");
}
