using System;
using System.Collections.Generic;
using System.ComponentModel;
using QUANOVAN.Soldario.AF.Core;
using QUANOVAN.Soldario.Util.ComponentModel;
using QUANOVAN.Soldario.WinForms;

namespace QUANOVAN.Soldario.AF.WinForms
{
	public class TraceLineCollection : BindingList<TraceLine>
	{
		internal static IComparer<TraceLine> GetComparer(PropertyDescriptor pProp, ListSortDirection pDirection)
		{
			return new PropComparer<TraceLine>(pProp, pDirection);
		}
		
		public TraceLineCollection()
		{
		}
		
		public void AddLine(TraceLine pLine)
		{
			lock(SyncRoot)
			{
				Add(pLine);
			}
		}
		
		public void RemoveLines()
		{
			lock(SyncRoot)
			{
				ClearItems();
			}
		}
		
		public void RemoveFirstLine()
		{
			lock(SyncRoot)
			{
				RemoveItem(0);
			}
		}
		
		/// <summary>
		/// Restarts the scan after each removal, which is quadratic in the number of lines;
		/// RemoveActiveModeOnlyLines does the same work in one pass.
		/// </summary>
		public void RemoveActiveModeOnlyLines_0()
		{
			lock(SyncRoot)
			{
				mLockEvents = true;
				try
				{
					bool lRepeated = true;
					while (lRepeated)
					{
						lRepeated = false;
						for (int i=0; i<Count; i++)
						{
							if (this[i].ActiveModeOnly)
							{
								RemoveItem(i);
								lRepeated = true;
								break;
							}
						}
					}				
				}
				finally
				{
					mLockEvents = false;
				}
				OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
			}
		}
		
		public void RemoveActiveModeOnlyLines()
		{
			lock(SyncRoot)
			{
				// Change events are suppressed during bulk removal, and one Reset afterwards
				// refreshes bound views.
				mLockEvents = true;
				try
				{
					var lKillingLines = new List<TraceLine>();
					foreach (var lLine in this)
						if (lLine.ActiveModeOnly) lKillingLines.Add(lLine);
					
					foreach (var lLine in lKillingLines)
						Remove(lLine);
				}
				finally
				{
					mLockEvents = false;
				}
				OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
			}
		}
		
		protected override void OnListChanged(ListChangedEventArgs e)
		{
			// A change made on another thread is posted to the main thread without waiting, since the
			// caller may hold the lock that the main thread waits for; posted changes arrive in order.
			// The main thread's own change is raised at once, under the lock, so that bound views
			// read the lines while no worker changes them.
			if (!mLockEvents && AppShellWF.Instance.MainForm != null && !AppShellWF.Instance.MainFormBaseService.InStopping)
			{
				if (AppShellWF.Instance.MainForm.InvokeRequired)
					ControlFns.BeginInvoke<ListChangedEventArgs>(AppShellWF.Instance.MainForm, new Action<ListChangedEventArgs>(base.OnListChanged), e);
				else
					lock(SyncRoot) base.OnListChanged(e);
			}
		}
		
		
		protected override bool SupportsSortingCore
		{
			get { return true; }
		}
		
		
		protected override void ApplySortCore(System.ComponentModel.PropertyDescriptor pProp, System.ComponentModel.ListSortDirection pDirection)
		{
			lock(SyncRoot)
			{
				var lItems = new List<TraceLine>(Items);
				// Reversing before sorting lets equal keys come out newest first, since List.Sort
				// is not stable.
				lItems.Reverse();
				lItems.Sort(GetComparer(pProp, pDirection));
				
				for (int i=0; i < Count; i++)
					SetItem(i, lItems[i]);
			}

			mIsSorted = true;
			mSort_PropertyDescriptor = pProp;
			mSort_Direction = pDirection;
			
			// A Reset is raised after sorting because the individual SetItem changes may not be
			// enough for bound views.
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, pProp));
		}
		
		protected override bool IsSortedCore { get { return mIsSorted; } }
		protected override void RemoveSortCore() { mIsSorted = false; }
		protected override ListSortDirection SortDirectionCore { get { return mSort_Direction; } }
		protected override PropertyDescriptor SortPropertyCore { get { return mSort_PropertyDescriptor; } }


		private object SyncRoot	{ get { return ((System.Collections.ICollection)this).SyncRoot; } }
		
		// =====	非公開定義
		private bool mLockEvents = false;
		private bool mIsSorted = false;
		private PropertyDescriptor mSort_PropertyDescriptor;
		private ListSortDirection mSort_Direction = ListSortDirection.Ascending;
	}
}
