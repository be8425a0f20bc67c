/*
 * Loads application settings from the _AF.xml configuration into fields that are exposed through
 * IAppSettings. Load() gets the stream from ConfFns.FindFile and passes the parsed document to
 * Load(XmlDocument). That method reads, in order, the debug flag, the editor paths, the selected
 * tmServer config, the selected targetDb config and the active SQL templates of the section named
 * at construction, then hands that section to LoadSectionCustom. ReadLooseFile,
 * WriteDoc_TmConnectionString and WriteLooseFile form a separate cycle: read the file from the
 * application folder, write the current server and pipe into the selected config, then save it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using QUANOVAN.Soldario.AF.Core.Conf;
using QUANOVAN.Soldario.Util.Xml;

namespace QUANOVAN.Soldario.AF.Core {
	public class AppSettingsBase : IAppSettings {
		private readonly AppType mAppType;
		private readonly string mSectionName;
		private       string mProcessName;
		private bool mDebugMode = false;
		private string mTextEditor = null;
		private string mXmlEditor = null;
		private string mTmcServerName;
		private string mTmcPipeName;
		private string mConnectionString;
		private string mUserId;
		private bool mUsesLoginForm;
		private readonly Dictionary<string, string> mSqlTemplates = new Dictionary<string, string>();

		public AppSettingsBase(AppType pAppType, string pSectionName) {
			mAppType = pAppType;
			mSectionName = pSectionName;
			// Defaults to the entry assembly's name; callers can overwrite it through the
			// ProcessName setter.
			mProcessName =  Assembly.GetEntryAssembly().GetName().Name;
		}

		/// <summary>
		/// "." names the local machine. Load skips the tmServer element for TmsTask apps, so these
		/// values survive Load whether this is called before or after it.
		/// </summary>
		public void Setup4TmsTask(string pTmcPipeName) {
			mTmcServerName = ".";
			mTmcPipeName = pTmcPipeName;
		}

		#region IAppSettings
		public bool DebugMode {
			get { return mDebugMode; }
		}

		public string TextEditor {
			get { return mTextEditor; }
		}

		public string XmlEditor {
			get { return mXmlEditor; }
		}

		public string ProcessName {
			get { return mProcessName; }
			set { mProcessName = value; }
		}

		public AppType AppType {
			get { return mAppType; }
		}

		public bool IsConsoleApp {
			// TmsTask counts as a console app as well as ConsoleApp.
			get { return mAppType == AppType.ConsoleApp || mAppType == AppType.TmsTask; }
		}

		public string SectionName {
			get { return mSectionName; }
		}

		public string TmcServerName {
			get { return mTmcServerName; }
			protected set { mTmcServerName = value; }
		}

		public string TmcPipeName {
			get { return mTmcPipeName; }
			protected set { mTmcPipeName = value; }
		}

		public string ConnectionString {
			get { return mConnectionString; }
			set { mConnectionString = value; }
		}

		public string UserId {
			get { return mUserId; }
		}

		public bool UsesLoginForm {
			get { return mUsesLoginForm; }
		}
		#endregion

		#region Protected Methods
		protected virtual void LoadSectionCustom(XmlNode pSectionNode) {}
		#endregion

		#region Load XML
		public virtual void Load() {
			Stream lInput = ConfFns.FindFile("_AF.xml");
			if (lInput == null) throw new Exception("_AF.xml not found");

			XmlDocument lDoc = new XmlDocument();
			// Without a resolver, the document's external DTDs and entities are not fetched while
			// loading.
			lDoc.XmlResolver = null;
			using (lInput)
				lDoc.Load(lInput);

			Load(lDoc);
		}

		public virtual void Load(XmlDocument pDoc) {
			// _AF.xml
			XmlNode lRootNode = pDoc.SelectSingleNode("/root");

			XmlNode lXmlNode = pDoc.SelectSingleNode("/root/debugMode");
			// If the element is absent, DebugMode keeps its default of false.
			if (lXmlNode != null)
				mDebugMode = XmlFns.ReadElement<bool>(lXmlNode);

			string lText = null;
			lXmlNode = lRootNode.SelectSingleNode("textEditor");
			if (lXmlNode != null) {
				lText = XmlFns.ReadElement(lXmlNode);
				if (lText != null) {
					// Whitespace-only text counts as absent, so the default below applies.
					if (lText.Trim() == "") lText = null;
					else if (lText.IndexOf("{codebase}", StringComparison.Ordinal) != -1) {
						// The marker and a leading separator are removed, and the rest is joined to the
						// application folder: "{codebase}\tools\ed.exe" becomes BaseDirectory +
						// "tools\ed.exe".
						lText = lText.Replace("{codebase}", null).TrimStart('\\', '/');
						lText = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, lText);
					}
				}
			}
			mTextEditor = lText ?? "Notepad.exe";
			
			lText = null;
			lXmlNode = lRootNode.SelectSingleNode("xmlEditor");
			if (lXmlNode != null) {
				lText = XmlFns.ReadElement(lXmlNode);
				if (lText != null) {
					if (lText.Trim() == "") lText = null;
					else if (lText.IndexOf("{codebase}", StringComparison.Ordinal) != -1) {
						lText = lText.Replace("{codebase}", null).TrimStart('\\', '/');
						lText = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, lText);
					}
				}
			}
			// The XML editor falls back to the already resolved text editor, which is why the text
			// editor must be read first.
			mXmlEditor = lText ?? mTextEditor;

			// _Main
			if (mAppType != AppType.TmsTask) {
				lXmlNode = pDoc.SelectSingleNode("/root/tmServer");
				if (lXmlNode != null) {
					// configId picks one of the config children; the first child whose id matches
					// wins. If none matches, server and pipe keep their earlier values.
					int lConfigId = XmlFns.ReadAttribute<int>(lXmlNode, "configId");
					XmlNodeList lConfigNodes = lXmlNode.SelectNodes("config");
					XmlNode lFoundConfigNode = null;
					foreach (XmlNode lConfigNode in lConfigNodes) {
						var lId = XmlFns.ReadAttribute<int>(lConfigNode, "id");
						if (lId == lConfigId) {
							lFoundConfigNode = lConfigNode;
							break;
						}
					}
					if (lFoundConfigNode != null) {
						mTmcServerName = XmlFns.ReadAttribute(lFoundConfigNode, "server");
						mTmcPipeName = XmlFns.ReadAttribute(lFoundConfigNode, "pipe");
					}
				}
			}

			// targetDb
			lXmlNode = pDoc.SelectSingleNode("/root/targetDb");
			if (lXmlNode != null) {
				int lConfigId = XmlFns.ReadAttribute<int>(lXmlNode, "configId");
				XmlNodeList lConfigNodes = lXmlNode.SelectNodes("config");
				XmlNode lFoundXmlNode = null;
				// find node
				foreach (XmlNode lConfigNode in lConfigNodes) {
					int lId = XmlFns.ReadAttribute<int>(lConfigNode, "id");
					if (lId == lConfigId) {
						lFoundXmlNode = lConfigNode;
						break;
					}
				}
				// Unlike tmServer, a targetDb element without a matching config is a hard error.
				if (lFoundXmlNode == null)
					throw new Exception("App settings: XML wrong");

				// connectionString
				mUsesLoginForm = XmlFns.ReadAttribute<bool>(lFoundXmlNode, "usesLoginForm");
				// UserId is read only when the login form is used, so it stays null otherwise.
				if (mUsesLoginForm)
					mUserId = XmlFns.ReadAttribute(lFoundXmlNode, "UserId");
				lXmlNode = lFoundXmlNode.SelectSingleNode("connection");
				// The chosen config must have a connection child; its text becomes the whole
				// connection string.
				mConnectionString = lXmlNode.InnerText;
			}

			// SectionName is used directly as an XPath step, so it must be a valid element name.
			lXmlNode = lRootNode.SelectSingleNode("sections/" + mSectionName);
			if (lXmlNode != null) {
				// sql templates for current section
				XmlNodeList lNl = lXmlNode.SelectNodes("sqlTemplates/sqlTemplate");
				foreach (XmlNode lNode in lNl) {
					bool lActive = XmlFns.ReadActiveFlag(lNode);
					if (lActive) {
						string lId = XmlFns.ReadAttribute(lNode, "name");
						// Dictionary.Add throws on a repeated name, so two active templates with
						// one name throw, and so does a second Load on the same instance.
						mSqlTemplates.Add(lId, lNode.InnerText);
					}
				}

				// invoke custom loader
				LoadSectionCustom(lXmlNode);
			}
		}

		/// <summary>
		/// For an unknown id, this returns false and sets the template to null.
		/// </summary>
		public bool GetSqlTemplate(string pTemplateId, out string pTemplate) {
			return mSqlTemplates.TryGetValue(pTemplateId, out pTemplate);
		}

		#endregion

		/// <summary>
		/// Unlike Load, this reads only the loose file in the application folder, with no
		/// embedded-resource fallback.
		/// </summary>
		public XmlDocument ReadLooseFile() {
			string lFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "_AF.xml");
			if (!File.Exists(lFileName))
				throw new Exception("_AF.xml not found");
			Stream lInput = File.OpenRead(lFileName);
			if (lInput == null)
				throw new Exception("_AF.xml Open ERROR");
			XmlDocument lDoc = new XmlDocument();
			lDoc.XmlResolver = null;
			using (lInput)
				lDoc.Load(lInput);
			
			return lDoc;
		}

		public void WriteLooseFile(XmlDocument doc) {
			string lFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "_AF.xml");
			// Overwrites _AF.xml in the application folder.
			doc.Save(lFileName);
		}

		/// <summary>
		/// Throws if tmServer or its selected config is missing. It writes the current field
		/// values, so set them first with Setup4TmsTask or the protected setters.
		/// </summary>
		public void WriteDoc_TmConnectionString(XmlDocument doc) {
			XmlNode lRootNode = doc.SelectSingleNode("/root/tmServer");
			if (lRootNode == null) throw new Exception("_AF.xml ERROR");
			int lConfigId = XmlFns.ReadAttribute<int>(lRootNode, "configId");
			XmlNodeList lConfigNodes = lRootNode.SelectNodes("config");
			XmlNode lFoundTmConfigNode = null;
			foreach (XmlNode lConfigNode in lConfigNodes) {
				int lId = XmlFns.ReadAttribute<int>(lConfigNode, "id");
				if (lId == lConfigId) {
					lFoundTmConfigNode = lConfigNode;
					break;
				}
			}
			if (lFoundTmConfigNode == null) throw new Exception("_AF.xml ERROR");
			XmlFns.WriteAttribute(doc, lFoundTmConfigNode, "server", mTmcServerName);
			XmlFns.WriteAttribute(doc, lFoundTmConfigNode, "pipe", mTmcPipeName);
		}
	}
}
