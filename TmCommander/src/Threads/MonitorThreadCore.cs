/*
 * Polls a telemetry server about once a second and pushes the readings into the configured
 * restriction items, the Monitor and the current Job. Start blocks the calling thread. It first
 * retries the connection, then runs OnStart once to build the tag lists, then repeats MainCycle,
 * logging exceptions and reconnecting until Stop raises a flag. For both point kinds, slot i in
 * the TagSlot list, element i of the address array and element i of the data array filled by the
 * server call all refer to the same tag. Status points (TS) carry on/off state and command
 * allowance. Analog points (TIT) carry power, and TIT index 0 is always the overall power tag.
 */
using System;
using System.Collections.Generic;
using TmCommander.Model;
using QUANOVAN.Soldario.TmsClient.HiLevel;
using QUANOVAN.Soldario.TmsClient.Misc;
using QUANOVAN.Soldario.Util;
using QUANOVAN.Soldario.TmsClient.Wraps;

namespace TmCommander.Threads
{
    public class MonitorThreadCore : IMonitorThreadCore
    {
        /// <summary>
        /// Pairs a tag address with the RestrItem that receives its reading. RestrItem is null only
        /// for the overall power slot.
        /// </summary>
        private class TagSlot
        {
            public readonly ShortTagId ShortTagId;
            public readonly RestrItem RestrItem;

            public TagSlot(ShortTagId pShortTagId, RestrItem pRestrItem)
            {
                this.ShortTagId = pShortTagId;
                this.RestrItem = pRestrItem;
            }
        }

        /// <summary>
        /// The target period of one cycle. MainCycle sleeps only for whatever part of it the
        /// previous cycle did not use.
        /// </summary>
        private const Double MAINCYCLE_IntervalInMs = 1000.0;

        private TmConnectionService mConnectionService;
        /// <summary>
        /// Set by Stop and checked between steps. Nothing is interrupted, so a stop takes effect at
        /// the next check, at the latest after one sleep or one server call.
        /// </summary>
        private Boolean mStopRequested;
        /// <summary>
        /// Null until the first cycle starts, so the first cycle runs without waiting.
        /// </summary>
        private DateTime? mLastCycleBeginDt;
        /// <summary>
        /// Counts cycles so that every 20th cycle can re-check the connection.
        /// </summary>
        private UInt32 mCycleNum;

        private List<TagSlot> mTagSlots_TS;
        private TAdrTm[] mTagIdArray_TS; // Список идентификаторов комманд
        private TStatusPoint[] mTagDataArray_TS; // Список данных по комманд

        /// <summary>
        /// Element 0 is always the overall power tag. The restriction items that have a power tag
        /// follow in order.
        /// </summary>
        private List<TagSlot> mTagSlots_TIT;
        private TAdrTm[] mTagIdArray_TIT; // Список идентификаторов (0-я позиция - PowerTagId)
        private TAnalogPoint[] mTagDataArray_TIT; // Список данных

        /// <summary>
        /// -1 means allowance is not being tracked. Otherwise the value alternates between 0 and 1.
        /// </summary>
        private int _allowanceTick = -1;

        public MonitorThreadCore()
        {
        }

        public void Start()
        {
            // The finally block disposes this service, even when Start ends with an exception. A
            // ConnectException that does not allow automatic reconnection is one way that happens.
            mConnectionService = new TmConnectionService();
            try
            {
                // The connection must exist before OnStart, because OnStart asks the server for
                // object names. OnStart runs only once, so later reconnections reuse the same tag
                // arrays.
                this.DoTillConnectToServer();
                OnStart();

                while (true)
                {
                    if (mStopRequested) return;

                    // MainCycle returns only on a stop or an exception, so each new pass
                    // reconnects first.
                    this.DoTillConnectToServer();
                    if (mStopRequested) return;

                    try
                    {
                        MainCycle();
                    }
                    catch (Exception exc)
                    {
                        // The exception is logged, then the loop pauses 500 ms and retries.
                        // mLastCycleBeginDt is kept, so the cycle timing continues from the last
                        // cycle.
                        AppShell.Instance.TraceFileService.Write(ExceptionFns.ParseException(exc, true), null);
                        if (mStopRequested) return;

                        System.Threading.Thread.Sleep(500);
                    }
                } // while
            }
            finally
            {
                mConnectionService.Dispose();
                mConnectionService = null;
            }
        }

        public void Stop()
        {
            this.mStopRequested = true;
        }

