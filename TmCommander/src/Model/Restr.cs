using System;
using System.Collections.Generic;
using System.ComponentModel;
using QUANOVAN.Soldario.Util.ComponentModel;
using QUANOVAN.Soldario.WinForms;

namespace TmCommander.Model
{
    /// <summary>
    /// One restriction queue of the chosen graphic with its items; the monitor recomputes its
    /// counts and power on every cycle.
    /// </summary>
    public class Restr : INotifyPropertyChanged
    {
        #region Fields

        private readonly RestrConf mConf;
        private readonly RestrItemCollection mItems = new RestrItemCollection();
        private bool mJobChecked;
        private int mItemCount_On;
        private double? mPower;

        #endregion

        internal static IComparer<Restr> GetComparer(PropertyDescriptor pProp, ListSortDirection pDirection)
        {
            return new PropComparer<Restr>(pProp, pDirection);
        }

        /// <summary>
        /// The items are numbered from 1 in the order of the configuration.
        /// </summary>
        public Restr(RestrConf pConf)
        {
            mConf = pConf;

            int lNum = 0;
            foreach (RestrItemConf lItemConf in mConf.Items)
                mItems.Add(new RestrItem(lItemConf, mConf.Num, mConf.Name1, mConf.Name2, ++lNum));
            mItems.Complete();
        }

        #region Properties

        public int RestrNum
        {
            get { return mConf.Num; }
        }

        public String RestrName1
        {
            get { return mConf.Name1; }
        }

        public String RestrName2
        {
            get { return mConf.Name2; }
        }

        public String FullName
        {
            get { return mConf.FullName; }
        }

        public RestrItemCollection Items
        {
            get { return mItems; }
        }

        /// <summary>
        /// The operator's choice of this queue for the next job.
        /// </summary>
        public bool JobChecked
        {
            get { return mJobChecked; }
            set
            {
                if (mJobChecked != value)
                {
                    mJobChecked = value;
                    NotifyPropertyChanged("JobChecked");
                }
            }
        }

        public int ItemCount
        {
            get { return mItems.Count; }
        }

        public int ItemCount_On
        {
            get { return mItemCount_On; }
            private set
            {
                if (mItemCount_On != value)
                {
                    mItemCount_On = value;
                    NotifyPropertyChanged("ItemCount_On");
                }
            }
        }

        /// <summary>
        /// The summed power of the items that are on; null until the first monitor cycle.
        /// </summary>
        public double? Power
        {
            get { return mPower; }
            private set
            {
                if (mPower != value)
                {
                    mPower = value;
                    NotifyPropertyChanged("Power");
                }
            }
        }

        #endregion

        public void UpdateResultInfo()
        {
            int lCount_On = 0;
            double lPower = 0.0;
            foreach (RestrItem lItem in mItems)
            {
                if (lItem.ObjectState == ObjectState.On)
                {
                    lCount_On++;
                    lPower += lItem.GetPower();
                }
            }
            ItemCount_On = lCount_On;
            Power = lPower;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Posted to the main form's thread like the items' notifications, since the monitor thread
        /// changes the counts.
        /// </summary>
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

        #endregion
    }
}
