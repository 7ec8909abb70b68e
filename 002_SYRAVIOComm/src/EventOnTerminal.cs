using System;
using System.Runtime.InteropServices;

namespace SYRAVIO.Comm
{
    /// <summary>
    /// Routes the native terminal callback to per-port .NET handlers, following the same per-port
    /// table pattern as EventOnFile.
    /// </summary>
    public class EventOnTerminal
    {
        public delegate void OnTerminalEvent(OnTerminalEventArgs e);
        private static Object csOnTerminal = new Object();
        private int m_CommId;
        private IntPtr m_UserEventProc = IntPtr.Zero;
        private static IntPtr stm_wndHandle = IntPtr.Zero;
        private static SuperCom.PTERMPROC stcbUserEventProc = null;
        private static IntPtr stintUserEventProc = IntPtr.Zero;
        private static int stUseCount = 0;
        /// <summary>
        /// Indexed by port number, 256 slots, so valid indexes are 0 to 255.
        /// </summary>
        private static OnTerminalEvent[] stEvArray = null;

        public event OnTerminalEvent OnTerminal
        {
            add
            {
                lock (csOnTerminal)
                {
                    m_eventHandler += value;
                    // The slot holds a copy of the multicast delegate, so it is written again
                    // after each change; a port not hooked yet is hooked here.
                    ReConnectEvent();
                }
            }
            remove
            {
                lock (csOnTerminal)
                {
                    if (m_eventHandler != null)
                    {
                        m_eventHandler -= value;
                        if (m_UserEventProc != IntPtr.Zero)
                            stEvArray[m_CommId] = m_eventHandler;
                    }
                }
            }
        }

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
        ///  Delegate "stUserTerminalProc" is shared by COM1~255 by variant stcbUserEventProc.<br />
        ///  So only one OnTerminalEvent event can be assigned as system event.					              <br />
        ///  If multi-OnTerminalEvent event are assigned to different COM1~255 port,  <br />
        ///  it will override the last one.                                        <br />
        /// 															             <br />
        ///  Every Com port (COM1..COM255) can assign 1 OnTerminalEvent event.                             <br />
        ///  If multi-OnTerminalEvent event are assigned to same COM port,               <br />
        ///  handle by multicast mechanism    :      m_eventHandler                <br />
        ///  Every Com has 1 copy as backup/retrieve				 <br />
        /// 															             <br />
        /// stUserTerminalProc will call user-assigned OnTerminalEvent							 <br />
        /// in multicast order for specific Com Port.						         <br />
        ///  												                         <br /></param>
        /// <param name="hWindowHandle">IntPtr.Zero</param>
        /// <param name="eventHandler">OnTerminalEvent event</param>
        public EventOnTerminal(int Com, IntPtr hWindowHandle, OnTerminalEvent eventHandler)
        {
            int i;
            
            lock (csOnTerminal)
            {
                m_CommId = Com;
                if (stEvArray == null)
                {
                    // Created once and shared by every instance.
                    stEvArray = new OnTerminalEvent[256];
                    for(i = 0; i < 256; i++)
                        stEvArray[i] = null;
                }
            
                // The first non-zero window handle is kept for all instances.
                if (stm_wndHandle == IntPtr.Zero)
                    stm_wndHandle = hWindowHandle;
                Subscribe(eventHandler);
            }
        }
        /// <summary>
        /// Non-deterministic finalizer. Called by garbage-collector
        /// when there are no more references to the object.
        /// </summary>
        ~EventOnTerminal()
        {
            // Runs on the finalizer thread and takes the shared lock.
            UnSubscribe();
        }
        private void Subscribe(OnTerminalEvent eventHandler)
        {
            m_eventHandler = eventHandler;
            ReConnectEvent();
        }
        private void UnSubscribe()
        {
            DisConnectEvent();
            m_eventHandler = null;
        }

