using System;
using System.Globalization;
using System.Xml;

namespace QUANOVAN.Soldario.Util.Xml {
	/// <summary>
	/// Reading and writing of element text and attributes. Values are written and read with the
	/// invariant culture; booleans read "1"/"0" as well as "true"/"false".
	/// </summary>
	public static class XmlFns {
		public static string ReadElement(XmlNode pNode) {
			return pNode.InnerText;
		}

		public static T ReadElement<T>(XmlNode pNode) {
			return ConvertTo<T>(pNode.InnerText.Trim());
		}

		/// <summary>
		/// Null when the attribute is missing.
		/// </summary>
		public static string ReadAttribute(XmlNode pNode, string pName) {
			XmlAttribute lAttr = pNode.Attributes[pName];
			return (lAttr == null) ? null : lAttr.Value;
		}

		public static T ReadAttribute<T>(XmlNode pNode, string pName) {
			return ReadAttribute<T>(pNode, pName, default(T));
		}

		public static T ReadAttribute<T>(XmlNode pNode, string pName, T pDefault) {
			T lValue;
			return TryReadAttribute<T>(pNode, pName, out lValue) ? lValue : pDefault;
		}

		/// <summary>
		/// False when the attribute is missing; text that does not convert to T throws.
		/// </summary>
		public static bool TryReadAttribute<T>(XmlNode pNode, string pName, out T pValue) {
			string lText = ReadAttribute(pNode, pName);
			if (lText == null) {
				pValue = default(T);
				return false;
			}
			pValue = ConvertTo<T>(lText);
			return true;
		}

		/// <summary>
		/// Sets the attribute, adding it to the node when it is missing.
		/// </summary>
		public static void WriteAttribute(XmlDocument pDoc, XmlNode pNode, string pName, string pValue) {
			XmlAttribute lAttr = pNode.Attributes[pName];
			if (lAttr == null) {
				lAttr = pDoc.CreateAttribute(pName);
				pNode.Attributes.Append(lAttr);
			}
			lAttr.Value = pValue;
		}

		public static void WriteAttribute<T>(XmlDocument pDoc, XmlNode pNode, string pName, T pValue) {
			WriteAttribute(pDoc, pNode, pName, Convert.ToString(pValue, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// The first element named pLocalName in document order, whatever its namespace; null when
		/// there is none.
		/// </summary>
		public static XmlNode FindFirstElement(XmlNode pNode, string pLocalName) {
			foreach (XmlNode lChild in pNode.ChildNodes) {
				if (lChild.NodeType != XmlNodeType.Element) continue;
				if (lChild.LocalName == pLocalName) return lChild;
				XmlNode lFound = FindFirstElement(lChild, pLocalName);
				if (lFound != null) return lFound;
			}
			return null;
		}

		/// <summary>
		/// The "active" attribute of a node; a node without it is active.
		/// </summary>
		public static bool ReadActiveFlag(XmlNode pNode) {
			return ReadAttribute<bool>(pNode, "active", true);
		}

		private static T ConvertTo<T>(string pText) {
			if (typeof(T) == typeof(bool)) {
				string lText = pText.Trim();
				if (lText == "1") return (T)(object)true;
				if (lText == "0") return (T)(object)false;
				return (T)(object)bool.Parse(lText);
			}
			return (T)Convert.ChangeType(pText, typeof(T), CultureInfo.InvariantCulture);
		}
	}
}
