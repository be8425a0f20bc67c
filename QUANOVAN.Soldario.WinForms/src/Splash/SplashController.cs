using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace QUANOVAN.Soldario.WinForms.Splash
{
	/// <summary>
	/// One splash form at a time runs on its own STA thread with its own message loop. The opacity
	/// step is positive while fading in and negative while fading out.
	/// </summary>
	public class SplashController : IDisposable 
	{
		private const int TIMER_INTERVAL = 100;

		private static SplashController msSingleton;
        private static SplashImageService msSplashImageService;

		private Form _form;
		private Thread _thread;
		private System.Windows.Forms.Timer _timer;
        private SplashImageService _imageService;
        private readonly bool _isSelfImageService;

		/// <summary> Если открыт, то здесь instance класса </summary>
		public static SplashController Singleton { get { return msSingleton; } }

		/// <summary> Открыть форму, если ещё не сделано. </summary>
		/// <param name="showForm">Следует ли открыть форму?</param>
		public static SplashController OpenSingleton(bool showForm)
		{
			if (msSingleton == null)
			{
				// The shared image service is kept across close and reopen, and Dispose never
				// frees it because _isSelfImageService is false.
				if (msSplashImageService == null) msSplashImageService = new SplashImageService();
				msSingleton = new SplashController(msSplashImageService);
			}

			if (showForm) msSingleton.ShowForm();

			return msSingleton;
		}

        /// <summary> Закрыть форму и ликвидировать объект. </summary>
		public static void CloseSingleton(Form activateForm)
		{
			if (msSingleton != null)
			{
				msSingleton.CloseForm(activateForm);
				
                msSingleton.Dispose();
				// Clearing the field lets the next OpenSingleton build a new controller.
				msSingleton = null;
			}
		}

        /// <summary>
        /// Проверяет наличие одного экземпляра - singleton контроллера
        /// </summary>
        public static bool IsSingletonExists()
        {
            return !(msSingleton == null);
        }

        /// <summary>Speed of opacity increment</summary>
        private double _opacityIncrement = 0.1;

        ///<summary>Speed of opacity decrement </summary>
        private double _opacityDecrement = 0.2;
        private double _currOpacityIncrement;

        public SplashController() 
        {
            _imageService = new SplashImageService();
            _isSelfImageService = true;
        }

		internal SplashController(SplashImageService splashImageService) 
		{
			_imageService = splashImageService;
			_isSelfImageService = false;
		}

		public void ShowForm()
		{
			if (_form == null)
			{
				_currOpacityIncrement = _opacityIncrement;

				_thread = new Thread(new ThreadStart(ThreadStartHandler));
				_thread.IsBackground = true;
				_thread.SetApartmentState(ApartmentState.STA);
				_thread.Start();

				//Если форма не создана, то делаем паузу
				while (_form == null || !_form.IsHandleCreated)
					Thread.Sleep(TIMER_INTERVAL);
			}
		}

		public void CloseForm(Form activateForm)
		{
			// The positive-step check makes a second close, for example after a double-click, do
			// nothing.
			if (_form != null && !_form.IsDisposed && _currOpacityIncrement > 0)
			{
				//форма используется?
				if (activateForm != null)
				{
					MethodInvoker methodInvoker = delegate { activateForm.Activate(); };

					// The form may belong to another UI thread, so Activate runs on that form's
					// thread.
					if (activateForm.InvokeRequired)
						activateForm.Invoke(methodInvoker);
					else
						methodInvoker();
				}

				// The step turns negative, so the timer fades the form out. With 0.2 per 100 ms
				// tick, a fully opaque form is gone in about 0.5 s.
				_currOpacityIncrement = -_opacityDecrement;
			}
		}

		private void ThreadStartHandler()
		{
			try
			{
				CreateForm();

				// The WinForms timer ticks on this thread's message loop, so the ticks touch _form
				// without invoking.
				_timer = new System.Windows.Forms.Timer();
				_timer.Interval = TIMER_INTERVAL;
				_timer.Tick += new EventHandler(_timer_Tick);
				_timer.Start();

				Application.Run(_form);
			}
			finally
			{
				// The fields are cleared after the loop ends, which lets ShowForm start again.
				_timer = null;
				_thread = null;
				_form = null;
			}
		}

		private void CreateForm()
		{
			_form = new Form();
			// Pixels of the back colour show through, so image areas with that colour become
			// see-through.
			_form.TransparencyKey = _form.BackColor;
			_form.FormBorderStyle = FormBorderStyle.None;
			_form.StartPosition = FormStartPosition.CenterScreen;
			_form.Opacity = 0;
			_form.TopMost = true;
            _form.ShowInTaskbar = false;
            _form.ControlBox = false; 
			_form.BackgroundImage = _imageService.GetNextImage();
			_form.BackgroundImageLayout = ImageLayout.None;

			// The form is locked to the first image's size, so later frames should have the same
			// dimensions.
			_form.MaximumSize = _form.BackgroundImage.Size;
			_form.MinimumSize = _form.BackgroundImage.Size;
			_form.DoubleClick += new EventHandler(_form_DoubleClick);
		}

		private void _timer_Tick(object sender, EventArgs e)
		{
			if (_currOpacityIncrement > 0)
			{
				// Starting from 0 in steps of 0.1, full opacity takes about 10 ticks, or 1 s. The
				// image advances on every fade-in tick, even once the form is fully opaque.
				if (_form.Opacity < 1) _form.Opacity += _currOpacityIncrement;

				_form.BackgroundImage = _imageService.GetNextImage();
			}
			else
			{
				if (_form.Opacity > 0)
					_form.Opacity += _currOpacityIncrement;
				else
				{
					_timer.Stop();
					// Closing the main form ends Application.Run, and the finally block then runs.
					_form.Close();
				}
			}
		}

		private void _form_DoubleClick(object sender, EventArgs e)
		{
			CloseForm(null);
		}

		public void Dispose()
		{
			// The form fades out on its own thread, which paints the images until it ends.
			var thread = _thread;
			if (thread != null) thread.Join();

			if (_isSelfImageService)
			{
				if (_imageService != null) { _imageService.Dispose(); _imageService = null; }
			}
		}
	}
}