        /// <summary>
        /// Retries every 500 ms while the ConnectException says automatic connection is possible.
        /// Otherwise it rethrows, which ends Start. Other exception types pass straight through. It
        /// can return without a connection when a stop is requested, so callers check the flag
        /// afterwards.
        /// </summary>
        private void DoTillConnectToServer()
        {
            while (true)
            {
                if (mStopRequested) return;

                try
                {
                    mConnectionService.EnsureConnected();
                }
                catch (ConnectException exc)
                {
                    // The Monitor shows the link as down before the code decides whether to retry
                    // or give up.
                    AppShell.Instance.Monitor.SetConnectStatus(false, null, null);

                    if (exc.AutoConnectionPossible == false) throw;

                    AppShell.Instance.TraceFileService.Write(ExceptionFns.ParseException(exc,true), null);
                    System.Threading.Thread.Sleep(500);
                    continue;
                }

                break; // Выход из цикла
            }
        }

        private void OnStart()
        {
            this.mTagSlots_TS = new List<TagSlot>();
            this.mTagSlots_TIT = new List<TagSlot>();
            // Adding the power slot first fixes it at index 0, which Update_TIT relies on.
            this.mTagSlots_TIT.Add(new TagSlot(AppShell.Instance.MonitorConf.PowerTagId,null));

            String objname;

            foreach (Restr rt in AppShell.Instance.RestrCollection.OrderedList)
            {
                foreach (RestrItem rti in rt.Items.OrderedList)
                {
              
                  // Every item gets a status slot, while only items with a power tag get an analog
                  // slot. The two lists therefore index items differently.
                  this.mTagSlots_TS.Add(new TagSlot(rti.CommandTagId, rti));

                    if (rti.Conf.PowerTagId.IsNull() == false)
                    {
                        this.mTagSlots_TIT.Add(new TagSlot(rti.Conf.PowerTagId, rti));
                    }

                    // On a failed lookup TryGetObjectName stores "????", which is not empty, so
                    // ObjectName becomes "????". An empty name from the server leaves ObjectName
                    // unchanged.
                    if (TryGetObjectName(rti.CommandTagId, out objname))
                    {
                        rti.ObjectName = objname;
                    }

                  
                }
            }


           
                 // ------------------------------- TAG_POINT_STATUS

            if (this.mTagSlots_TS.Count > 0)
              {
                // With no items the TS arrays stay null, and Update_TS checks for that.
                this.mTagIdArray_TS = new TAdrTm[this.mTagSlots_TS.Count];
                this.mTagDataArray_TS = new TStatusPoint[this.mTagSlots_TS.Count];

                for (int i = 0; i < this.mTagSlots_TS.Count; i++)
                {
                    ShortTagId sti = this.mTagSlots_TS[i].ShortTagId;

                    // The three parts of the short id map to channel, RTU and point, each narrowed
                    // to Int16. Setting fields on array elements in place like this only works
                    // because TAdrTm is a value type.
                    this.mTagIdArray_TS[i].Ch = (Int16)sti.Part1;
                    this.mTagIdArray_TS[i].RTU = (Int16)sti.Part2;
                    this.mTagIdArray_TS[i].Point = (Int16)sti.Part3;
                }
            } // if

         // ------------------------------- TAG_POINT_ANALOG

                if (this.mTagSlots_TIT.Count > 0)
                {
                    // This branch always runs, because the power slot makes the TIT list at least
                    // one long.
                    this.mTagIdArray_TIT = new TAdrTm[this.mTagSlots_TIT.Count];
                    this.mTagDataArray_TIT = TAnalogPoint.CreateArray(this.mTagSlots_TIT.Count);

                    for (int i = 0; i < this.mTagSlots_TIT.Count; i++)
                    {
                        ShortTagId sti = this.mTagSlots_TIT[i].ShortTagId;

                        this.mTagIdArray_TIT[i].Ch = (Int16)sti.Part1;
                        this.mTagIdArray_TIT[i].RTU = (Int16)sti.Part2;
                        this.mTagIdArray_TIT[i].Point = (Int16)sti.Part3;
                    }
                } // if

        }

