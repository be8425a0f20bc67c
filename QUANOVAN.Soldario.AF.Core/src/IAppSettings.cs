/*
 * Read-only view of the values that AppSettingsBase loads from _AF.xml, including the SQL template
 * lookup.
 */
namespace QUANOVAN.Soldario.AF.Core {
	public interface IAppSettings {
		bool DebugMode { get; }

		string TextEditor { get; }
		string XmlEditor { get; }

		string ProcessName { get; }

		string TmcServerName { get; }
		string TmcPipeName { get; }

		string ConnectionString { get; }
		string UserId { get; }
		bool UsesLoginForm { get; }

		bool GetSqlTemplate(string pTemplateId, out string pTemplate);

	}

}
