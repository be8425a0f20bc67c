using System;
using System.Runtime.InteropServices;

namespace QUANOVAN.Soldario.TmsClient.Wraps
{
    /// <summary>
    /// Address of a point: channel, RTU and point number.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TAdrTm
    {
        public short Ch;
        public short RTU;
        public short Point;
    }

    /// <summary>
    /// A status point as read from the server: its state and quality flags (-1 = no data).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TStatusPoint
    {
        public short Status;
        public short Flags;

        /// <summary>
        /// Leaves every point reading "no data", so a point the server does not fill shows as such.
        /// </summary>
        public static void Reset(TStatusPoint[] pArray)
        {
            for (int i = 0; i < pArray.Length; i++)
            {
                pArray[i].Status = 0;
                pArray[i].Flags = -1;
            }
        }
    }

    /// <summary>
    /// An analog point as read from the server: its value and quality flags (-1 = no data).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TAnalogPoint
    {
        public float asFloat;
        public short Flags;

        public static TAnalogPoint[] CreateArray(int pCount)
        {
            var lArray = new TAnalogPoint[pCount];
            Reset(lArray);
            return lArray;
        }

        public static void Reset(TAnalogPoint[] pArray)
        {
            for (int i = 0; i < pArray.Length; i++)
            {
                pArray[i].asFloat = 0;
                pArray[i].Flags = -1;
            }
        }
    }

    /// <summary>
    /// An accumulator point; nothing reads its fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TAccumPoint
    {
    }

    /// <summary>
    /// Event registration of tmcRegEvent; nothing registers events.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TEvent
    {
    }

    /// <summary>
    /// Called by the library when the connection is made or broken.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void CallBackDelegate(IntPtr pParam, int pState);

    public enum TmObjectType : ushort
    {
        TM_CHANNEL = 0,
        TM_RTU = 1,
        TM_STATUS = 2,
        TM_ANALOG = 3,
        TM_ACCUM = 4
    }

    /// <summary>
    /// Result of a switching command: Ok, the server's error codes, and Error_UNKNOWN for a code
    /// the server does not define.
    /// </summary>
    public enum TmCommandReturnCode
    {
        Error_UNKNOWN = -1,
        Ok = 0,
        Error_NoConnection = 1,
        Error_NoObject = 2,
        Error_Blocked = 3
    }

    /// <summary>
    /// An unmanaged buffer of the given size, freed by Dispose.
    /// </summary>
    public class MarshalHelper : IDisposable
    {
        private IntPtr mPtr;

        public MarshalHelper(int pSize)
        {
            mPtr = Marshal.AllocCoTaskMem(pSize);
        }

        public IntPtr Ptr
        {
            get { return mPtr; }
        }

        public void Dispose()
        {
            if (mPtr != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(mPtr);
                mPtr = IntPtr.Zero;
            }
        }
    }
}
