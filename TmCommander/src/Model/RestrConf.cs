/*
 * Immutable configuration records. Graphic describes one chart: id, title, measure unit, the two
 * queue titles and its thread usage. RestrConf describes one numbered restriction queue with two
 * names and its item list. Both expose read-only properties over fields set once in the
 * constructor; only RestrConf's item list stays mutable for callers to fill.
 */
using System.Collections.Generic;
using QUANOVAN.Soldario.Util;
using QUANOVAN.Soldario.Util.ComponentModel;
using System.ComponentModel;



namespace TmCommander.Model {
    public class Graphic {
        readonly int mId;
        readonly string mTitle;
        readonly string mMeasure;
        readonly string mQueueName1Title;
        readonly string mQueueName2Title;
        private readonly ThreadUsage _threadUsage;

        /// <summary>
        /// Used by sortable binding lists; PropComparer compares by the given property descriptor
        /// in the given direction.
        /// </summary>
        internal static IComparer<Graphic> GetComparer(PropertyDescriptor pProp, ListSortDirection pDirection) {
            return new PropComparer<Graphic>(pProp, pDirection);
        }

        public Graphic(int pId, string pTitle, string pMeasure, string pQueueName1Title, string pQueueName2Title, ThreadUsage threadUsage)
        {
            mId = pId;
            mTitle = pTitle;
            mMeasure = pMeasure;
            mQueueName1Title = pQueueName1Title;
            mQueueName2Title = pQueueName2Title;
            _threadUsage = threadUsage;
        }

        public int Id {
            get { return mId; }
        }

        public string Title {
            get { return mTitle; }
        }

        public string Measure {
            get { return mMeasure; }
        }

        public string QueueName1Title {
            get { return mQueueName1Title; }
        }

        public string QueueName2Title {
            get { return mQueueName2Title; }
        }

        public ThreadUsage ThreadUsage
        {
            get { return _threadUsage; }
        }
    }

    public class RestrConf {
        readonly int mNum;
        readonly string mName1;
        readonly string mName2;

        /// <summary>
        /// The field is readonly but the list is not, so loaders add items through Items after
        /// construction.
        /// </summary>
        readonly List<RestrItemConf> mItems = new List<RestrItemConf>();

        public RestrConf(int pNum, string pName1, string pName2)
        {
            mNum = pNum;
            mName1 = pName1;
            mName2 = pName2;
        }

        public int Num {
            get { return mNum; }
        }

        public string Name1 {
            get { return mName1; }
        }

        public string Name2 {
            get { return mName2; }
        }

        public List<RestrItemConf> Items {
            get { return mItems; }
        }

        /// <summary>
        /// Display caption built from the number and both names in that order; a null name formats
        /// as empty text.
        /// </summary>
        public string FullName {
            get { return string.Format("Очередь ограничений № {0}, {1}, {2}", mNum, mName1, mName2); }
        }
    }
}
