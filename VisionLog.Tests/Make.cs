/*
 * Builds test inputs in one call each: F# lists and options, measurement tuples, entries and logs
 * for the model tests, and temporary folders and XML files for the file tests. Entry, M and the
 * measurement helpers nest, so one line gives a whole entry, and Log then keys those entries by
 * their time. InCulture swaps the thread's current culture around a test and puts it back
 * afterwards.
 */
using System;
using System.Globalization;
using System.IO;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using VisionLog;

namespace VisionLog.Tests
{
    /// <summary>Short ways to build the F# values and files the tests feed in.</summary>
    static class Make
    {
        public static FSharpList<T> List<T>(params T[] items) => ListModule.OfArray(items);

        public static FSharpOption<T> Some<T>(T value) => FSharpOption<T>.Some(value);

        public static Tuple<EyeSide, Measurement, FSharpList<CustomData>> M(EyeSide eye, Measurement measurement, params CustomData[] data) =>
            Tuple.Create(eye, measurement, List(data));

        /// <summary>
        /// The time text is parsed under the current culture. A null location becomes None, and
        /// custom entry data and comments are always empty lists.
        /// </summary>
        public static Entry Entry(string time, string location, params Tuple<EyeSide, Measurement, FSharpList<CustomData>>[] measurements) =>
            new Entry(DateTimeOffset.Parse(time), location == null ? null : Some(location), List(measurements), List<CustomEntryData>(), List<string>());

        public static Log Log(string person, params Entry[] entries)
        {
            var map = MapModule.Empty<DateTimeOffset, Entry>();
            // F# Map.Add replaces an existing key, so of two entries with the same time only the
            // later one stays.
            foreach (var entry in entries) map = map.Add(entry.DateTimeOffset, entry);
            return new Log(person, map);
        }

        /// <summary>
        /// The device and mode texts are fixed. A missing axis becomes None, the null option.
        /// </summary>
        public static Measurement Autorefraction(decimal sph, decimal cyl, decimal? axis = null, bool to6m = false) =>
            Measurement.NewAutorefraction(new Autorefraction(Some("Nidek"), Some("auto"), to6m, new Refraction(sph, cyl, axis.HasValue ? Some(axis.Value) : null)));

        /// <summary>
        /// Only reach and lens sphere vary; the text and the last number are fixed.
        /// </summary>
        public static Measurement FocusReach(decimal reach, decimal lensSph) =>
            Measurement.NewFocusReach(new FocusReachTest(Some("text"), reach, lensSph, 0M));

        public static Measurement AxialLength(params decimal[] samples) =>
            Measurement.NewAxialLength(new AxialLengthSet(Some("IOLMaster"), List(samples)));

        /// <summary>Runs the test as on a machine of the named regional settings.</summary>
        public static void InCulture(string name, Action test)
        {
            CultureInfo machine = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(name);
            // The finally block restores the machine's culture even when the test throws, so later
            // tests are not run under the swapped settings.
            try { test(); }
            finally { CultureInfo.CurrentCulture = machine; }
        }

        public static string Folder()
        {
            // A GUID in N form (32 hex digits, no hyphens) gives each call its own folder. Nothing
            // here deletes it.
            string folder = Path.Combine(Path.GetTempPath(), "visionlog-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>Writes a log file of the given Entry elements in a new folder.</summary>
        public static string LogFile(string entries, string formatVersion = "0.1.2", string root = "VisionLog") =>
            File(Folder(), "log.xml", $"<{root} person=\"Ann\" formatVersion=\"{formatVersion}\">{entries}</{root}>");

        public static string File(string folder, string name, string text)
        {
            string path = Path.Combine(folder, name);
            // WriteAllText overwrites any file already at that path.
            System.IO.File.WriteAllText(path, text);
            return path;
        }
    }
}
