/*
 * Checks that MessageToServer values survive a JSON round trip, and that JSON naming an unknown
 * case is refused with an exception.
 */
using System;
using VisionLog;
using Xunit;

namespace VisionLog.Tests
{
    public class TransferProtocolTests
    {
        [Fact]
        public void EachMessageComesBackFromItsJson()
        {
            // A quote in the password and mixed CRLF and LF line ends test escaping.
            var messages = new[] {
                TransferProtocol.MessageToServer.NewAuthenticate("ann", "p\"ss"),
                TransferProtocol.MessageToServer.NewUpdateLog("log.xml", "<VisionLog person=\"Ann\">\r\n  <Entry />\n</VisionLog>")
            };

            foreach (var message in messages)
            {
                Assert.Equal(message, TransferProtocol.MessageToServer.ofJson<string, TransferProtocol.MessageToServer>(message.ToJson));
            }
            Assert.Contains("\"Case\":\"UpdateLog\"", messages[1].ToJson);
        }

        [Fact]
        public void TextNamingNoCaseIsRefused()
        {
            // "Delete" is not a case, so ofJson throws a plain Exception whose message names the
            // type.
            var error = Assert.Throws<Exception>(() => TransferProtocol.MessageToServer.ofJson<string, TransferProtocol.MessageToServer>("{\"Case\":\"Delete\",\"filename\":\"log.xml\"}"));
            Assert.StartsWith("The JSON text names no MessageToServer case", error.Message);
        }
    }
}
