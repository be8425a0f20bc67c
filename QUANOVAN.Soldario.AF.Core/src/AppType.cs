/*
 * Kinds of host application; TmsTask makes Load skip the tmServer settings.
 */
namespace QUANOVAN.Soldario.AF.Core {
	public enum AppType {
		UiApp,
		ConsoleApp,
		TmsTask
	}
}
