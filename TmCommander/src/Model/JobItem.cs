/*
 * Wraps one RestrItem as a row of a state-change job. It adds the item's position in the job and
 * in its stream, plus the run outcome: result, attempt count, command time, message and a
 * current-row flag. Each setter raises PropertyChanged only when its value changes, and the
 * notification is passed through the main form. Of the RestrItem's own changes, only ObjectState
 * is relayed. Start arms a one-shot watch that, when the object reports Off, marks the job Success
 * and writes a line to the job log; Stop or Dispose detach it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using QUANOVAN.Soldario.TmsClient.HiLevel;
using QUANOVAN.Soldario.Util.ComponentModel;
using QUANOVAN.Soldario.WinForms;

namespace TmCommander.Model
{
    // Объект задания (на изменение состояния)
    public class JobItem : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Not readonly because Dispose clears it. Every pass-through property below dereferences
        /// it, so none of them may be read after Dispose.
        /// </summary>
        RestrItem mRestrItem; // Объект Power Restriction
        readonly int mNumInJob; // Порядковый номер в задании
        readonly int mStreamNum; // Линейная часть  
        readonly int mNumInStream; // Порядковый номер в линейной части

        JobResult mJobResult; // Результат выполнения задания
        int mAttemptCount; // Число выполненных попыток
        String mMessage; //Сообщение о неудачной модификации состояния объекта
        DateTime? mCommandTime; // Время выполнения команды

        /// <summary>
        /// Exposed as IsCurrent with change notification; nothing in this class sets it.
        /// </summary>
        bool mIsCurrent;


        /// <summary>
        /// Builds a PropComparer that orders JobItem instances by the given property descriptor in
        /// the given direction.
        /// </summary>
        internal static IComparer<JobItem> GetComparer(PropertyDescriptor pProp, ListSortDirection pDirection)
        {
            return new PropComparer<JobItem>(pProp, pDirection);
        }


        /// <summary>
        /// The subscription made at the end ties this item to the RestrItem's PropertyChanged until
        /// Dispose, so pRestrItem must not be null.
        /// </summary>
        public JobItem(RestrItem pRestrItem, int pNumInJob, int pStreamNum, int pNumInStream)
        {
            mRestrItem = pRestrItem;
            mNumInJob = pNumInJob;
            mStreamNum = pStreamNum;
            mNumInStream = pNumInStream;

            // Вторичная инициализация
            mRestrItem.PropertyChanged += mRestrItem_PropertyChanged;
        }


        public RestrItem RestrItem
        {
            get { return mRestrItem; }
        }

        public int RestrNum
        {
            get { return mRestrItem.RestrNum; }
        }

        public String RestrName1
        {
            get { return mRestrItem.RestrName1; }
        }

        public String RestrName2
        {
            get { return mRestrItem.RestrName2; }
        }

        public int StreamNum
        {
            get { return mStreamNum; }
        }

        public int NumInJob
        {
            get { return mNumInJob; }
        }

        public int NumInStream
        {
            get { return mNumInStream; }
        }

        public String ObjectName
        {
            get { return mRestrItem.ObjectName; }
        }

        public ObjectState ObjectState
        {
            get { return mRestrItem.ObjectState; }
        }
        
        public ShortTagId CommandTagId
        {
            get { return mRestrItem.CommandTagId; }
        }

        public JobResult JobResult
        {
            get { return mJobResult; }
            set
            {
                // Assigning an equal value raises nothing, so repeated writes of the same result
                // do not trigger refreshes. The setters below follow the same pattern.
                if (mJobResult != value)
                {
                    mJobResult = value;
                    NotifyPropertyChanged("JobResult");
                }
            }
        }

        public int AttemptCount
        {
            get { return mAttemptCount; }
            set
            {
                if (mAttemptCount != value)
                {
                    mAttemptCount = value;
                    NotifyPropertyChanged("AttemptCount");
                }
            }
        }

        public DateTime? CommandTime
        {
            get { return mCommandTime; }
            set
            {
                if (mCommandTime != value)
                {
                    mCommandTime = value;
                    NotifyPropertyChanged("CommandTime");
                }
            }
        }

        public String Message
        {
            get { return mMessage; }
            set
            {
                if (mMessage != value)
                {
                    mMessage = value;
                    NotifyPropertyChanged("Message");
                }
            }
        }

        public Boolean IsCurrent
        {
            get { return mIsCurrent; }
            set
            {
                if (mIsCurrent != value)
                {
                    mIsCurrent = value;
                    NotifyPropertyChanged("IsCurrent");
                }
            }
        }
       

        #region Операции
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when there are no subscribers. Otherwise it hands NotifyPropertyChangedImpl
        /// to ControlFns.BeginInvoke with AppShell's main form, so the event is raised through that
        /// form rather than directly on the thread that changed the value.
        /// </summary>
        private void NotifyPropertyChanged(String pPropName)
        {
            if (PropertyChanged == null) return;
            ControlFns.BeginInvoke<string>(AppShell.Instance.MainForm, NotifyPropertyChangedImpl, pPropName);
        }

        private void NotifyPropertyChangedImpl(String pPropName)
        {
            // Checked again because subscribers can detach between the hand-off and the actual
            // call.
            if (PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(pPropName));
        }

        // Передает сообщение об изменении свойства "Состояние команды" дочернему объекту на Форму.
        void mRestrItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only ObjectState is relayed, under the same name, so a bound JobItem refreshes its
            // state. Changes to ObjectName or other RestrItem properties are not passed on.
            if (e.PropertyName.Equals("ObjectState"))
                NotifyPropertyChanged(e.PropertyName);
        }


        #endregion


        #region Реализация IDisposable
        public void Dispose()
        {
            // Both handlers are removed here, so a job disposed without Stop is not kept alive by
            // the restriction item.
            if (mRestrItem != null)
            {
                mRestrItem.PropertyChanged -= mRestrItem_PropertyChanged;
                mRestrItem.ObjectStateChanged -= mRestrItem_ObjectStateChanged;
                mRestrItem = null;
            }
        }
        #endregion


        #region Управление дополнительной ЧО

        /// <summary>
        /// Включение отслеживания состояния Объекта на событие OFF.
        /// </summary>
        public void Start()
        {
            // Each call adds another subscription, so Start twice without Stop runs the handler
            // twice per event. Start also dereferences mRestrItem, so it must not follow Dispose.
            mRestrItem.ObjectStateChanged += mRestrItem_ObjectStateChanged;
        }

        /// <summary>
        /// Прекращение отслеживания состояния Объекта.
        /// </summary>
        public void Stop()
        {
            // The null check makes Stop a no-op after Dispose has cleared the reference.
            if (mRestrItem != null)
                mRestrItem.ObjectStateChanged -= mRestrItem_ObjectStateChanged;
        }

        /// <summary>
        /// Если отключился модуль групповой ЧО, то в логе делается об этом запись.
        /// </summary>
        void mRestrItem_ObjectStateChanged(RestrItem pSender, ObjectState pNewValue)
        {
            // Any other state is ignored and leaves the watch armed.
            if (pNewValue.Equals(ObjectState.Off))
            {
                // Unsubscribing first makes the watch one-shot: a later Off from the same object
                // neither logs again nor re-sets JobResult.
                mRestrItem.ObjectStateChanged -= mRestrItem_ObjectStateChanged;
                JobResult = JobResult.Success;

                // Writes tab-separated fields: the current time, tag id, object name, power with
                // two decimals and the graphic's Measure unit. Power comes from GetMemPower, the
                // snapshot taken by SetMemPower, not from the live Power. WriteValues zeroes the
                // live Power only after this handler returns.
                var txt = string.Format("{0}\t [ТС:{1}] Отключен [{2}]\t Мощность = {3:N2} {4}",
                    DateTime.Now,
                    mRestrItem.CommandTagId,
                    mRestrItem.ObjectName,
                    mRestrItem.GetMemPower(),
                    AppShell.Instance.Graphic.Measure);
                AppShell.Instance.Job.LogContent.AddLine(txt);
            }
        }

        #endregion
    }
}
