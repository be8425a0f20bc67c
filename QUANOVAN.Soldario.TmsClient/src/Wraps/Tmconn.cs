/*
 * Declares P/Invoke entry points into tmconn.dll and adds managed helpers that prepare buffers,
 * marshal strings and structures, and release unmanaged memory around those calls. The connection
 * id returned by tmcConnect is the cid passed to almost every other call. Helpers split large
 * status reads into batches, page through object enumeration by restarting after the last id
 * returned, map control return codes to TmCommandReturnCode and format control-script results. In
 * the helpers shown, native results are copied into managed values before the unmanaged buffers
 * holding them are freed.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace QUANOVAN.Soldario.TmsClient.Wraps
{
    /// <summary>
    /// Обёртка к неуправляемой библиотеке tmconn.dll
    /// </summary>
    public static class Tmconn
    {
        /// <summary>
        /// Item limits for a single list call. StatusByList splits longer status requests by
        /// STATUS_BY_LIST_MAX; no helper here applies the analog or accum limits.
        /// </summary>
        public const int ANALOG_BY_LIST_MAX = 125;
        public const int ACCUM_BY_LIST_MAX = 200;
        public const int STATUS_BY_LIST_MAX = 333;

        [DllImport("tmconn.dll")]
        public static extern int tmcGetServerFeature(uint cid, uint feat);

        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        public static extern void Utime2Str(int utime, [MarshalAs(UnmanagedType.LPStr)] StringBuilder utimeSb);

        /// <summary>
        /// this function is launched as separate thread. On each
        //  connection establishing/break event calls the callback function
        /// To end thread call tmcDisconnect and wait END-OF-CALLBACK.
        /// </summary>
        /// <param name="pServer">"" = from USERS.DAT or use LB Pro otherwise</param>
        /// <param name="pPipe">"" = TMPIPE from environment</param>
        /// <param name="pUser"></param>
        /// <param name="cbackDelegate">if 0 - no callback</param>
        /// <param name="cbackParam"></param>
        /// <returns>if val <0 - fail, otherwise - connection ID since -5</returns>
        [DllImport("tmconn.dll", EntryPoint = "tmcConnect", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int tmcConnectCore(string pServer, string pPipe, string pUser,
            [MarshalAs(UnmanagedType.FunctionPtr)] CallBackDelegate cbackDelegate, IntPtr cbackParam);

        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void tmcDisconnect(int cid);

        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int tmcConnState(int cid);

        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int tmcReconnectCount(int cid);

        /// <summary>
        /// returns system time if called with zero NULL pointers and string length=80 at least
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="timeSB"></param>
        /// <param name="timeStru"></param>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        public static extern short tmcSystemTime(int cid, [MarshalAs(UnmanagedType.LPStr)] StringBuilder timeSB, [In]IntPtr timeStru);

        /// <summary>
        /// input status with time, quality, substitution and annotation
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="Ch"></param>
        /// <param name="RTU"></param>
        /// <param name="Point"></param>
        /// <param name="result"></param>
        /// <param name="unixTime"></param>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        public static extern short tmcStatusFullEx(int cid, short Ch, short RTU, short Point, [In, Out]ref TStatusPoint result, uint unixTime);

        /// <summary>
        /// Get analog value by address list
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="arraySize"></param>
        /// <param name="adrArray"></param>
        /// <param name="resultArray"></param>
        /// <param name="unixTime"></param>
        /// <param name="retroNum"></param>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        public static extern void tmcAnalogByList(int cid, short arraySize, [In]TAdrTm[] adrArray, [In, Out]TAnalogPoint[] resultArray, uint unixTime, short retroNum);

        /// <summary>
        /// Pointer overload for callers that lay out unmanaged address and result buffers
        /// themselves, each holding arraySize items.
        /// </summary>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        public static extern void tmcAnalogByList(int cid, short arraySize, IntPtr adrArray, IntPtr resultArray, uint unixTime, short retroNum);


        /// <summary>
        /// Get accum value by address list
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="arraySize"></param>
        /// <param name="adrArray"></param>
        /// <param name="resultArray"></param>
        /// <param name="unixTime"></param>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        public static extern void tmcAccumByList(int cid, short arraySize, [In]TAdrTm[] adrArray, [In, Out]TAccumPoint[] resultArray, uint unixTime);

        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        public static extern void tmcAccumByList(int cid, short arraySize, IntPtr adrArray, IntPtr resultArray, uint unixTime);

        /// <summary>
        /// Get status value by address list
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="arraySize"></param>
        /// <param name="adrArray"></param>
        /// <param name="resultArray"></param>
        /// <param name="unixTime"></param>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern void tmcStatusByListEx(int cid, short arraySize, [In]TAdrTm[] adrArray, [In, Out]TStatusPoint[] resultArray, uint unixTime);

        /// <summary>
        /// Takes a managed address array but an unmanaged result buffer. The batching StatusByList
        /// uses it so each result can be marshaled in and out one by one.
        /// </summary>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        private static extern void tmcStatusByListEx(int cid, short arraySize, [In]TAdrTm[] adrArray, IntPtr resultArray, uint unixTime);

        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        public static extern void tmcStatusByListEx(int cid, short arraySize, IntPtr adrArray, IntPtr resultArray, uint unixTime);

        /// <summary>
        /// send control script to LB Pro computer (DOS path_\exe used)
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="Ch"></param>
        /// <param name="RTU"></param>
        /// <param name="Point"></param>
        /// <param name="Cmd"></param>
        /// <returns></returns>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern short tmcControlByStatus(int cid, short Ch, short RTU, short Point, short Cmd);

        /// <summary>
        /// Освобождает внтуренний бфер, в котором находились результаты выполнения команды tmcExecuteControlScript
        /// </summary>
        /// <param name="pmem"></param>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void tmcFreeMemory(IntPtr pmem);

        /// <summary>
        /// send control script to LB Pro computer + retrieve results in buffer
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="Ch"></param>
        /// <param name="RTU"></param>
        /// <param name="Point"></param>
        /// <param name="Cmd"></param>
        /// <returns></returns>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int tmcExecuteControlScript(int cid, short Ch, short RTU, short Point, short Cmd);

        /// <summary>
        /// converts status to error message
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern string tmcDecodeTcError(ushort status);

        /// <summary>
        /// Устаревшая функция
        /// </summary>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int tmcGetLastErrorText(int cid, [MarshalAs(UnmanagedType.LPArray, SizeConst = 1)] IntPtr[] pp);

        /// <summary>
        /// entry string for given point. Error if <> 0
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="object_type"></param>
        /// <param name="Ch"></param>
        /// <param name="RTU"></param>
        /// <param name="Point"></param>
        /// <param name="bufSb"></param>
        /// <param name="buflen"></param>
        /// <returns></returns>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        public static extern short tmcGetObjectName(int cid, ushort object_type, short Ch, short RTU, short Point, [MarshalAs(UnmanagedType.LPStr)]StringBuilder bufSb, int buflen);

        /// <summary>
        /// Register/Unregister events. 
        /// tmEvent.Flags is a combination of TEFLAGS_AnytimeEvents, TEFLAGS_StatusEvents, TEFLAGS_AnalogEvents, TEFLAGS_AccumEvents.
        /// For each option give pointer to 2d-array (N,3)of int:
        /// StatusPtr							- status points only in this area; 
        /// AnalogPtr							- analog points only in this area;
        /// AccumPtr							- accum points only in this area;
        /// AnytimeObjectsPtr					- all points and fields except for clock in this area
        /// zero to disable events for object
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="tmEvent"></param>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Auto)]
        public static extern void tmcRegEvent(int cid, [In] ref TEvent tmEvent);

        /// <summary>
        /// Takes pointers to caller-allocated buffers, which KeyReadScratchPad allocates, fills and
        /// frees.
        /// </summary>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool tmcKeyReadScratchPad(uint key_type, uint port, IntPtr key_id, IntPtr scratch_pad);

        /// <summary>
        /// KeyReadSubkey supplies and frees every pointer argument.
        /// </summary>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern bool tmcKeyReadSubkey(uint key_type, uint port, IntPtr key_id, IntPtr password, IntPtr signature, byte sub_key_num, IntPtr sub_key);
        
        /// <summary>
        /// Returns how many ids were written to buf, at most count. As a byte the result cannot be
        /// negative, so EnumTags stops on 0.
        /// </summary>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern byte tmcEnumObjects(int cid, ushort object_type, byte count, IntPtr buf, short Ch, short RTU, short Point);

        /// <summary>
        /// returns status: тот же список, 986 = Invalid parameter
        /// </summary>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern short tmcSetAnalog(int cid, short Ch, short RTU, short Point, float Value, [MarshalAs(UnmanagedType.LPStr)] string DateTime);

        /// <summary>
        /// Fills caller buffers with machine and pipe names; GetCurrentServer sizes, zeroes and
        /// frees them.
        /// </summary>
        [DllImport("tmconn.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        private static extern bool tmcGetCurrentServer(int cid, IntPtr machine, uint cbMachine, IntPtr pipe, uint cbPipe);

        /// <summary>
        /// Returns true only when the server reports 0 for feat; any other value means no
        /// violation.
        /// </summary>
        public static bool DetectLicenseViolation(int cid, int feat)
        {
            var ret = tmcGetServerFeature((uint)cid, (uint)feat);
            return ret == 0;
        }

        public static string Utime2Str(int pUtime)
        {
            // 100-character capacity is the room the native function gets to write the text.
            var sb = new StringBuilder(100);
            Utime2Str(pUtime, sb);
            return sb.ToString();
        }

        /// <param name="server">null = user from USERS.DAT</param>
        /// <param name="pipe">"" = TMPIPE from environment</param>
        /// <param name="user"></param>
        /// <param name="cbackDelegate">if 0 - no callback</param>
        /// <param name="cbackParam"></param>
        /// <returns></returns>
        public static int tmcConnect(string server, string pipe, string user, CallBackDelegate cbackDelegate, IntPtr cbackParam)
        {
            // An empty server string becomes null, so the native side receives a null pointer
            // rather than an empty string.
            if (server == "")
                server = null;
            return tmcConnectCore(server, pipe, user, cbackDelegate, cbackParam);
        }

        public static void GetSystemTime(int cid, out string pTimeString)
        {
            // Capacity 80 meets the minimum length the native call requires. Passing IntPtr.Zero
            // for the structure asks for text only.
            var timeStringSb = new StringBuilder(80);
            tmcSystemTime(cid, timeStringSb, IntPtr.Zero);
            pTimeString = timeStringSb.ToString();
        }

        public static DateTime GetSystemTime(int cid)
        {
            string timeString;
            GetSystemTime(cid, out timeString);

            // The first six tokens are read as day, month, year, hour, minute and second. Split
            // keeps empty entries, so two adjacent separators give an empty token that
            // Convert.ToInt32 rejects. Fewer than six tokens makes indexing throw.
            string[] arr = timeString.Split(new char[] { ' ', ',', '.', ':' });
            int day = Convert.ToInt32(arr[0]);
            int month = Convert.ToInt32(arr[1]);
            int year = Convert.ToInt32(arr[2]);
            int hour = Convert.ToInt32(arr[3]);
            int minute = Convert.ToInt32(arr[4]);
            int second = Convert.ToInt32(arr[5]);

            return new DateTime(year, month, day, hour, minute, second);
        }

        /// <summary>
        /// Results are written into resultArray in place. Both arrays must be non-empty and of
        /// equal length, otherwise GeneralException is thrown.
        /// </summary>
        public static void StatusByList(int cid, TAdrTm[] adrArray, TStatusPoint[] resultArray, uint unixTime)
        {
            if (adrArray.Length == 0)
                throw new Util.GeneralException("Error");
            if (adrArray.Length != resultArray.Length)
                throw new Util.GeneralException("Error");

            int dim1 = adrArray.Length;
            // Up to STATUS_BY_LIST_MAX items fit one native call with both arrays marshaled
            // directly.
            if (dim1 <= STATUS_BY_LIST_MAX)
            {
                tmcStatusByListEx(cid, (short) dim1, adrArray, resultArray, unixTime);
                return;
            }
            
            // Walks inclusive ranges of at most STATUS_BY_LIST_MAX items. For 700 items, endIndex
            // is 332, 665 and then min(998, 699) = 699, giving batches of 333, 333 and 34.
            for (int i = 0; i < dim1;)
            {
                int endIndex = Math.Min(i + STATUS_BY_LIST_MAX - 1, dim1 - 1);
                StatusByList(cid, adrArray, resultArray, unixTime, i, endIndex);
                i = endIndex + 1;
            }
        }

        /// <summary>
        /// Handles the inclusive range startIndex..endIndex through an unmanaged result buffer.
        /// </summary>
        private static void StatusByList(int cid, TAdrTm[] adrArray, TStatusPoint[] resultArray, uint unixTime, int startIndex, int endIndex)
        {
            int arrSize = endIndex - startIndex + 1;

            var adrArr1 = new TAdrTm[arrSize];
            // The address slice is copied into its own array because the native call reads
            // addresses from element 0.
            Array.Copy(adrArray, startIndex, adrArr1, 0, arrSize);
            
            // One block holds arrSize structures back to back, each Marshal.SizeOf(TStatusPoint)
            // bytes apart.
            var resultArrPtr1 = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(TStatusPoint)) * arrSize);
            try {
                IntPtr ptr1 = resultArrPtr1;
                for (var j = 0; j < arrSize; j++) {
                    // Existing results are copied in because the buffer is both input and output.
                    // fDeleteOld is false because the block is freshly allocated and holds nothing
                    // to release.
                    Marshal.StructureToPtr(resultArray[startIndex + j], ptr1, false);
                    ptr1 = IntPtr.Add(ptr1, Marshal.SizeOf(typeof(TStatusPoint)));
                }

                tmcStatusByListEx(cid, (short)arrSize, adrArr1, resultArrPtr1, unixTime);

                ptr1 = resultArrPtr1;
                for (var j = 0; j < arrSize; j++)
                {
                    // Each slot is read back into its original position.
                    resultArray[startIndex + j] = (TStatusPoint) Marshal.PtrToStructure(ptr1, typeof (TStatusPoint));
                    // DestroyStructure then releases any memory that marshaling allocated for that
                    // slot's fields before the block itself is freed.
                    Marshal.DestroyStructure(ptr1, typeof(TStatusPoint));
                    ptr1 = IntPtr.Add(ptr1, Marshal.SizeOf(typeof(TStatusPoint)));
                }
            }
            finally {
                // The finally block frees the buffer even when marshaling or the native call
                // throws.
                Marshal.FreeCoTaskMem(resultArrPtr1);
            }
        }

        public static TmCommandReturnCode ControlByStatus(int cid, short Ch, short RTU, short Point, short Cmd)
        {
            short ret = tmcControlByStatus(cid, Ch, RTU, Point, Cmd);

            TmCommandReturnCode tmCmdrc;
            try
            {
                // Return codes without a matching enum member map to Error_UNKNOWN.
                tmCmdrc = (TmCommandReturnCode)Enum.Parse(typeof(TmCommandReturnCode), ret.ToString(), true);
                // Enum.Parse accepts any numeric string, even one with no matching member, which
                // is why IsDefined is checked afterwards.
                if (!Enum.IsDefined(typeof(TmCommandReturnCode), tmCmdrc)) tmCmdrc = TmCommandReturnCode.Error_UNKNOWN;
            }
            catch
            {
                // Any parse failure also ends up as Error_UNKNOWN.
                tmCmdrc = TmCommandReturnCode.Error_UNKNOWN;
            }

            return tmCmdrc;
        }

        /// <summary>
        /// Возвращает расифрованные тексты результатов выполнения команды TmsExecuteControlScript.
        /// Тексты разделены по строкам.
        /// Существует три основных типа сообщений:
        /// "X (сообщение)" - команда не успешно выполнена;
        /// "+ (сообщение)" - команда успешно выполнена;
        /// "? (текст)" - иное.
        /// </summary>
        /// <param name="rawText">Текст, возвращаемый функцией tmcExecuteControlScript</param>
        /// <returns></returns>
        public static string ExecuteControlScriptResultRawTextToFormattedText(string rawText)
        {
            if (string.IsNullOrEmpty(rawText))
                return "";

            string result = "";
            // Splitting on both CR and LF with empty entries removed means CRLF pairs and blank
            // lines produce nothing. Text made only of line breaks returns "".
            var lines = rawText.Split(new[]{'\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length > 0)
            {
                var sb = new StringBuilder();
                for (int i = 0; i < lines.Length; i++)
                {
                    // Newlines go only between lines, never after the last one.
                    if (i != 0)
                        sb.Append(Environment.NewLine);
                    var line = lines[i];
                    // The first character is a result code. For example, "1Done" becomes "+ Done"
                    // and "0Fail" becomes "X Fail", while "Note" becomes "? Note" with the whole
                    // line kept.
                    switch (line[0])
                    {
                        case '0': sb.Append(string.Format("X {0}", line.Substring(1))); break;
                        case '1': sb.Append(string.Format("+ {0}", line.Substring(1))); break;
                        default: sb.Append(string.Format("? {0}", line)); break;
                    }
                }
                result = sb.ToString();
            }
            return result;
        }

        public static string DecodeTcError(TmCommandReturnCode tmCmdRc)
        {
            switch (tmCmdRc)
            {
                // Error_UNKNOWN has no native code, so fixed text is returned without calling the
                // decoder. Other values are cast to ushort and decoded natively.
                case TmCommandReturnCode.Error_UNKNOWN: return "ОШИБКА";
            }
            return tmcDecodeTcError((ushort)tmCmdRc);
        }
        
        public static void TmcGetLastErrorText(int cid, ref string text)
        {
            // text stays null when the native side reports no message.
            text = null;
            IntPtr[] pp = {IntPtr.Zero};

            tmcGetLastErrorText(cid, pp);
            IntPtr p = pp[0];
            if (p == IntPtr.Zero)
                return;
            // The string must be copied before tmcFreeMemory releases the native buffer it points
            // into.
            text = Marshal.PtrToStringAnsi(p);
            tmcFreeMemory(p);
        }

        public static string GetObjectName(int cid, ushort object_type, short Ch, short RTU, short Point)
        {
            // The status is ignored, so the result is whatever the native side left in the buffer,
            // possibly empty.
            var bfr = new StringBuilder(100);
            tmcGetObjectName(cid, object_type, Ch, RTU, Point, bfr, 100);
            return bfr.ToString();
        }

        public static string TryGetObjectName(int cid, ushort object_type, short Ch, short RTU, short Point)
        {
            var bfr = new StringBuilder(100);
            // Returns null when the native call reports a non-zero status.
            return tmcGetObjectName(cid, object_type, Ch, RTU, Point, bfr, 100) != 0 ? null : bfr.ToString();
        }

        public static void RegEvent(int cid, TEvent tmEvent)
        {
            // tmEvent is a by-value parameter, so the native side gets a reference to this local
            // copy, and nothing it writes reaches the caller.
            tmcRegEvent(cid, ref tmEvent);
        }
      
        /// <summary>
        /// Both public overloads call the private one and keep only the form they return.
        /// </summary>
        public static bool KeyReadScratchPad(uint key_type, uint port, out int key_id, out byte[] scratch_pad)
        {
            string scratch_pad_s;
            return KeyReadScratchPad(key_type, port, out key_id, out scratch_pad, out scratch_pad_s);
        }

        public static bool KeyReadScratchPad(uint key_type, uint port, out int key_id, out string scratch_pad)
        {
            byte[] scratch_pad_b;
            return KeyReadScratchPad(key_type, port, out key_id, out scratch_pad_b, out scratch_pad);
        }

        private static bool KeyReadScratchPad(uint key_type, uint port, out int key_id, out byte[] scratch_pad1, out string scratch_pad2)
        {
            const int KEY_SCRATCH_SIZE = 64;

            // Eight bytes are allocated, but only the first four are zeroed and later read as an
            // Int32.
            IntPtr key_id_buf = Marshal.AllocCoTaskMem(8);
            IntPtr scratch_pad_buf = Marshal.AllocCoTaskMem(KEY_SCRATCH_SIZE);
            Marshal.WriteInt32(key_id_buf, 0);

            // Zeroing the pad means bytes the native side leaves untouched read back as 0.
            UtilFns.WriteZero(scratch_pad_buf, KEY_SCRATCH_SIZE);
            bool ok = tmcKeyReadScratchPad(key_type, port, key_id_buf, scratch_pad_buf);
            if (ok)
            {
                key_id = Marshal.ReadInt32(key_id_buf);
                scratch_pad1 = new byte[KEY_SCRATCH_SIZE];
                Marshal.Copy(scratch_pad_buf, scratch_pad1, 0, KEY_SCRATCH_SIZE);
                // With an explicit length of 64, the string spans the whole pad, embedded zero
                // bytes included.
                scratch_pad2 = Marshal.PtrToStringAnsi(scratch_pad_buf, KEY_SCRATCH_SIZE);
            }
            else
            {
                // On failure the outputs are 0 and null, so callers must check the returned bool.
                key_id = 0;
                scratch_pad1 = null;
                scratch_pad2 = null;
            }

            // Both buffers are freed after the outputs are copied, on success and on failure
            // alike.
            Marshal.FreeCoTaskMem(key_id_buf);
            Marshal.FreeCoTaskMem(scratch_pad_buf);

            return ok;
        }

        public static bool KeyReadSubkey(uint key_type, uint port, int key_id, string password, string signature, byte sub_key_num, out byte[] sub_key)
        {
            const int KEY_SUBKEY_SIZE = 48;

            IntPtr key_id_buf = Marshal.AllocCoTaskMem(8);
            // The password and signature are copied into zero-terminated ANSI strings in unmanaged
            // memory.
            IntPtr password_buf = Marshal.StringToCoTaskMemAnsi(password);
            IntPtr signature_buf = Marshal.StringToCoTaskMemAnsi(signature);
            IntPtr sub_key_buf = Marshal.AllocCoTaskMem(KEY_SUBKEY_SIZE);

            // key_id is written into a buffer because the native side takes it by pointer.
            Marshal.WriteInt32(key_id_buf, key_id);
            UtilFns.WriteZero(sub_key_buf, KEY_SUBKEY_SIZE);

            bool ok = tmcKeyReadSubkey(key_type, port, key_id_buf, password_buf, signature_buf, sub_key_num, sub_key_buf);
            if (ok)
            {
                sub_key = new byte[KEY_SUBKEY_SIZE];
                Marshal.Copy(sub_key_buf, sub_key, 0, KEY_SUBKEY_SIZE);
            }
            else
            {
                sub_key = null;
            }

            Marshal.FreeCoTaskMem(key_id_buf);
            Marshal.FreeCoTaskMem(password_buf);
            Marshal.FreeCoTaskMem(signature_buf);
            Marshal.FreeCoTaskMem(sub_key_buf);

            return ok;
        }


        /// <summary>
        /// enumerates channels or rtu list or points and fields
        /// </summary>
        /// <param name="cid"></param>
        /// <param name="pObjectType"></param>
        /// <param name="pIds"></param>
        internal static void EnumRootObjects(int cid, TmObjectType pObjectType, out short[] pIds)
        {
            // Only channels are supported, enumerated from address 0,0,0; other types throw.
            switch (pObjectType)
            {
                case TmObjectType.TM_CHANNEL: EnumTags(cid, pObjectType, out pIds, 0, 0, 0); break;
                default: throw new Util.GeneralException("Not implemented");
            }
        }

        internal static void EnumTags(int cid, TmObjectType pObjectType, out short[] pIds, short pTagPart1, short pTagPart2, short pTagPart3)
        {
        	// 255*2 bytes hold 255 shorts, matching the count of 255 that EnumTags asks for. The
        	// helper is disposed after the enumeration.
        	using (var helper = new MarshalHelper(255 * 2)) {
        	    EnumTags(helper, cid, pObjectType, out pIds, pTagPart1, pTagPart2, pTagPart3);
        	}
        }

        /// <summary>
        /// Pages through ids in batches of up to 255, restarting each call just past the last id
        /// received. pIds stays null when nothing is found.
        /// </summary>
        internal static void EnumTags(MarshalHelper pHelper, int cid, TmObjectType pObjectType, out short[] pIds, short pTagPart1, short pTagPart2, short pTagPart3)
        {
            pIds = null;

        	IntPtr buf = pHelper.Ptr;
        	var batches = new System.Collections.Generic.List<short[]>();
            int len;
        	while (true) {
        		len = tmcEnumObjects(cid, (ushort) pObjectType, 255, buf, pTagPart1, pTagPart2, pTagPart3);
        		if (len <= 0) break;
        		var ids = new short[len];
        		Marshal.Copy(buf, ids, 0, len);
        		batches.Add(ids);
        		// The next start is the last id plus one. A batch ending in 254 restarts at 255 in
        		// the part that matches the object type.
        		int newTagPart = 1 + ids[ids.Length-1];
        		switch (pObjectType) {
        			case TmObjectType.TM_CHANNEL:	pTagPart1 = (short)newTagPart; break;
        			case TmObjectType.TM_RTU:		pTagPart2 = (short)newTagPart; break;
        			// Point types advance Part3. An unsupported type throws only after a non-empty
        			// first batch; an empty first batch returns null instead.
        			case TmObjectType.TM_STATUS:    case TmObjectType.TM_ANALOG:     case TmObjectType.TM_ACCUM:	pTagPart3 = (short)newTagPart; break;
        			default: throw new Util.GeneralException("Not implemented");
        		}
        	}

            // The batches are concatenated in the order they arrived.
            len = 0;
        	for (int i=0; i<batches.Count; i++) len += batches[i].Length;
            if (len > 0) {
                pIds = new short[len];
                int offset = 0;
                for (int i=0; i<batches.Count; i++) {
                    batches[i].CopyTo(pIds, offset);
                    offset += batches[i].Length;
                }
            }
        }

        internal static void EnumDistinctTags(MarshalHelper pHelper, int cid, TmObjectType pObjectType, out short[] pIds, short pTagPart1, short pTagPart2, short pTagPart3)
        {
            EnumTags(pHelper, cid, pObjectType, out pIds, pTagPart1, pTagPart2, pTagPart3);
            // Duplicates are dropped while first-occurrence order is kept. A null result from
            // EnumTags stays null.
            if (pIds != null) {
                var newPtIdColl = new System.Collections.Generic.List<short>(pIds.Length);
                foreach (var item in pIds) if (!newPtIdColl.Contains(item)) newPtIdColl.Add(item);
                pIds = newPtIdColl.ToArray();
            }
        }

        public static bool GetCurrentServer(int cid, out string machine, out string pipe)
        {
            bool ok = false;
            machine = null;
            pipe = null;
            
            IntPtr machineMem = IntPtr.Zero;
            IntPtr pipeMem = IntPtr.Zero;
            try
            {
                // The machine and pipe buffers of 30 and 65 bytes are zeroed before the call.
                machineMem = Marshal.AllocCoTaskMem(30);
                UtilFns.WriteZero(machineMem, 30);

                pipeMem = Marshal.AllocCoTaskMem(65);
                UtilFns.WriteZero(pipeMem, 65);

                // Passing each size minus one keeps the final zero byte as a terminator.
                ok = tmcGetCurrentServer(cid, machineMem, 30 - 1, pipeMem, 65 - 1);
                // Both strings are read whether or not the call succeeded.
                machine = Marshal.PtrToStringAnsi(machineMem);
                pipe = Marshal.PtrToStringAnsi(pipeMem);
            }
            finally
            {
                // Only the buffers that were actually allocated are freed, even when an exception
                // occurred.
                if (machineMem != IntPtr.Zero)
                    Marshal.FreeCoTaskMem(machineMem);

                if (pipeMem != IntPtr.Zero)
                    Marshal.FreeCoTaskMem(pipeMem);
            }

            return ok;
        }
    }
}
