/*
 * Shows a splash form for as long as the launcher lives, such as the span of a using block. The
 * constructor creates a SplashController and shows its form at once. Dispose closes the form,
 * passing the optional form to activate, and then disposes the controller.
 */
using System;
using System.Windows.Forms;

namespace QUANOVAN.Soldario.WinForms.Splash
{
    public class SplashLauncher : IDisposable
    {
        private readonly SplashController _controller;
        private Form _activateForm;

        public SplashLauncher()
            : this(null)
        { }

        public SplashLauncher(Form activateForm)
        {
            _activateForm = activateForm;

            _controller = new SplashController();
            
            _controller.ShowForm();
        }

        public void Dispose()
        {
            _controller.CloseForm(_activateForm);
            _controller.Dispose();
            _activateForm = null;
        }
    }
}
