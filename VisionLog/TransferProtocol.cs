/*
 * Defines the two message types that pass between client and server. MessageToServer carries
 * either a unique name and password or a file name with XML text. MessageToClient carries either
 * one text item or a file name with XML text. Each is a two-case union: an abstract base with an
 * internal constructor, one nested class per case, NewX factories, IsX tests and a Tag of 0 or 1.
 * Equality, hashing and ordering all use one rule: tag first, then the case's strings in declared
 * order, compared ordinally. Only MessageToServer has a JSON form, which ToJson writes and ofJson
 * reads back.
 */
namespace VisionLog
{
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Text.Json;
    using Microsoft.FSharp.Core;

    /// <summary>
    /// Static holder for the two message unions and for CompareMessages, the ordering that
    /// MessageToServer.CompareTo(MessageToServer) hands its work to.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class TransferProtocol
    {
        internal static int CompareMessages(TransferProtocol.MessageToServer @this, TransferProtocol.MessageToServer obj, Unit unitVar)
        {
            if (obj != null)
            {
                // The tag is 1 for UpdateLog and 0 otherwise; with only two cases, every instance
                // that is not an UpdateLog is an Authenticate.
                int thisTag = (@this is TransferProtocol.MessageToServer.UpdateLog) ? 1 : 0;
                int objTag = (obj is TransferProtocol.MessageToServer.UpdateLog) ? 1 : 0;
                if (thisTag == objTag)
                {
                    int result;
                    // The tags are equal here, so obj is the same case as @this and the cast on
                    // the next lines cannot fail.
                    if (@this is TransferProtocol.MessageToServer.Authenticate)
                    {
                        TransferProtocol.MessageToServer.Authenticate authenticate = (TransferProtocol.MessageToServer.Authenticate) @this;
                        TransferProtocol.MessageToServer.Authenticate authenticate2 = (TransferProtocol.MessageToServer.Authenticate) obj;
                        // Ordinal comparison works on UTF-16 code units, so it ignores culture and
                        // is case-sensitive: "Bob" against "alice" is negative because 'B' (66) is
                        // below 'a' (97). A null string sorts before any non-null one.
                        result = string.CompareOrdinal(authenticate._uniqueName, authenticate2._uniqueName);
                        // Any nonzero result on the unique name decides the order; the password is
                        // compared only when the names match exactly.
                        if (result < 0)
                        {
                            return result;
                        }
                        if (result > 0)
                        {
                            return result;
                        }
                        return string.CompareOrdinal(authenticate._password, authenticate2._password);
                    }
                    // The tags are equal and the case is not Authenticate, so both values are
                    // UpdateLog.
                    TransferProtocol.MessageToServer.UpdateLog log = (TransferProtocol.MessageToServer.UpdateLog) @this;
                    TransferProtocol.MessageToServer.UpdateLog log2 = (TransferProtocol.MessageToServer.UpdateLog) obj;
                    // Filename is the primary key and xml breaks ties, the same two-step pattern
                    // as for Authenticate.
                    result = string.CompareOrdinal(log._filename, log2._filename);
                    if (result < 0)
                    {
                        return result;
                    }
                    if (result > 0)
                    {
                        return result;
                    }
                    return string.CompareOrdinal(log._xml, log2._xml);
                }
                // Example: Authenticate against UpdateLog gives 0 - 1 = -1, so every Authenticate
                // sorts before every UpdateLog, whatever their strings.
                return thisTag - objTag;
            }
            // Any value is greater than null.
            return 1;
        }

        /// <summary>
        /// Messages sent to the server, as a two-case union: Authenticate (tag 0) holds a unique
        /// name and password, and UpdateLog (tag 1) holds a file name and XML text. It has generic
        /// and structural equality and ordering, so instances can serve as dictionary keys or be
        /// sorted. Equals, the hash and CompareTo agree: two values compare as 0 exactly when
        /// Equals holds.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto)]
        [RequireQualifiedAccess]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public abstract class MessageToServer : IEquatable<TransferProtocol.MessageToServer>, IStructuralEquatable, IComparable<TransferProtocol.MessageToServer>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// Internal, so code outside this assembly can create instances only through
            /// NewAuthenticate and NewUpdateLog and cannot add a case by subclassing.
            /// </summary>
            [DebuggerNonUserCode]
            internal MessageToServer()
            {
            }

            /// <summary>
            /// Factory for case 0; it stores both strings as given, null included, without checks.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            public static TransferProtocol.MessageToServer NewAuthenticate(string _uniqueName, string _password)
            {
                return new TransferProtocol.MessageToServer.Authenticate(_uniqueName, _password);
            }

            /// <summary>
            /// True exactly when Tag is 0.
            /// </summary>
            [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsAuthenticate
            {
                [DebuggerNonUserCode]
                get
                {
                    return (this is TransferProtocol.MessageToServer.Authenticate);
                }
            }

            /// <summary>
            /// Factory for case 1; it stores the file name and XML text unchanged, null included.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            public static TransferProtocol.MessageToServer NewUpdateLog(string _filename, string _xml)
            {
                return new TransferProtocol.MessageToServer.UpdateLog(_filename, _xml);
            }

            [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsUpdateLog
            {
                [DebuggerNonUserCode]
                get
                {
                    return (this is TransferProtocol.MessageToServer.UpdateLog);
                }
            }

            /// <summary>
            /// 0 for Authenticate and 1 for UpdateLog; the same numbering drives the tag checks in
            /// ordering, hashing and equality.
            /// </summary>
            [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int Tag
            {
                [DebuggerNonUserCode]
                get
                {
                    return (this is TransferProtocol.MessageToServer.UpdateLog) ? 1 : 0;
                }
            }

            /// <summary>
            /// Text the debugger shows for the value, built with F# structured formatting in the
            /// "%+0.8A" form.
            /// </summary>
            [SpecialName, DebuggerNonUserCode]
            internal object __DebugDisplay()
            {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<TransferProtocol.MessageToServer, string>>(new PrintfFormat<FSharpFunc<TransferProtocol.MessageToServer, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
            }

            /// <summary>
            /// Renders the case name and its field values through F# "%+A" structured formatting.
            /// </summary>
            public override string ToString()
            {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<TransferProtocol.MessageToServer, string>>(new PrintfFormat<FSharpFunc<TransferProtocol.MessageToServer, string>, Unit, string, string, TransferProtocol.MessageToServer>("%+A")).Invoke(this);
            }

            /// <summary>
            /// Generic ordering. A null receiver compares equal to a null argument (0) and below
            /// any value (-1). A non-null receiver hands the work to CompareMessages.
            /// </summary>
            public int CompareTo(TransferProtocol.MessageToServer obj)
            {
                if (this != null)
                {
                    return TransferProtocol.CompareMessages(this, obj, null);
                }
                if (obj == null)
                {
                    return 0;
                }
                return -1;
            }

            /// <summary>
            /// Non-generic IComparable. The cast throws InvalidCastException when obj is some other
            /// type; a null obj passes through and yields 1.
            /// </summary>
            public int CompareTo(object obj)
            {
                return this.CompareTo((TransferProtocol.MessageToServer) obj);
            }

            /// <summary>
            /// Structural comparison, written out in full here, with the same result as
            /// CompareMessages: null first, then tag order, then ordinal comparison of the fields.
            /// The cast on obj throws for a value of another type.
            /// </summary>
            public int CompareTo(object obj, IComparer comp)
            {
                TransferProtocol.MessageToServer other = (TransferProtocol.MessageToServer) obj;
                if (this != null)
                {
                    if (other != null)
                    {
                        int thisTag = (this is TransferProtocol.MessageToServer.UpdateLog) ? 1 : 0;
                        int otherTag = (other is TransferProtocol.MessageToServer.UpdateLog) ? 1 : 0;
                        if (thisTag == otherTag)
                        {
                            int result;
                            // The tags match, so other is the same case and the cast to
                            // Authenticate holds.
                            if (this is TransferProtocol.MessageToServer.Authenticate)
                            {
                                TransferProtocol.MessageToServer.Authenticate authenticate = (TransferProtocol.MessageToServer.Authenticate) this;
                                TransferProtocol.MessageToServer.Authenticate authenticate2 = (TransferProtocol.MessageToServer.Authenticate) other;
                                result = string.CompareOrdinal(authenticate._uniqueName, authenticate2._uniqueName);
                                // A nonzero name result is returned at once; otherwise the
                                // passwords settle it.
                                if (result < 0)
                                {
                                    return result;
                                }
                                if (result > 0)
                                {
                                    return result;
                                }
                                return string.CompareOrdinal(authenticate._password, authenticate2._password);
                            }
                            // The tags match and the case is not Authenticate, so both are
                            // UpdateLog.
                            TransferProtocol.MessageToServer.UpdateLog log = (TransferProtocol.MessageToServer.UpdateLog) this;
                            TransferProtocol.MessageToServer.UpdateLog log2 = (TransferProtocol.MessageToServer.UpdateLog) other;
                            result = string.CompareOrdinal(log._filename, log2._filename);
                            if (result < 0)
                            {
                                return result;
                            }
                            if (result > 0)
                            {
                                return result;
                            }
                            return string.CompareOrdinal(log._xml, log2._xml);
                        }
                        // -1 or 1, placing Authenticate before UpdateLog.
                        return thisTag - otherTag;
                    }
                    return 1;
                }
                if (other == null)
                {
                    return 0;
                }
                return -1;
            }

            /// <summary>
            /// Hash that agrees with Equals, built from the tag and both strings of the case, so
            /// values that Equals calls equal hash alike. Each step computes hash = GoldenRatio +
            /// fieldHash + (hash &lt;&lt; 6) + (hash &gt;&gt; 2). The steps run over the fields
            /// from last to first, and a null field counts as 0.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp)
            {
                string text;
                if (this != null)
                {
                    int hash = 0;
                    if (this is TransferProtocol.MessageToServer.Authenticate)
                    {
                        TransferProtocol.MessageToServer.Authenticate authenticate = (TransferProtocol.MessageToServer.Authenticate) this;
                        // Seed 0 for Authenticate. With a null password, the first step adds (0 <<
                        // 6) + (0 >> 2) = 0 and leaves just GoldenRatio.
                        hash = 0;
                        // Password is mixed in first and uniqueName last, the reverse of their
                        // declared order. The int sums and shifts can overflow; in an unchecked
                        // context they wrap around.
                        hash = RecordHash.GoldenRatio + ((((text = authenticate._password) != null) ? text.GetHashCode() : 0) + ((hash << 6) + (hash >> 2)));
                        hash = RecordHash.GoldenRatio + ((((text = authenticate._uniqueName) != null) ? text.GetHashCode() : 0) + ((hash << 6) + (hash >> 2)));
                        return hash;
                    }
                    TransferProtocol.MessageToServer.UpdateLog log = (TransferProtocol.MessageToServer.UpdateLog) this;
                    // Seed 1 sets UpdateLog apart from an Authenticate with the same strings: its
                    // first step adds (1 << 6) + (1 >> 2) = 64 + 0 = 64, where Authenticate adds
                    // 0.
                    hash = 1;
                    // xml is mixed first, then filename, following the same reverse order as for
                    // Authenticate.
                    hash = RecordHash.GoldenRatio + ((((text = log._xml) != null) ? text.GetHashCode() : 0) + ((hash << 6) + (hash >> 2)));
                    hash = RecordHash.GoldenRatio + ((((text = log._filename) != null) ? text.GetHashCode() : 0) + ((hash << 6) + (hash >> 2)));
                    return hash;
                }
                // A null receiver hashes to 0.
                return 0;
            }

            /// <summary>
            /// Sealed so that neither case can change the hashing; it passes the F# generic
            /// equality comparer to the structural overload.
            /// </summary>
            public sealed override int GetHashCode()
            {
                return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            /// <summary>
            /// Structural equality. It is false for null, for a value of another type or for a
            /// different tag. Otherwise both strings must match exactly: ordinal, case-sensitive,
            /// and two nulls count as equal.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp)
            {
                if (this != null)
                {
                    TransferProtocol.MessageToServer other = obj as TransferProtocol.MessageToServer;
                    if (other != null)
                    {
                        int thisTag = (this is TransferProtocol.MessageToServer.UpdateLog) ? 1 : 0;
                        int otherTag = (other is TransferProtocol.MessageToServer.UpdateLog) ? 1 : 0;
                        if (thisTag == otherTag)
                        {
                            if (this is TransferProtocol.MessageToServer.Authenticate)
                            {
                                TransferProtocol.MessageToServer.Authenticate authenticate = (TransferProtocol.MessageToServer.Authenticate) this;
                                TransferProtocol.MessageToServer.Authenticate authenticate2 = (TransferProtocol.MessageToServer.Authenticate) other;
                                // The password is checked only when the unique names match.
                                if (string.Equals(authenticate._uniqueName, authenticate2._uniqueName))
                                {
                                    return string.Equals(authenticate._password, authenticate2._password);
                                }
                                return false;
                            }
                            TransferProtocol.MessageToServer.UpdateLog log = (TransferProtocol.MessageToServer.UpdateLog) this;
                            TransferProtocol.MessageToServer.UpdateLog log2 = (TransferProtocol.MessageToServer.UpdateLog) other;
                            // The xml is checked only when the filenames match.
                            if (string.Equals(log._filename, log2._filename))
                            {
                                return string.Equals(log._xml, log2._xml);
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                // A null receiver equals only null.
                return (obj == null);
            }

            /// <summary>
            /// The message as JSON text that names its case and its fields, such as
            /// {"Case":"UpdateLog","filename":"log.xml","xml":"..."}.
            /// </summary>
            public string ToJson
            {
                get
                {
                    // The pattern match picks the Authenticate case; any other instance is an
                    // UpdateLog, by the two-case rule.
                    if (this is TransferProtocol.MessageToServer.Authenticate authenticate)
                    {
                        // Anonymous-type members become JSON property names as written, so the
                        // keys are exactly Case, uniqueName and password, and ofJson reads them by
                        // these case-sensitive names. A null field is written as JSON null.
                        return JsonSerializer.Serialize(new { Case = "Authenticate", uniqueName = authenticate._uniqueName, password = authenticate._password });
                    }
                    TransferProtocol.MessageToServer.UpdateLog log = (TransferProtocol.MessageToServer.UpdateLog) this;
                    return JsonSerializer.Serialize(new { Case = "UpdateLog", filename = log._filename, xml = log._xml });
                }
            }

            /// <summary>
            /// Reads the text that ToJson writes back into the MessageToServer (b) it describes.
            /// </summary>
            public static b ofJson<a, b>(a jsonString)
            {
                // jsonString must be a string at run time: the cast through object throws
                // InvalidCastException for any other type. A null string or malformed JSON makes
                // Parse throw. The using block releases the parsed document, while strings taken
                // out with GetString stay valid after it.
                using (JsonDocument json = JsonDocument.Parse((string)(object)jsonString))
                {
                    JsonElement root = json.RootElement;
                    // A missing "Case" property gives null, which falls to the default branch. A
                    // "Case" value that is neither a string nor null makes GetString throw
                    // InvalidOperationException.
                    string caseName = root.TryGetProperty("Case", out JsonElement caseElement) ? caseElement.GetString() : null;
                    switch (caseName)
                    {
                        // Case names match case-sensitively, so "authenticate" is rejected.
                        // GetProperty throws KeyNotFoundException when a field is absent, and a
                        // JSON null field comes back as a null string.
                        case "Authenticate":
                            // The (b)(object) cast works only when b is MessageToServer or one of
                            // its base types or interfaces.
                            return (b)(object)NewAuthenticate(root.GetProperty("uniqueName").GetString(), root.GetProperty("password").GetString());
                        case "UpdateLog":
                            return (b)(object)NewUpdateLog(root.GetProperty("filename").GetString(), root.GetProperty("xml").GetString());
                        default:
                            // FailWith throws a System.Exception whose message contains the whole
                            // input text; the return is there only to satisfy the return type.
                            return Operators.FailWith<b>("The JSON text names no MessageToServer case: " + jsonString);
                    }
                }
            }

            /// <summary>
            /// Typed IEquatable form, with the same rules as Equals(object, comp) but no type test.
            /// </summary>
            public bool Equals(TransferProtocol.MessageToServer obj)
            {
                if (this != null)
                {
                    if (obj != null)
                    {
                        int thisTag = (this is TransferProtocol.MessageToServer.UpdateLog) ? 1 : 0;
                        int otherTag = (obj is TransferProtocol.MessageToServer.UpdateLog) ? 1 : 0;
                        if (thisTag == otherTag)
                        {
                            if (this is TransferProtocol.MessageToServer.Authenticate)
                            {
                                TransferProtocol.MessageToServer.Authenticate authenticate = (TransferProtocol.MessageToServer.Authenticate) this;
                                TransferProtocol.MessageToServer.Authenticate authenticate2 = (TransferProtocol.MessageToServer.Authenticate) obj;
                                if (string.Equals(authenticate._uniqueName, authenticate2._uniqueName))
                                {
                                    return string.Equals(authenticate._password, authenticate2._password);
                                }
                                return false;
                            }
                            TransferProtocol.MessageToServer.UpdateLog log = (TransferProtocol.MessageToServer.UpdateLog) this;
                            TransferProtocol.MessageToServer.UpdateLog log2 = (TransferProtocol.MessageToServer.UpdateLog) obj;
                            if (string.Equals(log._filename, log2._filename))
                            {
                                return string.Equals(log._xml, log2._xml);
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                return (obj == null);
            }

            /// <summary>
            /// Sealed so that both cases keep one equality rule. A null obj or one of another type
            /// gives false; otherwise it hands over to the typed Equals.
            /// </summary>
            public sealed override bool Equals(object obj)
            {
                TransferProtocol.MessageToServer other = obj as TransferProtocol.MessageToServer;
                if (other != null)
                {
                    return this.Equals(other);
                }
                return false;
            }

            /// <summary>
            /// Case 0 of MessageToServer: a unique name and a password, stored once and exposed
            /// read-only.
            /// </summary>
            [Serializable, SpecialName, DebuggerTypeProxy(typeof(TransferProtocol.MessageToServer.AuthenticateDebugView)), DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class Authenticate : TransferProtocol.MessageToServer
            {
                /// <summary>
                /// Readonly and set only by the constructor; the comparison, hashing, equality and
                /// JSON code above read it directly.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string _uniqueName;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string _password;

                /// <summary>
                /// Internal; callers build this case through NewAuthenticate.
                /// </summary>
                [DebuggerNonUserCode]
                internal Authenticate(string _uniqueName, string _password)
                {
                    this._uniqueName = _uniqueName;
                    this._password = _password;
                }

                /// <summary>
                /// CompilationMapping marks this as field 0 of case 0, which F# reflection uses to
                /// list a case's fields in order.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 0, 0), DebuggerNonUserCode]
                public string uniqueName
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return this._uniqueName;
                    }
                }

                /// <summary>
                /// Field 1 of case 0, after uniqueName.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 0, 1), DebuggerNonUserCode]
                public string password
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return this._password;
                    }
                }
            }

            /// <summary>
            /// Case 1 of MessageToServer: a file name and its XML text, both immutable once built.
            /// </summary>
            [Serializable, SpecialName, DebuggerTypeProxy(typeof(TransferProtocol.MessageToServer.UpdateLogDebugView)), DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class UpdateLog : TransferProtocol.MessageToServer
            {
                /// <summary>
                /// Readonly and set only by the constructor; read directly by the comparison,
                /// hashing, equality and JSON code.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string _filename;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string _xml;

                /// <summary>
                /// Internal; callers build this case through NewUpdateLog.
                /// </summary>
                [DebuggerNonUserCode]
                internal UpdateLog(string _filename, string _xml)
                {
                    this._filename = _filename;
                    this._xml = _xml;
                }

                /// <summary>
                /// Field 0 of case 1.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 1, 0), DebuggerNonUserCode]
                public string filename
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return this._filename;
                    }
                }

                /// <summary>
                /// Field 1 of case 1, after filename.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 1, 1), DebuggerNonUserCode]
                public string xml
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return this._xml;
                    }
                }
            }

            /// <summary>
            /// Debugger proxy named by the DebuggerTypeProxy on Authenticate: the debugger shows
            /// these two properties in place of the hidden raw fields.
            /// </summary>
            [SpecialName]
            internal class AuthenticateDebugView
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal TransferProtocol.MessageToServer.Authenticate _obj;

                [DebuggerNonUserCode]
                public AuthenticateDebugView(TransferProtocol.MessageToServer.Authenticate obj)
                {
                    this._obj = obj;
                }

                [CompilationMapping(SourceConstructFlags.Field, 0, 0), DebuggerNonUserCode]
                public string uniqueName
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return this._obj._uniqueName;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 0, 1), DebuggerNonUserCode]
                public string password
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return this._obj._password;
                    }
                }
            }

            /// <summary>
            /// Debugger proxy for UpdateLog: it exposes filename and xml while the raw fields stay
            /// hidden.
            /// </summary>
            [SpecialName]
            internal class UpdateLogDebugView
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal TransferProtocol.MessageToServer.UpdateLog _obj;

                [DebuggerNonUserCode]
                public UpdateLogDebugView(TransferProtocol.MessageToServer.UpdateLog obj)
                {
                    this._obj = obj;
                }

                [CompilationMapping(SourceConstructFlags.Field, 1, 0), DebuggerNonUserCode]
                public string filename
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return this._obj._filename;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 1, 1), DebuggerNonUserCode]
                public string xml
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return this._obj._xml;
                    }
                }
            }
        }

        /// <summary>
        /// Messages sent to the client, a two-case union of the same shape: TextMessage (tag 0)
        /// holds one string, and LogDelivery (tag 1) holds a file name and XML text. It follows the
        /// same equality, hashing and ordering rule as MessageToServer. It has no JSON form, and
        /// its typed CompareTo holds the ordering itself rather than using a shared helper.
        /// </summary>
        [Serializable, StructLayout(LayoutKind.Auto, CharSet=CharSet.Auto), RequireQualifiedAccess, DebuggerDisplay("{__DebugDisplay(),nq}"), CompilationMapping(SourceConstructFlags.SumType)]
        public abstract class MessageToClient : IEquatable<TransferProtocol.MessageToClient>, IStructuralEquatable, IComparable<TransferProtocol.MessageToClient>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// Internal, so instances come only from NewTextMessage and NewLogDelivery outside this
            /// assembly.
            /// </summary>
            [DebuggerNonUserCode]
            internal MessageToClient()
            {
            }

            /// <summary>
            /// Factory for case 0; it stores the string as given, null included.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            public static TransferProtocol.MessageToClient NewTextMessage(string item)
            {
                return new TransferProtocol.MessageToClient.TextMessage(item);
            }

            [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsTextMessage
            {
                [DebuggerNonUserCode]
                get
                {
                    return (this is TransferProtocol.MessageToClient.TextMessage);
                }
            }

            /// <summary>
            /// Factory for case 1; it stores the file name and XML text unchanged.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
            public static TransferProtocol.MessageToClient NewLogDelivery(string _fileName, string _xml)
            {
                return new TransferProtocol.MessageToClient.LogDelivery(_fileName, _xml);
            }

            [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public bool IsLogDelivery
            {
                [DebuggerNonUserCode]
                get
                {
                    return (this is TransferProtocol.MessageToClient.LogDelivery);
                }
            }

            /// <summary>
            /// 0 for TextMessage and 1 for LogDelivery, the numbering used by every tag check
            /// below.
            /// </summary>
            [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public int Tag
            {
                [DebuggerNonUserCode]
                get
                {
                    return (this is TransferProtocol.MessageToClient.LogDelivery) ? 1 : 0;
                }
            }

            /// <summary>
            /// Debugger display text, using the same F# "%+0.8A" formatting as MessageToServer.
            /// </summary>
            [SpecialName, DebuggerNonUserCode]
            internal object __DebugDisplay()
            {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<TransferProtocol.MessageToClient, string>>(new PrintfFormat<FSharpFunc<TransferProtocol.MessageToClient, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
            }

            /// <summary>
            /// Renders the case name and its fields through F# "%+A" formatting.
            /// </summary>
            public override string ToString()
            {
                return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<TransferProtocol.MessageToClient, string>>(new PrintfFormat<FSharpFunc<TransferProtocol.MessageToClient, string>, Unit, string, string, TransferProtocol.MessageToClient>("%+A")).Invoke(this);
            }

            /// <summary>
            /// Ordering. A null receiver equals null and sorts below any value, and a null obj
            /// sorts below this (1). TextMessage comes before LogDelivery. A TextMessage pair
            /// compares its one string ordinally; a LogDelivery pair compares fileName, then xml.
            /// </summary>
            public int CompareTo(TransferProtocol.MessageToClient obj)
            {
                if (this != null)
                {
                    if (obj != null)
                    {
                        int thisTag = (this is TransferProtocol.MessageToClient.LogDelivery) ? 1 : 0;
                        int otherTag = (obj is TransferProtocol.MessageToClient.LogDelivery) ? 1 : 0;
                        if (thisTag == otherTag)
                        {
                            if (this is TransferProtocol.MessageToClient.TextMessage)
                            {
                                TransferProtocol.MessageToClient.TextMessage message = (TransferProtocol.MessageToClient.TextMessage) this;
                                TransferProtocol.MessageToClient.TextMessage message2 = (TransferProtocol.MessageToClient.TextMessage) obj;
                                // With a single field, the ordinal result is returned directly:
                                // "hi" against "ho" is negative since 'i' (105) is below 'o'
                                // (111).
                                return string.CompareOrdinal(message.item, message2.item);
                            }
                            TransferProtocol.MessageToClient.LogDelivery delivery = (TransferProtocol.MessageToClient.LogDelivery) this;
                            TransferProtocol.MessageToClient.LogDelivery delivery2 = (TransferProtocol.MessageToClient.LogDelivery) obj;
                            // The file name decides unless it ties, in which case xml decides.
                            int result = string.CompareOrdinal(delivery._fileName, delivery2._fileName);
                            if (result < 0)
                            {
                                return result;
                            }
                            if (result > 0)
                            {
                                return result;
                            }
                            return string.CompareOrdinal(delivery._xml, delivery2._xml);
                        }
                        // LogDelivery against TextMessage gives 1 - 0 = 1.
                        return thisTag - otherTag;
                    }
                    return 1;
                }
                if (obj == null)
                {
                    return 0;
                }
                return -1;
            }

            /// <summary>
            /// The cast throws for a non-MessageToClient obj; null passes through and yields 1.
            /// </summary>
            public int CompareTo(object obj)
            {
                return this.CompareTo((TransferProtocol.MessageToClient) obj);
            }

            /// <summary>
            /// Structural comparison with the same ordering as the typed CompareTo, written out
            /// again.
            /// </summary>
            public int CompareTo(object obj, IComparer comp)
            {
                TransferProtocol.MessageToClient other = (TransferProtocol.MessageToClient) obj;
                if (this != null)
                {
                    if (other != null)
                    {
                        int thisTag = (this is TransferProtocol.MessageToClient.LogDelivery) ? 1 : 0;
                        int otherTag = (other is TransferProtocol.MessageToClient.LogDelivery) ? 1 : 0;
                        if (thisTag == otherTag)
                        {
                            if (this is TransferProtocol.MessageToClient.TextMessage)
                            {
                                TransferProtocol.MessageToClient.TextMessage message = (TransferProtocol.MessageToClient.TextMessage) this;
                                TransferProtocol.MessageToClient.TextMessage message2 = (TransferProtocol.MessageToClient.TextMessage) other;
                                return string.CompareOrdinal(message.item, message2.item);
                            }
                            TransferProtocol.MessageToClient.LogDelivery delivery = (TransferProtocol.MessageToClient.LogDelivery) this;
                            TransferProtocol.MessageToClient.LogDelivery delivery2 = (TransferProtocol.MessageToClient.LogDelivery) other;
                            int result = string.CompareOrdinal(delivery._fileName, delivery2._fileName);
                            if (result < 0)
                            {
                                return result;
                            }
                            if (result > 0)
                            {
                                return result;
                            }
                            return string.CompareOrdinal(delivery._xml, delivery2._xml);
                        }
                        return thisTag - otherTag;
                    }
                    return 1;
                }
                if (other == null)
                {
                    return 0;
                }
                return -1;
            }

            /// <summary>
            /// TextMessage seeds 0 and mixes in its one string; LogDelivery seeds 1 and mixes in
            /// xml, then fileName. Each step follows hash = GoldenRatio + fieldHash + (hash
            /// &lt;&lt; 6) + (hash &gt;&gt; 2).
            /// </summary>
            public int GetHashCode(IEqualityComparer comp)
            {
                string text;
                if (this != null)
                {
                    int hash = 0;
                    if (this is TransferProtocol.MessageToClient.TextMessage)
                    {
                        TransferProtocol.MessageToClient.TextMessage message = (TransferProtocol.MessageToClient.TextMessage) this;
                        hash = 0;
                        // With a null item, the sum is GoldenRatio + 0 + 0, so the hash is
                        // GoldenRatio itself.
                        hash = RecordHash.GoldenRatio + ((((text = message.item) != null) ? text.GetHashCode() : 0) + ((hash << 6) + (hash >> 2)));
                        return hash;
                    }
                    TransferProtocol.MessageToClient.LogDelivery delivery = (TransferProtocol.MessageToClient.LogDelivery) this;
                    // Seed 1, so the first step adds 64 where a zero seed would add 0, which sets
                    // this case apart from TextMessage.
                    hash = 1;
                    hash = RecordHash.GoldenRatio + ((((text = delivery._xml) != null) ? text.GetHashCode() : 0) + ((hash << 6) + (hash >> 2)));
                    hash = RecordHash.GoldenRatio + ((((text = delivery._fileName) != null) ? text.GetHashCode() : 0) + ((hash << 6) + (hash >> 2)));
                    return hash;
                }
                // A null receiver hashes to 0.
                return 0;
            }

            /// <summary>
            /// Sealed; it uses the F# generic equality comparer, like MessageToServer.
            /// </summary>
            public sealed override int GetHashCode()
            {
                return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            /// <summary>
            /// False for null, for another type or for a different tag. Otherwise the strings must
            /// match ordinally, with two nulls counted as equal.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp)
            {
                if (this != null)
                {
                    TransferProtocol.MessageToClient other = obj as TransferProtocol.MessageToClient;
                    if (other != null)
                    {
                        int thisTag = (this is TransferProtocol.MessageToClient.LogDelivery) ? 1 : 0;
                        int otherTag = (other is TransferProtocol.MessageToClient.LogDelivery) ? 1 : 0;
                        if (thisTag == otherTag)
                        {
                            if (this is TransferProtocol.MessageToClient.TextMessage)
                            {
                                TransferProtocol.MessageToClient.TextMessage message = (TransferProtocol.MessageToClient.TextMessage) this;
                                TransferProtocol.MessageToClient.TextMessage message2 = (TransferProtocol.MessageToClient.TextMessage) other;
                                return string.Equals(message.item, message2.item);
                            }
                            TransferProtocol.MessageToClient.LogDelivery delivery = (TransferProtocol.MessageToClient.LogDelivery) this;
                            TransferProtocol.MessageToClient.LogDelivery delivery2 = (TransferProtocol.MessageToClient.LogDelivery) other;
                            if (string.Equals(delivery._fileName, delivery2._fileName))
                            {
                                return string.Equals(delivery._xml, delivery2._xml);
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                // A null receiver equals only null.
                return (obj == null);
            }

            /// <summary>
            /// Typed IEquatable form, with the same rules as the structural overload.
            /// </summary>
            public bool Equals(TransferProtocol.MessageToClient obj)
            {
                if (this != null)
                {
                    if (obj != null)
                    {
                        int thisTag = (this is TransferProtocol.MessageToClient.LogDelivery) ? 1 : 0;
                        int otherTag = (obj is TransferProtocol.MessageToClient.LogDelivery) ? 1 : 0;
                        if (thisTag == otherTag)
                        {
                            if (this is TransferProtocol.MessageToClient.TextMessage)
                            {
                                TransferProtocol.MessageToClient.TextMessage message = (TransferProtocol.MessageToClient.TextMessage) this;
                                TransferProtocol.MessageToClient.TextMessage message2 = (TransferProtocol.MessageToClient.TextMessage) obj;
                                return string.Equals(message.item, message2.item);
                            }
                            TransferProtocol.MessageToClient.LogDelivery delivery = (TransferProtocol.MessageToClient.LogDelivery) this;
                            TransferProtocol.MessageToClient.LogDelivery delivery2 = (TransferProtocol.MessageToClient.LogDelivery) obj;
                            if (string.Equals(delivery._fileName, delivery2._fileName))
                            {
                                return string.Equals(delivery._xml, delivery2._xml);
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
                return (obj == null);
            }

            /// <summary>
            /// A null or differently typed obj gives false; otherwise it hands over to the typed
            /// Equals.
            /// </summary>
            public sealed override bool Equals(object obj)
            {
                TransferProtocol.MessageToClient other = obj as TransferProtocol.MessageToClient;
                if (other != null)
                {
                    return this.Equals(other);
                }
                return false;
            }

            /// <summary>
            /// Case 0 of MessageToClient: one immutable string, read through Item.
            /// </summary>
            [Serializable, SpecialName, DebuggerTypeProxy(typeof(TransferProtocol.MessageToClient.TextMessageDebugView)), DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class TextMessage : TransferProtocol.MessageToClient
            {
                /// <summary>
                /// Set once by the constructor; the equality, ordering and hashing code reads it
                /// directly.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string item;

                [DebuggerNonUserCode]
                internal TextMessage(string item)
                {
                    this.item = item;
                }

                /// <summary>
                /// F# reflection treats this as field 0 of case 0.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 0, 0), DebuggerNonUserCode]
                public string Item
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return this.item;
                    }
                }
            }

            /// <summary>
            /// Case 1 of MessageToClient: a file name and its XML text, both immutable.
            /// </summary>
            [Serializable, SpecialName, DebuggerTypeProxy(typeof(TransferProtocol.MessageToClient.LogDeliveryDebugView)), DebuggerDisplay("{__DebugDisplay(),nq}")]
            public class LogDelivery : TransferProtocol.MessageToClient
            {
                /// <summary>
                /// Readonly and set only by the constructor; the comparison and hashing code reads
                /// it directly.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string _fileName;

                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string _xml;

                /// <summary>
                /// Internal; callers build this case through NewLogDelivery.
                /// </summary>
                [DebuggerNonUserCode]
                internal LogDelivery(string _fileName, string _xml)
                {
                    this._fileName = _fileName;
                    this._xml = _xml;
                }

                /// <summary>
                /// Field 0 of case 1.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 1, 0), DebuggerNonUserCode]
                public string fileName
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return this._fileName;
                    }
                }

                /// <summary>
                /// Field 1 of case 1, after fileName.
                /// </summary>
                [CompilationMapping(SourceConstructFlags.Field, 1, 1), DebuggerNonUserCode]
                public string xml
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return this._xml;
                    }
                }
            }

            /// <summary>
            /// Debugger proxy for TextMessage: it shows Item while the raw field stays hidden.
            /// </summary>
            [SpecialName]
            internal class TextMessageDebugView
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal TransferProtocol.MessageToClient.TextMessage _obj;

                [DebuggerNonUserCode]
                public TextMessageDebugView(TransferProtocol.MessageToClient.TextMessage obj)
                {
                    this._obj = obj;
                }

                [CompilationMapping(SourceConstructFlags.Field, 0, 0), DebuggerNonUserCode]
                public string Item
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return this._obj.item;
                    }
                }
            }

            /// <summary>
            /// Debugger proxy for LogDelivery: it shows fileName and xml while the raw fields stay
            /// hidden.
            /// </summary>
            [SpecialName]
            internal class LogDeliveryDebugView
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal TransferProtocol.MessageToClient.LogDelivery _obj;

                [DebuggerNonUserCode]
                public LogDeliveryDebugView(TransferProtocol.MessageToClient.LogDelivery obj)
                {
                    this._obj = obj;
                }

                [CompilationMapping(SourceConstructFlags.Field, 1, 0), DebuggerNonUserCode]
                public string fileName
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return this._obj._fileName;
                    }
                }

                [CompilationMapping(SourceConstructFlags.Field, 1, 1), DebuggerNonUserCode]
                public string xml
                {
                    [DebuggerNonUserCode]
                    get
                    {
                        return this._obj._xml;
                    }
                }
            }
        }
    }
}