        /// <summary>
        /// Loops until a stop is requested. Any exception from a server call leaves this method and
        /// is handled in Start.
        /// </summary>
        private void MainCycle()
        {
            AppShell ash = AppShell.Instance;
            Monitor mon = ash.Monitor;

            while (true)
            {
                if (mStopRequested) return;

                if (mLastCycleBeginDt != null)
                {
                    TimeSpan delta = DateTime.Now.Subtract(mLastCycleBeginDt.Value);

                    // If the previous cycle began 300 ms ago, numms is 700 and the thread sleeps
                    // 700 ms. If it began 1200 ms ago, numms is -200 and the next cycle starts at
                    // once.
                    int numms = Convert.ToInt32(MAINCYCLE_IntervalInMs - delta.TotalMilliseconds);

                    if (numms > 0)
                    {
                        System.Threading.Thread.Sleep(numms);
                        if (mStopRequested) return;
                    }
                }



                this.mCycleNum++;

                // At the 1000 ms period this re-checks the connection about every 20 seconds. A
                // failure here goes to Start's handler.
                if ((mCycleNum % 20) == 0)
                {
                    mConnectionService.EnsureConnected();
                }

                // _allowanceTick is -1 while allowance is not shown and otherwise alternates 0,1,0,1, so
                // the control script runs only on every second cycle.
                if (mon.ShowCommandAllowance == false)
                {
                    this._allowanceTick = -1;
                }
                else
                {
                    this._allowanceTick++;

                    if (this._allowanceTick>1) this._allowanceTick = 0;
                }


                // The timestamp is taken before the reads, so the time spent reading counts toward
                // the 1000 ms period.
                this.mLastCycleBeginDt = DateTime.Now;

                Update_TS();

                Update_TIT();

                // Суммарная мощность нагрузки по выбранным ограничениям

                double powsum = 0.0;

                foreach (Restr rt in ash.RestrCollection.OrderedList)
                {
                    // Runs after both updates, so each restriction sums fresh item values.
                    rt.UpdateResultInfo();

                    if (rt.JobChecked)
                    {
                        if (rt.Power != null) powsum += rt.Power.Value;
                    }
                }

                // A total of zero and the case with no checked restrictions both show as null.
                if (powsum == 0)
                {
                    mon.JobPower = null;
                }
                else
                {
                    mon.JobPower = powsum;
                }

                {
                    string cname = null;
                    string csubname = null;

                    if (mon.ShowCurrentServer)
                    {
                        // The server names are fetched only when they will be shown. Otherwise
                        // both stay null.
                        Tmconn.GetCurrentServer(this.mConnectionService.Connection.Cid, out cname, out csubname);
                    }

                    // Reporting a live connection on every cycle clears the down state set by
                    // DoTillConnectToServer after a reconnect.
                    mon.SetConnectStatus(true, cname, csubname);
                }



            } // *** while
        }

        private void Update_TS()
        {
            string smessage;

            // With no items OnStart leaves the TS arrays null, and there is nothing to read.
            if (this.mTagIdArray_TS == null) return;
            Int16 tscount = (Int16)this.mTagIdArray_TS.Length;
            UInt32 mask = 0;

            TStatusPoint[] tspoints = this.mTagDataArray_TS;

            TStatusPoint.Reset(tspoints);

            // The server fills tspoints in the same order as the address array, so index i matches
            // mTagSlots_TS[i].
            Tmconn.StatusByList(this.mConnectionService.Connection.Cid,
                this.mTagIdArray_TS, tspoints, mask);

            for (int i = 0; i < tscount; i++)
            {
                Int16 flags = tspoints[i].Flags;
                bool takevalue = IsTakeValue_TS(flags, out smessage);

                int status = tspoints[i].Status;

                RestrItem rit = this.mTagSlots_TS[i].RestrItem;

                TAdrTm tag_addr = this.mTagIdArray_TS[i];

                // While allowance is not tracked, every item's allowance result is cleared,
                // whatever its state.
                if (this._allowanceTick == -1) // Возможность команды не отслеживается
                {
                    rit.QrAllowOffKz = AllowanceResult.Undefined;
                }

                // A point with no data, or one flagged as unreliable or manually set, is written
                // as Undefined together with the flag text.
                if(takevalue == false)
                {
                    rit.QrAllowOffKz = AllowanceResult.Undefined;
                    rit.WriteValues(ObjectState.Undefined,smessage); 
                }
                else if (status.Equals(0))
                {
                    rit.QrAllowOffKz = AllowanceResult.Undefined;
                    rit.WriteValues(ObjectState.Off,null); 
                }
                else
                {


                    // Only tick 0 runs the control script. On tick 1 the previous result stays, so
                    // an On item is checked every second cycle.
                    switch (this._allowanceTick)
                    {
                        case -1: rit.QrAllowOffKz = AllowanceResult.Undefined;

                            break;
                        case 0:
                            int qr = Tmconn.tmcExecuteControlScript(this.mConnectionService.Connection.Cid,
                                tag_addr.Ch, tag_addr.RTU, tag_addr.Point, 0);

                            // A result of 0 means the command is blocked, and the server's last
                            // error text is kept as the reason. A result of 1 means allowed. Any
                            // other value leaves the result undefined.
                            switch (qr)
                            {
                                case 0:
                                    rit.QrAllowOffKz = AllowanceResult.Blocked;

                                    Tmconn.TmcGetLastErrorText(
                                        this.mConnectionService.Connection.Cid,
                                        ref smessage);

                                    rit.QrAllowOffRawText = smessage;
                                    break;
                                case 1:

                                    rit.QrAllowOffKz = AllowanceResult.Allowed;
                                    rit.QrAllowOffRawText = "";
                                    break;

                                default:
                                    rit.QrAllowOffKz = AllowanceResult.Undefined;
                                    rit.QrAllowOffRawText = "";
                                    break;


                            }
                            break;

                        default: break;


                    }


                    // The item is written as On whatever the script returned.
                    rit.WriteValues(ObjectState.On,null); 
                }

               
            }
        }

