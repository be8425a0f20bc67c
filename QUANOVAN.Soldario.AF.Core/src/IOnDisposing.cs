/*
 * Callback that AppShellBase.Dispose invokes on registered services.
 */
namespace QUANOVAN.Soldario.AF.Core {
	public interface IOnDisposing {
		void OnDisposing();
	}
}
