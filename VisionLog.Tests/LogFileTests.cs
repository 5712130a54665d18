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
            var entry = new Entry(time, Some("Home"),
                List(M(EyeSide.Right, Autorefraction(-2.5M, -0.5M, 180M, true)),
                     M(EyeSide.Left, Measurement.NewAcuityTest(acuity), new CustomData("chart", Some("ETDRS"))),
                     M(EyeSide.Right, FocusReach(0.45M, -3M)),
                     M(EyeSide.Left, AxialLength(0.0231M, 0.0232M))),
                List(new CustomEntryData("pupil", Some("dilated"), Some(EyeSide.Right))),
                List("After lunch"));
            Assert.Equal(Log("Ann", entry), log);
        }
    }
}
