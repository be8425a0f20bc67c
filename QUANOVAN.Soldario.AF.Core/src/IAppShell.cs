/*
 * Service registry contract with settings access, implemented by AppShellBase.
 */
using System;

namespace QUANOVAN.Soldario.AF.Core {
	public interface IAppShell {
		IAppSettings Settings { get; }

		TService AddService<TService>(Object pService) ;

		void AddService(Object pService) ;

		void AddService(Type pKey, Object pService) ;

		TService FindService<TService>() where TService : class;
	}
}
