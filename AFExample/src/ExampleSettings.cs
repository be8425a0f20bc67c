using System.Xml;
using QUANOVAN.Soldario.AF.Core;
using QUANOVAN.Soldario.Util.Xml;

namespace AFExample
{
	/// <summary>
	/// The settings of _AF.xml, with the colour its section adds and a way to change the server.
	/// </summary>
	public class ExampleSettings : AppSettingsBase
	{
		public const string SECTION_NAME = "example";

		private string mColorName;

		public ExampleSettings() : base(AppType.UiApp, SECTION_NAME) {}

		public string ColorName
		{
			get { return mColorName; }
		}

		public void SetTmServer(string pServerName, string pPipeName)
		{
			TmcServerName = pServerName;
			TmcPipeName = pPipeName;
		}

		protected override void LoadSectionCustom(XmlNode pSectionNode)
		{
			XmlNode lNode = pSectionNode.SelectSingleNode("color");
			if (lNode != null)
				mColorName = XmlFns.ReadElement(lNode);
		}
	}
}
