/*
 * Tests reading and writing log files through Xml. A hand-written file loads into the expected
 * Log, and committed entries either merge into an existing file, add to it or are refused.
 * LogFolder lists and rescans a directory, and older format versions merge entries that share a
 * time. Invalid files throw XmlImportException with a fixed message, and each measurement kind
 * survives a round trip; files made by LogFile load as logs for "Ann", as the asserts expect.
 */
using System;
using System.IO;
using System.Linq;
using VisionLog;
using Xunit;
using static VisionLog.Tests.Make;

namespace VisionLog.Tests
{
    public class LogFileTests
    {
        [Fact]
        public void AHandWrittenLogLoadsIntoTheLogItDescribes()
        {
            // Attributes map to fields: A is the axis, cm is the reach in centimetres, samples are
            // millimetres separated by semicolons, and the eye on CustomEntryData becomes its
            // optional side.
            string path = LogFile(@"
  <Entry dateTimeOffset=""2024-03-01T10:00:00+01:00"" location=""Home"">
    <AcuityTest eye=""L"" sph=""-1.25"" cyl=""-0.5"" A=""90"" acuityType=""Decimal"" acuityResult=""0.8"" expertTest=""true"">
      <CustomData key=""chart"" value=""ETDRS"" />
    </AcuityTest>
    <AutoScan device=""Nidek"" eye=""R"" mode=""auto"" sph=""-2.5"" cyl=""-0.5"" A=""180"" use6mHorizon=""true"" />
    <FocusReach eye=""R"" target=""text"" cm=""45"" lensSph=""-3"" />
    <AxialLength device=""IOLMaster"" eye=""L"" samples=""23.1; 23.2"" />
    <CustomEntryData eye=""R"" key=""pupil"" value=""dilated"" />
    <Comment>After lunch</Comment>
  </Entry>");

            Log log = Xml.importLogFromFile(path);

            var time = DateTimeOffset.Parse("2024-03-01T10:00:00+01:00");
            var acuity = new AcuityTest(new Refraction(-1.25M, -0.5M, Some(90M)), AcuityResult.NewDecimal(0.8M), true);
            // The expected measurements are grouped by kind (autorefraction, acuity test, focus
            // reach, axial length) rather than kept in file order, and the CustomData child
            // attaches to its measurement.
            var entry = new Entry(time, Some("Home"),
                List(M(EyeSide.Right, Autorefraction(-2.5M, -0.5M, 180M, true)),
                     M(EyeSide.Left, Measurement.NewAcuityTest(acuity), new CustomData("chart", Some("ETDRS"))),
                     M(EyeSide.Right, FocusReach(0.45M, -3M)),
                     M(EyeSide.Left, AxialLength(0.0231M, 0.0232M))),
                List(new CustomEntryData("pupil", Some("dilated"), Some(EyeSide.Right))),
                List("After lunch"));
            Assert.Equal(Log("Ann", entry), log);
        }
    

        [Fact]
        public void ACommittedEntryIsAddedMergedOrRefused()
        {
            string path = LogFile(@"<Entry dateTimeOffset=""2024-03-01T10:00:00+01:00"" location=""Home""><Comment>Before</Comment></Entry>");
            var builder = new EntryBuilder();
            builder.DateTimeLocal.Raw = "2024-03-01 10:00";
            builder.TimeZoneOffset.Raw = "+01:00";
            builder.Location.Raw = "Home";
            builder.AlDevice.Raw = "IOLMaster";
            builder.AlSamplesR.Raw = "23.1; 23.2";

            // An entry with the same time and location merges: the old comment stays and the new
            // measurement is added.
            Assert.True(builder.TryCommitWithValidCandidate(path));
            var time = DateTimeOffset.Parse("2024-03-01T10:00:00+01:00");
            Entry merged = Xml.importLogFromFile(path).Entries[time];
            Assert.Equal(List("Before"), merged.Comments);
            Assert.Equal(List(M(EyeSide.Right, AxialLength(0.0231M, 0.0232M))), merged.Measurements);

            // Only the time changes, so a second entry is added.
            builder.DateTimeLocal.Raw = "2024-03-02 10:00";
            Assert.True(builder.TryCommitWithValidCandidate(path));
            Assert.Equal(2, Xml.importLogFromFile(path).Entries.Count);

            builder.DateTimeLocal.Raw = "2024-03-01 10:00";
            // The same time with another location is refused, and the file text is left unchanged.
            builder.Location.Raw = "Clinic";
            string before = System.IO.File.ReadAllText(path);
            Assert.False(builder.TryCommitWithValidCandidate(path));
            Assert.Equal(before, System.IO.File.ReadAllText(path));
        }

        [Fact]
        public void ACommentAloneIsCommitted()
        {
            string path = LogFile("");
            var builder = new EntryBuilder();
            builder.DateTimeLocal.Raw = "2024-03-01 10:00";
            builder.TimeZoneOffset.Raw = "+01:00";
            builder.Comment.Raw = "Only a note today.";
            // A comment with no measurements is still a commit-ready entry, with its own status
            // text.
            Assert.Equal("Text note ready to commit.", builder.EntryInfo);

            Assert.True(builder.TryCommitWithValidCandidate(path));
            Entry entry = Assert.Single(Xml.importLogFromFile(path).Entries).Value;
            Assert.Equal(List("Only a note today."), entry.Comments);
        }

        [Fact]
        public void ALoadedLogPrintsItsFields()
        {
            // The default ToString prints the record fields, with options shown as Some "...".
            string text = Xml.importLogFromFile(LogFile(@"<Entry dateTimeOffset=""2024-03-01T10:00:00+01:00"" location=""Home"" />")).ToString();
            Assert.Contains("Person = \"Ann\"", text);
            Assert.Contains("Location = Some \"Home\"", text);
        }

        [Fact]
        public void ALogFolderListsValidAndBrokenFilesAndRescans()
        {
            string folder = Folder();
            // The broken file is listed rather than dropped, the .txt file is ignored, names come
            // in name order, and ToString marks broken files INVALID.
            File(folder, "good.xml", "<VisionLog person=\"Ann\" formatVersion=\"0.1.2\" />");
            File(folder, "broken.xml", "<VisionLog person=");
            File(folder, "notes.txt", "not a log");
            var logFolder = new LogFolder(folder);

            Assert.Equal(new[] { "broken.xml (INVALID)", "good.xml" }, logFolder.Files.Select(f => f.ToString()));
            Assert.StartsWith("Encountered XmlException when parsing file.", logFolder.Files[0].ErrorMessage);

            var notified = new System.Collections.Generic.List<string>();
            ((System.ComponentModel.INotifyPropertyChanged)logFolder).PropertyChanged += (sender, e) => notified.Add(e.PropertyName);
            // A root element other than VisionLog still lists the file, but with an error message.
            File(folder, "later.xml", "<Log person=\"Ann\" formatVersion=\"0.1.2\" />");
            logFolder.Rescan();
            Assert.Equal(new[] { "broken.xml", "good.xml", "later.xml" }, logFolder.Files.Select(f => f.Filename));
            Assert.Equal("Invalid XML root; must be VisionLog.", logFolder.Files[2].ErrorMessage);
            // A rescan raises PropertyChanged once, for Files.
            Assert.Equal(new[] { "Files" }, notified);
        }

        [Theory]
        [InlineData("")]
        [InlineData("0.1.1")]
        public void OlderFormatVersionsMergeEntriesOfOneTime(string formatVersion)
        {
            // Before 0.1.2, two entries with one time load as a single entry, with the first
            // entry's left measurement before the second entry's right one.
            string path = LogFile(@"
  <Entry dateTimeOffset=""2024-03-01T10:00:00+01:00""><AxialLength eye=""L"" samples=""23.1"" /></Entry>
  <Entry dateTimeOffset=""2024-03-01T10:00:00+01:00""><AxialLength eye=""R"" samples=""23.4"" /></Entry>", formatVersion);

            Entry entry = Assert.Single(Xml.importLogFromFile(path).Entries).Value;
            Assert.Equal(new[] { EyeSide.Left, EyeSide.Right }, entry.Measurements.Select(m => m.Item1));
        }

        /// <summary>
        /// Each case pairs a file with its exact message: duplicate times under 0.1.2, an eye other
        /// than L or R, a result without acuityType, and a dateTimeLocal of 11:00 against an offset
        /// time of 10:00.
        /// </summary>
        [Theory]
        [InlineData(@"<Entry dateTimeOffset=""2024-03-01T10:00:00+01:00"" /><Entry dateTimeOffset=""2024-03-01T10:00:00+01:00"" />",
                    "dateTime 2024-03-01T10:00:00 is present in more than one entry. This is forbidden since version 0.1.2 of visionlog.xsd. Specified version: 0.1.2")]
        [InlineData(@"<Entry dateTimeOffset=""2024-03-01T10:00:00+01:00""><AxialLength eye=""X"" samples=""23.1"" /></Entry>",
                    "String X is not a valid eye side; must be L or R).")]
        [InlineData(@"<Entry dateTimeOffset=""2024-03-01T10:00:00+01:00""><AcuityTest eye=""L"" acuityResult=""0.8"" /></Entry>",
                    "Encountered acuity result without type. Result text: 0.8")]
        [InlineData(@"<Entry dateTimeOffset=""2024-03-01T10:00:00+01:00"" dateTimeLocal=""2024-03-01 11:00"" />",
                    "Encountered entry with conflicting dateTimeLocal and dateTimeOffset.")]
        public void AnInvalidLogIsRefusedWithTheImportersMessage(string entries, string message)
        {
            var error = Assert.Throws<XmlImportException>(() => Xml.importLogFromFile(LogFile(entries)));
            Assert.Equal(message, error.Message);
        }

        [Fact]
        public void LocalTimesReadAlikeUnderAnotherCalendar() =>
            InCulture("th-TH", () =>
            {
                // th-TH uses the Thai Buddhist calendar by default, yet the expected dates show
                // local times are still read in Gregorian years; an entry with only dateTimeLocal
                // is accepted, and a matching local time and offset do not conflict.
                string path = LogFile(@"<Entry dateTimeOffset=""2024-03-01T11:00:00+01:00"" dateTimeLocal=""2024-03-01 11:00"" /><Entry dateTimeLocal=""2024-03-02 11:00"" />");
                Assert.Equal(new[] { new DateTime(2024, 3, 1, 11, 0, 0), new DateTime(2024, 3, 2, 11, 0, 0) },
                    Xml.importLogFromFile(path).Entries.Select(e => e.Value.DateTimeOffset.DateTime));
            });

        [Fact]
        public void EachMeasurementKindSurvivesExportAndImport()
        {
            string path = LogFile("");
            // Covers what the other tests leave out: a MetricSnellen6 result, NoResult with an
            // Undefined type, a refraction without an axis, custom data without a value, entry
            // data without an eye, and values with extra decimal places, 0.455 m and 0.02325 m.
            var acuity = new AcuityTest(new Refraction(-1.25M, 0M, null), AcuityResult.NewMetricSnellen6(12M), false);
            var noResult = new AcuityTest(new Refraction(0M, -0.75M, Some(10M)), AcuityResult.NewNoResult(AcuityResultType.Undefined), true);
            var entry = new Entry(DateTimeOffset.Parse("2024-03-01T10:00:00+01:00"), null,
                List(M(EyeSide.Left, Autorefraction(-2.5M, -0.5M, 180M, true)),
                     M(EyeSide.Right, Measurement.NewAutorefraction(new Autorefraction(null, null, false, new Refraction(0M, 0M, null)))),
                     M(EyeSide.Right, Measurement.NewAcuityTest(acuity), new CustomData("chart", null)),
                     M(EyeSide.Left, Measurement.NewAcuityTest(noResult)),
                     M(EyeSide.Right, FocusReach(0.455M, -3M)),
                     M(EyeSide.Left, AxialLength(0.0231M, 0.02325M))),
                List(new CustomEntryData("pupil", Some("dilated"), null)),
                List("A note"));

            // Appending to an empty log succeeds, and reading the file back gives an equal Log, so
            // the measurements here are listed in the order import produces.
            Assert.True(Xml.tryAppendEntry(path, entry));

            Assert.Equal(Log("Ann", entry), Xml.importLogFromFile(path));
        }
    }
}