        private void Update_TIT()
        {
            Int16 titcount = (Int16)this.mTagIdArray_TIT.Length;
            Job ajob;

            if (titcount == 0)
            {
                ajob = AppShell.Instance.Job;
                if (ajob != null)
                {
                    if (ajob.IsSubjectOfBreak) ajob.UpdateResultInfo(null);
                }

                return;
            }

            UInt32 mask = 0;
            TAnalogPoint[] tpinfos = this.mTagDataArray_TIT;
            TAnalogPoint.Reset(tpinfos);

            // Fills tpinfos in the same order as mTagIdArray_TIT.
            Tmconn.tmcAnalogByList(this.mConnectionService.Connection.Cid, titcount,
                this.mTagIdArray_TIT, tpinfos, mask, 0);

            for (int i = 0; i < titcount; i++)
            {
                Int16 flags = tpinfos[i].Flags;
                String smessage;

                bool takevalue = IsTakeValue_TIT(flags, out smessage);

                double val = tpinfos[i].asFloat; // NOTE: Здесь действует простое преобразование во Float32...

                if (i.Equals(0)) // Для индекса 0 - это мощность нагрузки
                {
                    // An unreliable or missing reading reaches the Monitor and the Job as null,
                    // not as a number.
                    Double? v = null;
                    if (takevalue)
                    {
                        v = val;
                    }

                    AppShell.Instance.Monitor.Power = v;




                    ajob = AppShell.Instance.Job;

                    if (ajob != null)
                    {
                        if (ajob.IsSubjectOfBreak) ajob.UpdateResultInfo(v);
                    }
                }
                else
                {
                    // Only indices from 1 upward have a RestrItem. An unreliable reading leaves
                    // the item's QrPower at its previous value.
                    RestrItem rit = this.mTagSlots_TIT[i].RestrItem;

                    if (takevalue)
                    {
                        rit.QrPower = val;
                    }

                } // if
            } // for
        }

        private static Boolean IsTakeValue_TS(Int16 pFlags, out String pMessage)
        {
            return IsTakeValueCore(pFlags, out pMessage,true);
        }

        private static Boolean IsTakeValue_TIT(Int16 pFlags, out String pMessage)
        {
            return IsTakeValueCore(pFlags, out pMessage, false);
        }

        /// <summary>
        /// A flag value of -1 means the server had no data. Otherwise the names of the set flags
        /// are joined with " | ", so hardware and manual unreliability together give
        /// "UNRELIABLE_HDW | UNRELIABLE_MANU" and false. MANUALLY_SET rejects status points only.
        /// The message is null whenever true is returned.
        /// </summary>
        private static Boolean IsTakeValueCore(Int16 pFlags, out String pMessage, Boolean pIsStatus)
        {
            if (pFlags == -1)
            {
                pMessage = "Нет данных";
                return false;
            }

            TagFlags tflags = (TagFlags)pFlags;
            pMessage = null;
            Boolean take = true;

            if ((tflags & TagFlags.UNRELIABLE_HDW) != 0)
            {
                take = false;
                pMessage = pMessage + "UNRELIABLE_HDW";
            }

            if ((tflags & TagFlags.UNRELIABLE_MANU) != 0)
            {
                take = false;
                if (pMessage != null) pMessage += " | ";
                pMessage = pMessage + "UNRELIABLE_MANU";
            }

            if (pIsStatus)
            {
                if ((tflags & TagFlags.MANUALLY_SET) != 0)
                {
                    take = false;
                    if (pMessage != null) pMessage += " | ";
                    pMessage = pMessage + "MANUALLY_SET";
                }
            }
            return take;
        }

        /// <summary>
        /// Looks the name up as a status tag. Any exception yields "????" and a result of true.
        /// </summary>
        private Boolean TryGetObjectName(ShortTagId pTagId, out String pObjectName)
        {
            try
            {
                FullTagId ftid = new FullTagId(TagType.TAG_POINT_STATUS,
                    pTagId.Part1, pTagId.Part2, pTagId.Part3);

                pObjectName = Fns.GetTagName(this.mConnectionService.Connection.Cid, ftid);
            }
            catch
            {
                pObjectName = "????";
            }

            return !String.IsNullOrEmpty(pObjectName);
        }
    }
}
