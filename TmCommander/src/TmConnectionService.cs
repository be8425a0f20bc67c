/*
 * Owns one TmsConnection, created lazily from the application settings. EnsureConnected builds it
 * on first use and asks it to connect. Closing or disposing drops it, so the next EnsureConnected
 * builds a fresh one.
 */
using System;
using QUANOVAN.Soldario.TmsClient.Misc;
using QUANOVAN.TmCommander.Common;

namespace TmCommander { 
    public class TmConnectionService : IDisposable {
        TmsConnection _connection;

        public TmConnectionService() { } 
         
        /// <summary>
        /// Null before the first EnsureConnected and after closing.
        /// </summary>
        public TmsConnection Connection {
            get
            {
                return _connection;
            }
        }
        
        public TmsConnection EnsureConnected() {
            if (_connection == null) {
                Prepare();
            }
            _connection.EnsureConnected(); 
            return _connection;
        }

        public void CloseConnection() {
            if (_connection != null) {
                _connection.Close();
                _connection = null;
            }
        }

        void Prepare() {
            AppShell lShell = AppShell.Instance;
            AppSettings lSettings = lShell.AppSettings;

            if (_connection != null) {
                _connection.Close(); _connection = null;
            }



            // Pipe and user are read from the settings at creation; changed settings apply only to
            // a new connection.
            _connection = new TmsConnection() {
                Pipe = lSettings.TmsConnectionString,
                User = lSettings.CfsUserName,
            };

        }
        #region IDisposable Members

        public void Dispose() {
            CloseConnection();
        }
        #endregion
    }
}
