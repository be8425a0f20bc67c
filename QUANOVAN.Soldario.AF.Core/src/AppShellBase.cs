/*
 * Holds a service registry keyed by Type, and exposes the most recently constructed shell through
 * the static Instance. Setting Settings also registers the value under the IAppSettings key.
 * Dispose runs ProtectedDispose once, then notifies every registered service that implements
 * IOnDisposing.
 */
using System;
using System.Collections.Generic;

namespace QUANOVAN.Soldario.AF.Core {
	public class AppShellBase : IAppShell, IDisposable {
		private static AppShellBase msInstance;
		private readonly Dictionary<Type, Object> mServices = new Dictionary<Type, Object>();
		private IAppSettings mSettings;
		private bool mDisposed = false;

		public static AppShellBase Instance {
			get { return msInstance; }
		}

		public AppShellBase() {
			// Each new shell replaces the previous one as Instance.
			msInstance = this;
		}

		public IAppSettings Settings {
			get { return mSettings; }
			set {
				// Registration comes first, so a second assignment throws on the duplicate key and
				// leaves mSettings unchanged.
				AddService<IAppSettings>(value);
				mSettings = value;
			}
		}
		
		public void AddService(Object pService) {
			// The key is the runtime class, so FindService for an interface will not find the
			// service.
			mServices.Add(pService.GetType(), pService);
		}

		public TService AddService<TService>(Object pService) {
			mServices.Add(typeof(TService), pService);
			// The cast throws if the object is not a TService.
			return (TService)pService;
		}

		public void AddService(Type pKey, Object pService) {
			mServices.Add(pKey, pService);
		}

		public TService FindService<TService>() where TService : class {
			Object lService;
			if (mServices.TryGetValue(typeof(TService), out lService))
				return (TService)lService;
			return null;
		}

		#region Dispose
		public void Dispose() {
			if (mDisposed) return;
			mDisposed = true;

			ProtectedDispose();
			foreach (var lSrv in mServices) {
				IOnDisposing lServiceAware = lSrv.Value as IOnDisposing;
				if (lServiceAware != null)
					lServiceAware.OnDisposing();
			}
		}

		protected virtual void ProtectedDispose() {}
		#endregion

	}
}
