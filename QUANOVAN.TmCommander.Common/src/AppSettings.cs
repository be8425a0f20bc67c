/*
 * Loads and saves application settings in an XML file beside the executable, and signs or verifies
 * a separate config XML file with an enveloped RSA XML signature. AppSettings keeps the document
 * it loaded, so SaveSettings writes values back into that same tree and leaves elements it doesn't
 * handle in place. If no file was loaded, saving starts from an empty root. Init sets only
 * ProcessName and is separate from LoadSettings. CommonFns supplies both file paths and a static
 * key-location switch that SignConfig and VerifyConfig both read, so it must be set the same way
 * for signing and checking.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using QUANOVAN.Soldario.Util.Xml;

namespace QUANOVAN.TmCommander.Common
{
    public class AppSettings
    {
        /// <summary>
        /// Set by LoadSettings, or created by SaveSettings when still null; SaveSettings only edits
        /// known elements in it, so other content of a loaded file is saved back unchanged.
        /// </summary>
        private XmlDocument _doc;

        public bool DebugMode { get; private set; } = false;
        public string TextEditor { get; private set; } = null;
        public string XmlEditor { get; private set; } = null;
        public string ProcessName { get; private set; }
        public bool IsOldUi { get; private set; } = false;
        public string CfsUserName { get; set; } = null;
        public string TmsConnectionString { get; set; } = null;
        public string TmsConnectionInfo { get; set; } = null;
        public bool IsDummy { get; private set; } = false;
        /// <summary>
        /// Fixed at 15 and not read from or written to the settings file.
        /// </summary>
        public int StreamNumMax
        {
            get { return 15; }
        }


        public void Init()
        {
            ProcessName = Assembly.GetEntryAssembly().GetName().Name;
        }

        public void LoadSettings()
        {
            // Cleared first so that a missing file leaves _doc null; properties then keep their
            // current values and the next save starts from an empty root.
            _doc = null;
            string path = CommonFns.SettingsFileFullName;
            if (File.Exists(path))
            {
                var doc = new XmlDocument();
                // A null resolver stops the loader from fetching external DTDs or entities named
                // in the file.
                doc.XmlResolver = null;
                using (FileStream fs = File.OpenRead(path))
                    doc.Load(fs);
                _doc = doc;
                ReadFromDoc();
            }
        }

        private void ReadFromDoc()
        {
            if (_doc == null)
                return;

            XmlNode rootNode;
            XmlNode node;
            string s;

            rootNode = _doc.SelectSingleNode("/root");
            // The document element must be named root; otherwise the message reads
            // "_TmCommander.settings.XML: ERROR".
            if (rootNode == null)
                ThrowFileError("ERROR");

            // DebugMode changes only when the element exists; without it the property keeps its
            // value.
            node = _doc.SelectSingleNode("/root/debugMode");
            if (node != null)
                DebugMode = XmlFns.ReadElement<bool>(node);

            s = null;
            node = rootNode.SelectSingleNode("textEditor");
            if (node != null)
            {
                s = XmlFns.ReadElement(node);
                if (s != null)
                {
                    // Only spaces, CR and LF are trimmed, so a value made of those alone counts as
                    // missing. Example: " {codebase}\tools\ed.exe " trims to
                    // "{codebase}\tools\ed.exe", loses the placeholder to "\tools\ed.exe", loses
                    // the leading separator to "tools\ed.exe", and is joined to the base
                    // directory.
                    s = s.Trim(' ', '\r', '\n');
                    if (s != "")
                    {
                        if (s.IndexOf("{codebase}", StringComparison.Ordinal) != -1)
                        {
                            // Every occurrence of the placeholder is removed, not only a leading
                            // one; the leading separator is stripped because Path.Combine would
                            // otherwise treat the rest as rooted and drop the base directory.
                            s = s.Replace("{codebase}", null).TrimStart('\\', '/');
                            s = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, s);
                        }
                    }
                    else
                        s = null;
                }
            }
            // A missing, empty or blank textEditor falls back to Notepad.exe.
            TextEditor = s ?? "Notepad.exe";

            s = null;
            node = rootNode.SelectSingleNode("xmlEditor");
            if (node != null)
            {
                s = XmlFns.ReadElement(node);
                if (s != null)
                {
                    s = s.Trim(' ', '\r', '\n');
                    if (s != "")
                    {
                        if (s.IndexOf("{codebase}", StringComparison.Ordinal) != -1)
                        {
                            s = s.Replace("{codebase}", null).TrimStart('\\', '/');
                            s = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, s);
                        }
                    }
                    else
                        s = null;
                }
            }
            // Same rules as textEditor, but the fallback is the already resolved TextEditor, so
            // textEditor has to be read first.
            XmlEditor = s ?? TextEditor;

            node = _doc.SelectSingleNode(@"/root/tmConnection");
            if (node != null)
            {
                // Both properties are assigned whenever the element exists, even if an attribute
                // is absent.
                TmsConnectionString = XmlFns.ReadAttribute(node, "connstring");
                CfsUserName = XmlFns.ReadAttribute(node, "user");
            }

            node = _doc.SelectSingleNode(@"/root/tmCommander");
            if (node != null)
            {
                bool b;
                // Each flag is assigned only when TryReadAttribute returns true; otherwise it
                // keeps its current value.
                if (XmlFns.TryReadAttribute<bool>(node, "isDummy", out b))
                    IsDummy = b;
                if (XmlFns.TryReadAttribute<bool>(node, "isOldUi", out b))
                    IsOldUi = b;
            }

        }

        public void SaveSettings()
        {
            if (_doc == null)
            {
                var doc = new XmlDocument();
                // A new document gets an empty root so that WriteToDoc's root lookup finds a node.
                doc.LoadXml("<?xml version='1.0' encoding=\"utf-8\"?><root></root>");
                _doc = doc;
            }

            WriteToDoc();

            string path = CommonFns.SettingsFileFullName;
            _doc.Save(path);
        }

        private void WriteToDoc()
        {
            XmlNode rootNode;
            XmlNode node;

            rootNode = _doc.SelectSingleNode("/root");

            // An existing debugMode element is left unchanged; only a missing one is added,
            // holding 1 or 0.
            node = rootNode.SelectSingleNode(@"debugMode");
            if (node == null)
            {
                node = _doc.CreateElement(@"debugMode");
                node.InnerText = (DebugMode ? "1" : "0");
                rootNode.AppendChild(node);
            }

            node = rootNode.SelectSingleNode(@"tmConnection");
            if (node == null)
            {
                node = _doc.CreateElement(@"tmConnection");
                rootNode.AppendChild(node);
            }
            // The connection attributes and both flags are rewritten on every save; the flags are
            // stored as 1 or 0.
            XmlFns.WriteAttribute(_doc, node, "connstring", TmsConnectionString);
            XmlFns.WriteAttribute(_doc, node, "user", CfsUserName);

            node = rootNode.SelectSingleNode(@"tmCommander");
            if (node == null)
            {
                node = _doc.CreateElement(@"tmCommander");
                rootNode.AppendChild(node);
            }
            XmlFns.WriteAttribute<int>(_doc, node, "isDummy", (IsDummy ? 1 : 0));
            XmlFns.WriteAttribute<int>(_doc, node, "isOldUi", (IsOldUi ? 1 : 0));
        }

        private void ThrowFileError(string text)
        {
            // The message is prefixed with the settings file's short name.
            throw new Exception(string.Format("{0}: {1}", CommonFns.SettingsFileName, text));
        }
    }


    /// <summary>
    /// Chooses where the signing and checking key comes from: a named key container in the crypto
    /// provider, or the public key placed in the signature's KeyInfo.
    /// </summary>
    public enum PublicKeyLocation
    {
        SystemStore = 0,
        ConfigFile = 1,
    }


    public static class CommonFns
    {
        /// <summary>
        /// Both files are looked up in the application base directory, not in the current working
        /// directory.
        /// </summary>
        public const string ConfigFileName = @"_TmCommander.XML";
        public const string SettingsFileName = @"_TmCommander.settings.XML";

        /// <summary>
        /// Static and process-wide; it must hold the same value when a file is signed and when it
        /// is verified.
        /// </summary>
        public static PublicKeyLocation PublicKeyLocation
        {
            get { return msPublicKeyLocation; }
            set { msPublicKeyLocation = value; }
        }

        public static string ConfigFileFullName
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigFileName); }
        }

        public static string SettingsFileFullName
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SettingsFileName); }
        }

        public static void SignConfig()
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            // Whitespace handling is the same here and in VerifyConfig, so both canonicalize the
            // same tree; if they differed, the digests would not match.
            doc.PreserveWhitespace = false;
            doc.Load(ConfigFileFullName);

            // An earlier signature is removed before signing, so signing again leaves exactly one
            // Signature element.
            XmlNode signNode = XmlFns.FindFirstElement(doc, "Signature");
            if (signNode != null)
                doc.DocumentElement.RemoveChild(signNode);

            System.Security.Cryptography.RSACryptoServiceProvider key;
            if (msPublicKeyLocation.Equals(PublicKeyLocation.SystemStore))
            {
                var cp = new System.Security.Cryptography.CspParameters();
                // A provider opened with a container name uses the key pair stored in that
                // container, or creates one if the container is empty.
                cp.KeyContainerName = "QUANOVAN_SOLDARIO_RSA_KEY";
                key = new System.Security.Cryptography.RSACryptoServiceProvider(cp);
            }
            else
            {
                key = new System.Security.Cryptography.RSACryptoServiceProvider();
            }

            var signedXml = new System.Security.Cryptography.Xml.SignedXml(doc);
            signedXml.SigningKey = key;
            System.Security.Cryptography.Xml.XmlDsigEnvelopedSignatureTransform trans
                = new System.Security.Cryptography.Xml.XmlDsigEnvelopedSignatureTransform();
            System.Security.Cryptography.Xml.Reference refer = new System.Security.Cryptography.Xml.Reference();
            // An empty Uri references the whole document; the enveloped transform leaves the
            // Signature element out of the digest, so appending it afterwards keeps the signature
            // valid.
            refer.Uri = "";
            refer.AddTransform(trans);
            signedXml.AddReference(refer);
            signedXml.ComputeSignature();

            // KeyInfo is not part of SignedInfo, so setting it after ComputeSignature does not
            // change the computed value.
            if (msPublicKeyLocation.Equals(PublicKeyLocation.ConfigFile))
            {
                System.Security.Cryptography.Xml.KeyInfo keyInfo = new System.Security.Cryptography.Xml.KeyInfo();
                keyInfo.AddClause(new System.Security.Cryptography.Xml.RSAKeyValue(key));
                signedXml.KeyInfo = keyInfo;
            }

            signNode = signedXml.GetXml();
            // ImportNode is needed because the element from GetXml belongs to a different owner
            // document.
            doc.DocumentElement.AppendChild(doc.ImportNode(signNode, true));
            doc.Save(ConfigFileFullName);
        }

        public static bool VerifyConfig()
        {
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.PreserveWhitespace = false;
            doc.Load(ConfigFileFullName);

            XmlNode signNode = XmlFns.FindFirstElement(doc, "Signature");
            // An unsigned file counts as not verified rather than raising an error.
            if (signNode == null)
                return false;

            var signedXml = new System.Security.Cryptography.Xml.SignedXml(doc);
            signedXml.LoadXml((XmlElement)signNode);

            if (msPublicKeyLocation.Equals(PublicKeyLocation.SystemStore))
            {
                var cp = new System.Security.Cryptography.CspParameters();
                cp.KeyContainerName = "QUANOVAN_SOLDARIO_RSA_KEY";
                var key = new System.Security.Cryptography.RSACryptoServiceProvider(cp);

                return signedXml.CheckSignature(key);
            }
            else if (signedXml.KeyInfo != null && signedXml.KeyInfo.Count > 0)
            {
                // With no key argument, CheckSignature uses the key carried in the signature's
                // KeyInfo; if KeyInfo is empty, the method returns false.
                return signedXml.CheckSignature();
            }
            return false;
        }

        public static void ff()
        {
            System.Security.Cryptography.CspParameters cp = new System.Security.Cryptography.CspParameters();
            cp.KeyContainerName = "QUANOVAN_SOLDARIO_RSA_KEY";
            System.Security.Cryptography.RSACryptoServiceProvider key1 = new System.Security.Cryptography.RSACryptoServiceProvider(cp);
            System.Security.Cryptography.RSAParameters rp = key1.ExportParameters(true);
        }


        /// <summary>
        /// Defaults to the named key container.
        /// </summary>
        private static PublicKeyLocation msPublicKeyLocation = PublicKeyLocation.SystemStore;
    }
}
