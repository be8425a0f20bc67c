/*
 * Holds the live view of one controlled object in a power restriction group. Its fixed identity
 * comes from the configuration and constructor; its state, power, failure message and
 * off-allowance are refreshed through WriteValues. Query results are first staged in the Qr*
 * members and become visible only when WriteValues applies them for the reported state.
 * PropertyChanged goes through the main form via ControlFns.BeginInvoke, while ObjectStateChanged
 * is raised directly on the caller's thread. SetMemPower and GetMemPower keep a separate power
 * snapshot used for logging.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QUANOVAN.Soldario.TmsClient.HiLevel;
using QUANOVAN.Soldario.TmsClient.Wraps;
using QUANOVAN.Soldario.Util;
using QUANOVAN.Soldario.Util.ComponentModel;
using QUANOVAN.Soldario.WinForms;

namespace TmCommander.Model
{
    // Объект Power Restriction группы команд
    public class RestrItem : INotifyPropertyChanged
    {
        #region Инициализация

        internal static IComparer<RestrItem> GetComparer(PropertyDescriptor pProp, ListSortDirection pDirection)
        {
            return new PropComparer<RestrItem>(pProp, pDirection);
        }

        /// <summary>
        /// Raised with the new state straight from the ObjectState setter, before the
        /// PropertyChanged notification is handed to the form.
        /// </summary>
        public delegate void ObjectStateChangedEventHandler(RestrItem pSender, ObjectState pNewValue);
        public event ObjectStateChangedEventHandler ObjectStateChanged;

        readonly RestrItemConf mConf; // Конфигурация команды
        readonly int mRestrNum; // Номер Power Restriction
        readonly String mRestrName1; // Наименование участка Power Restriction
        readonly String mRestrName2; // Наименование объекта Power Restriction 
        readonly int mNumInRestr; // Номер в Power Restriction

        ObjectState mObjectState; //Состояние объекта

        String mObjectName; // Имя объекта
        String mMessage; // Сообщение о неудачной модификации состояния объекта

        /// <summary>
        /// Guards only _power: the Power setter writes under it and GetPower reads under it.
        /// </summary>
        readonly object mSyncRoot = new object();
        double? _power;
        /// <summary>
        /// Power from configuration or the latest query, applied to Power by WriteValues. It stays
        /// null when the configured power is not positive and QrPower has not been set.
        /// </summary>
        double? _qrPower;
        /// <summary>
        /// Power snapshot for logging; it stays 0 until SetMemPower is called.
        /// </summary>
        double _memPower;

        AllowanceResult _allowOffKz;
        string _allowOffRawText;
        string _allowOffFormattedText;


        private void OnObjectStateChanged()
        {
            // Copying the delegate to a local means a concurrent unsubscribe cannot make it null
            // between the check and the call.
            var d = ObjectStateChanged;
            if (d == null) return;
            d(this, mObjectState);
        }

        public RestrItem(RestrItemConf pConf, int pRestrNum, String pRestrName1, String pRestrName2, int pNumInRestr)
        {
            mConf = pConf;
            mRestrNum = pRestrNum;
            mRestrName1 = pRestrName1;
            mRestrName2 = pRestrName2;
            mNumInRestr = pNumInRestr;
            // Starts as Undefined, so an On state before any query stores an allowance shows no
            // blocked image.
            QrAllowOffKz = AllowanceResult.Undefined;

            // The default display name is the command tag id text; the public ObjectName setter
            // can replace it later.
            mObjectName = mConf.CommandTagId.ToString();

            // A configured power of 0 or less leaves _qrPower null. For example, configured Power
            // 15 gives Power 15 after WriteValues(On, ...), while 0 leaves Power null and GetPower
            // returning 0.
            if (mConf.Power > 0)
                _qrPower = mConf.Power;
        }


        #endregion


        #region Опции

        public RestrItemConf Conf
        {
            get { return mConf; }
        }

        public int RestrNum
        {
            get { return mRestrNum; }
        }

        public String RestrName1
        {
            get { return mRestrName1; }
        }

        public String RestrName2
        {
            get { return mRestrName2; }
        }

        public int NumInRestr
        {
            get { return mNumInRestr; }
        }

        public ShortTagId CommandTagId
        {
            get { return mConf.CommandTagId; }
        }

        public int StreamNum
        {
            get { return mConf.StreamNum; }
        }

        public String ObjectName
        {
            get { return mObjectName; }
            set
            {
                if (mObjectName != value)
                {
                    mObjectName = value;
                    NotifyPropertyChanged("ObjectName");
                }
            }
        }

        public double? Power
        {
            get { return _power; }
            private set
            {
                if (_power != value)
                {
                    // The write is locked so GetPower, which reads under the same lock, does not
                    // see a partly written nullable double.
                    lock (mSyncRoot) _power = value;
                    NotifyPropertyChanged("Power");
                }
            }
        }

        public ObjectState ObjectState
        {
            get { return mObjectState; }
            private set
            {
                if (mObjectState != value)
                {
                    // The field is set before both notifications so handlers read the new value.
                    // ObjectStateChanged runs first and synchronously; PropertyChanged is then
                    // handed to the form.
                    mObjectState = value;
                    OnObjectStateChanged();
                    NotifyPropertyChanged("ObjectState");
                }
            }
        }

        public String Message
        {
            get { return mMessage; }
            private set
            {
                if (mMessage != value)
                {
                    mMessage = value;
                    NotifyPropertyChanged("Message");
                }
            }
        }

        /// <summary>
        /// Write-only staging value. It reaches Power only through WriteValues, and _memPower only
        /// through SetMemPower.
        /// </summary>
        public double? QrPower
        {
            set { _qrPower = value; }
        }

        public AllowanceResult QrAllowOffKz { get; set; }

        public string QrAllowOffRawText { get; set; }

        public AllowanceResult AllowOffKz
        {
            get { return _allowOffKz; }
            private set
            {
                if (_allowOffKz != value)
                {
                    _allowOffKz = value;
                    // Announces AllowOffImage rather than AllowOffKz because the allowance is
                    // exposed to bindings through that derived image.
                    NotifyPropertyChanged("AllowOffImage");
                }
            }
        }

        public string AllowOffRawText
        {
            get { return _allowOffRawText; }
            private set
            {
                if (_allowOffRawText != value)
                {
                    _allowOffRawText = value;
                    // The formatted text is recomputed here so AllowOffFormattedText, which has no
                    // setter, stays in step with the raw text. Only the formatted property is
                    // announced.
                    _allowOffFormattedText = Tmconn.ExecuteControlScriptResultRawTextToFormattedText(
                        _allowOffRawText);
                    NotifyPropertyChanged("AllowOffFormattedText");
                }
            }
        }

        public string AllowOffFormattedText
        {
            get { return _allowOffFormattedText; }
        }

        public Image AllowOffImage
        {
            get
            {
                // Only Blocked yields the blocked image; Undefined and every other result map to
                // the null image.
                return _allowOffKz != AllowanceResult.Blocked
                    ? ResourceFns.GetNullImage()
                    : ResourceFns.GetBlockedImage();
            }
        }

        #endregion


        #region Операции

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String pPropName)
        {
            if (PropertyChanged == null) return;
            ControlFns.BeginInvoke<string>(AppShell.Instance.MainForm, NotifyPropertyChangedImpl, pPropName);
        }

        private void NotifyPropertyChangedImpl(String pPropName)
        {
            if (PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(pPropName));
        }

        public void WriteValues(ObjectState pObjectState, String pMessage)
        {
            // State is set first, so ObjectStateChanged subscribers run before power, message and
            // allowance change for the new state.
            ObjectState = pObjectState;

            switch (pObjectState)
            {
                case ObjectState.On:
                    // On applies the staged query results: power, allowance, and the raw
                    // explanation text only when the allowance is Blocked, otherwise an empty
                    // string.
                    Power = _qrPower; // Мощность
                    Message = "";
                    AllowOffKz = QrAllowOffKz;
                    AllowOffRawText = AllowOffKz == AllowanceResult.Blocked ? QrAllowOffRawText : "";
                    break;

                case ObjectState.Off:
                    // Off forces power to 0 and clears the allowance whatever was staged; _qrPower
                    // itself is kept for the next On.
                    Power = 0; // Мощность
                    Message = "";
                    AllowOffKz = AllowanceResult.Undefined;
                    AllowOffRawText = "";
                    break;

                case ObjectState.Undefined:
                    // Undefined keeps the staged power and is the only case that shows pMessage;
                    // On and Off clear the message. A state outside these three cases only changes
                    // ObjectState.
                    Power = _qrPower; // Мощность
                    Message = pMessage;
                    AllowOffKz = AllowanceResult.Undefined;
                    AllowOffRawText = "";
                    break;
            }
        }

        /// <summary>
        /// Возвращает мощность Power, если она не null, иначе - 0
        /// </summary>
        public double GetPower()
        {
            lock (mSyncRoot) return _power ?? 0;
        }

        /// <summary>
        /// Переносит мощность _qrPower в _memPower, со значением 0, если _qrPower = null
        /// </summary>
        public void SetMemPower()
        {
            // For example, a _qrPower of 12.5 stores 12.5 and null stores 0. Later QrPower writes
            // do not change the snapshot until this is called again.
            _memPower = _qrPower ?? 0;
        }

        public double GetMemPower()
        {
            return _memPower;
        }

        #endregion
    }
}
