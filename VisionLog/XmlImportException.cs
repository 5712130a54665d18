/*
 * Raised by the XML importer (Xml.errorf) when a log file does not hold a valid log.
 */
using System;

namespace VisionLog
{
    [Serializable]
    public class XmlImportException : Exception
    {
        public XmlImportException(string message) : base(message)
        {
        }
    }
}
