using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SYRAVIO.Comm
{
    /// <summary>
    /// Routes the native plug-in callback to .NET handlers. All instances share one static
    /// multicast list, and the port is always forced to 255.
    /// </summary>
    public class EventOnPlug
    {
        public delegate void OnPlugEvent(OnPlugEventArgs e);
        private static Object csOnPlug = new Object();
        private int m_CommId;
        private static IntPtr stm_wndHandle = IntPtr.Zero;
        private static IntPtr stintUserEventProc = IntPtr.Zero;
        private IntPtr m_UserEventProc = IntPtr.Zero;
        /// <summary>
        /// Static list shared by every instance; stUserPlugProc reads it once into a local without
        /// taking csOnPlug.
        /// </summary>
        private static OnPlugEvent m_OnEvent;
        private static SuperCom.PPLUGINFOPROC stcbUserEventProc = null;

        private static event OnPlugEvent stm_OnEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_OnEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_OnEvent -= value;
            }
        }

        private event OnPlugEvent m_eventHandler;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Com">0...254  (0=COM1, 1=COM2 ...)	\n
        ///  255   : Fixed Com Port                                                 \n
        ///  1...254 : Assigned COM Port ( 1=COM1, 2=COM2 ...)                      \n
        ///  													  							 <br />
        ///  For the following signals, Com is forced to be 255.                    <br />
        ///  Plug Event, On File Protocol event											                    <br />
        /// 												 							 <br />
        ///  Marshal.GetFunctionPointerForDelegate(...) is used to set EventProc	 <br />
        ///  as user function. So *hWindow is redundant.							 <br />
        ///  Then 255 (Port invalid) is changed into real port number.              <br />
        /// 															             <br />
        ///  Delegate "stUserPlugProc" is shared by COM1~255 by variant stcbUserEventProc.<br />
        ///  So only one OnPlugEvent event can be assigned as system event.					              <br />
        ///  If multi-OnPlugEvent event are assigned to different COM1~255 port,  <br />
        ///  it will override the last one.                                        <br />
        /// 															             <br />
        ///  Every Com port (COM1..COM255) can assign 1 OnPlugEvent event.                             <br />
        ///  If multi-OnPlugEvent event are assigned to same COM port,               <br />
        ///  handle by multicast mechanism    :      m_eventHandler                <br />
        ///  Every Com has 1 copy as backup/retrieve				 <br />
        /// 															             <br />
        /// stUserPlugProc will call user-assigned OnPlugEvent							 <br />
        /// in multicast order for specific Com Port.						         <br />
        ///  												                         <br /></param>
        /// <param name="hWindowHandle">IntPtr.Zero</param>
        /// <param name="eventHandler">OnPlugEvent event</param>
        public EventOnPlug(int Com, IntPtr hWindowHandle, OnPlugEvent eventHandler)
        {
            lock (csOnPlug)
            {
                // The Com argument is ignored; plug events always use the fixed port 255.
                m_CommId = SuperCom.COM_255;

                if (stm_wndHandle == IntPtr.Zero)
                    stm_wndHandle = hWindowHandle;
                Subscribe(eventHandler);
            }
        }
        /// <summary>
        /// Non-deterministic finalizer. Called by garbage-collector
        /// when there are no more references to the object.
        /// </summary>
        ~EventOnPlug()
        {
            UnSubscribe();
        }
        private void Subscribe(OnPlugEvent eventHandler)
        {
            lock (csOnPlug)
            {
                m_eventHandler = eventHandler;
                ReConnectEvent();
            }
        }
        private void UnSubscribe()
        {
            lock (csOnPlug)
            {
                DisConnectEvent();
                m_eventHandler = null;
            }
        }

        /// <summary>
        /// [ReConnectEvent]																	<br />
        /// Connect COM event to user. ("DisConnectEvent" is required in advance.)
        /// </summary>
        public void ReConnectEvent()
        {
            lock (csOnPlug)
            {
                // Each instance adds its handler to the shared list once, while it holds a
                // callback pointer.
                if (m_eventHandler != null && m_UserEventProc == IntPtr.Zero)
                {
                    // Kept in a static field so the delegate stays alive while native code holds
                    // its pointer.
                    if (stcbUserEventProc == null)
                    {
                        stcbUserEventProc = new SuperCom.PPLUGINFOPROC(stUserPlugProc);
                        stintUserEventProc = Marshal.GetFunctionPointerForDelegate(stcbUserEventProc);
                    }
                    // Callback type 64 selects the plug callback.
                    m_UserEventProc = SuperCom.GetCallBackPtr(m_CommId, 64, stm_wndHandle, stintUserEventProc);

                    m_OnEvent += m_eventHandler;
                }
            }
        }
        /// <summary>
        /// [DisConnectEvent]																<br />
        /// Cancel COM event that calls back user.
        /// </summary>
        public unsafe void DisConnectEvent()
        {
            lock (csOnPlug)
            {
                if (m_eventHandler != null && m_UserEventProc != IntPtr.Zero)
                {
                    m_OnEvent -= m_eventHandler;
                    // The native callback is cleared only when no handler of any instance is left;
                    // this instance drops its pointer, so ReConnectEvent adds its handler again.
                    if (m_OnEvent == null)
                    {
                        SuperCom.ComDelegate(m_CommId, 64 | SuperCom.ExtraBitsForDelegates, IntPtr.Zero, IntPtr.Zero);
                    }
                    m_UserEventProc = IntPtr.Zero;
                }
            }
        }
        /// <summary>
        /// [UserEventProc]																	<br />
        /// Return callback procedure as callback function.
        /// </summary>
        public IntPtr UserEventProc
        {
            get
            {
                IntPtr ptrRet;
                lock (csOnPlug)
                {
                    ptrRet = m_UserEventProc;
                }
                return ptrRet;
            }
        }

        /////////////////////////////////////////////////////////////////////////////
        // Wrappers for user delegate
        /////////////////////////////////////////////////////////////////////////////

        /*
            [	Note 1 : GetFunctionPointerForDelegate									] <br />
            This is a method of the System.Runtime.InteropServices.Marshal class. 
            It converts a delegate into an unmanaged function pointer, which is 
            independent of the .NET CLR. This allows you to create a wrapper class 
            for unmanaged code that can be used from any .NET-aware language. 
            So the "stUserPlugProc" local delegate is prepared from COM event latter on.

            [	Note 2 : COM Event															] <br />
            When unmanaged code calls the function pointer, execution switches back 
            to the .NET CLR, which transitions into managed code and invokes the delegate. 
            So "stUserPlugProc" of System.Runtime.InteropServices.Marshal class 
            can be called from the above .NET CLR latter on.
         */

        /// <summary>
        /// [stUserPlugProc]								 <br />
        /// Wrap .NET EventHandler Event that could be only 1.
        /// </summary>
        /// <param name="dwEventCode">Reference PLUGIN_EVENT_CODE</param>
        /// <param name="pszName">Event name</param>
        /// <param name="Data">Event parameter</param>
        /// <returns></returns>
        private static int stUserPlugProc(int dwEventCode, IntPtr pszName, int Data)
        {
            // Returns 0 when no handler is attached.
            int retCode = 0;
            OnPlugEvent evT = m_OnEvent;
            
            if (evT != null)
            {
                OnPlugEventArgs e = new OnPlugEventArgs((OnPlugEventCode)dwEventCode, pszName, Data);
                evT(e);
                retCode = e.RetCode;
            }
            return retCode;
        }
    }
}