        /// <summary>
        /// [ReConnectEvent]																	<br />
        /// Connect COM event to user. ("DisConnectEvent" is required in advance.)
        /// </summary>
        public void ReConnectEvent()
        {
            lock (csOnTerminal)
            {
                // Nothing is registered for an invalid port or a null handler.
                if (m_eventHandler != null && SuperCom.ComValid(m_CommId) == 1)
                {
                    // Guards against double counting a single instance in stUseCount.
                    if (m_UserEventProc == IntPtr.Zero)
                    {
                        stUseCount++;
                        // Kept in a static field so the delegate stays alive while native code
                        // holds its pointer.
                        if (stcbUserEventProc == null)
                        {
                            stcbUserEventProc = new SuperCom.PTERMPROC(stUserTerminalProc);
                            stintUserEventProc = Marshal.GetFunctionPointerForDelegate(stcbUserEventProc);
                        }
                        // Callback type 128 selects the terminal callback.
                        m_UserEventProc = SuperCom.GetCallBackPtr(m_CommId, 128, stm_wndHandle, stintUserEventProc);
                    }

                    stEvArray[m_CommId] = m_eventHandler;
                }
            }
        }
        /// <summary>
        /// [DisConnectEvent]																<br />
        /// Cancel COM Event to user.
        /// </summary>
        public unsafe void DisConnectEvent()
        {
            lock (csOnTerminal)
            {
                if (m_UserEventProc != IntPtr.Zero)
                {
                    // The port's slot and native callback are cleared when its instance
                    // disconnects, while other ports stay connected.
                    if (stUseCount > 0)
                        stUseCount--;
                    stEvArray[m_CommId] = null;
                    if (SuperCom.ComValid(m_CommId) == 1)
                    {
                        SuperCom.ComDelegate(m_CommId, 128 | SuperCom.ExtraBitsForDelegates, IntPtr.Zero, IntPtr.Zero);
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
                lock (csOnTerminal)
                {
                    ptrRet = m_UserEventProc;
                }
                return ptrRet;
            }
        }


        /////////////////////////////////////////////////////////////////////////////
        // Wrappers for user delegate
        /////////////////////////////////////////////////////////////////////////////
        private event OnTerminalEvent m_eventHandler;	// Multiple Delegate Event

        /*
            [	Note 1 : GetFunctionPointerForDelegate									] <br />
            This is a method of the System.Runtime.InteropServices.Marshal class. 
            It converts a delegate into an unmanaged function pointer, which is 
            independent of the .NET CLR. This allows you to create a wrapper class 
            for unmanaged code that can be used from any .NET-aware language. 
            So the "stUserTerminalProc" local delegate is prepared from COM event latter on.

            [	Note 2 : COM Event															] <br />
            When unmanaged code calls the function pointer, execution switches back 
            to the .NET CLR, which transitions into managed code and invokes the delegate. 
            So "stUserTerminalProc" of System.Runtime.InteropServices.Marshal class 
            can be called from the above .NET CLR latter on.
         */

        /// <summary>
        /// [stUserTerminalProc]								 <br />
        /// Wrap .NET OnTerminalEvent Event that could be max 255 
        /// (all COM1~COM255 can all have their OnTerminalEvent Event).
        /// </summary>
        /// <param name="Com">Port Number.</param>
        /// <param name="Action">
        /// WM_SP_XONOFF             (0)         <br />
        /// WM_SP_INFRARED			(1)         <br />
        /// WM_SP_MODEM				(2)         <br />
        /// WM_SP_LINESTATUS			(3)         <br />
        /// WM_SP_BOTHMODE			(4)         <br />
        /// WM_SP_EXTEND				(5)         <br />
        /// WM_SP_CONNECT			(6)         <br />
        /// WM_SP_TIMEOUT			(7)         <br />
        /// WM_SP_AUTODETECT			(0x11)      <br />
        /// WM_SP_CON3DISPLAY        (0x7C)      <br />
        /// WM_SP_ABORTEX            (0x7E)      <br />
        /// WM_SP_PARAACK            (0x7E)      <br />
        /// WM_SP_RECEIVE            (0x80)      <br />
        /// WM_SP_PARAASK            (0xFE)
        /// </param>
        /// <param name="wParam">0...11. If not use , then 12</param>
        /// <param name="pParam">Strct pointer varies for different wParam</param>
        /// <returns></returns>
        private static int stUserTerminalProc(byte Com, byte Action, short wParam, IntPtr pParam)
        {
            // Returns 0 when no handler is set or the handler returns -1.
            int retCode = 0;
            OnTerminalEvent evT;
            
            lock (csOnTerminal)
            {
                // Copied under the lock and invoked outside it.
                evT = stEvArray[Com];
            }
            
            if (evT != null)
            {
                OnTerminalEventArgs ep;
                ep = new OnTerminalEventArgs(Com, Action, wParam, pParam);
                evT(ep);

                // A handler result of -1 skips the write-back, and 0 is returned instead of -1.
                if (ep.RetCode != -1)
                {
                    ep.ReturnStructureDataBackToSuperCom();
                    retCode = ep.RetCode;
                }
            }
            return retCode;
        }
    }
}
