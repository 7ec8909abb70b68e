using System;
using System.Runtime.InteropServices;

namespace SYRAVIO.Comm
{
    /// <summary>
    /// Routes the native connection-state callback to per-port .NET handlers, following the same
    /// per-port table pattern as EventOnFile.
    /// </summary>
    public class EventOnConnect
    {
        public delegate void OnConnectEvent(OnConnectEventArgs e);
        private static Object csOnConnect = new Object();
        private static IntPtr stm_wndHandle;
        private static SuperCom.PCONNECTINFOPROC stcbUserEventProc;
        private static IntPtr stintUserEventProc;
        private static int stUseCount = 0;
        /// <summary>
        /// Indexed by port number, 256 slots, so valid indexes are 0 to 255.
        /// </summary>
        private static OnConnectEvent[] stEvArray = null;
        private int m_CommId;
        private IntPtr m_UserEventProc = IntPtr.Zero;

        public event OnConnectEvent OnConnect
        {
            add
            {
                lock (csOnConnect)
                {
                    m_eventHandler += value;
                    // The slot holds a copy of the multicast delegate, so it is written again
                    // after each change; a port not hooked yet is hooked here.
                    ReConnectEvent();
                }
            }
            remove
            {
                lock (csOnConnect)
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
        ///  Delegate "stUserConnectProc" is shared by COM1~255 by variant stcbUserEventProc.<br />
        ///  So only one OnConnectEvent event can be assigned as system event.					              <br />
        ///  If multi-OnConnectEvent event are assigned to different COM1~255 port,  <br />
        ///  it will override the last one.                                        <br />
        /// 															             <br />
        ///  Every Com port (COM1..COM255) can assign 1 OnConnectEvent event.                             <br />
        ///  If multi-OnConnectEvent event are assigned to same COM port,               <br />
        ///  handle by multicast mechanism    :      m_eventHandler                <br />
        ///  Every Com has 1 copy as backup/retrieve				 <br />
        /// 															             <br />
        /// stUserConnectProc will call user-assigned OnConnectEvent							 <br />
        /// in multicast order for specific Com Port.						         <br />
        ///  												                         <br /></param>
        /// <param name="hWindowHandle">IntPtr.Zero</param>
        /// <param name="eventHandler">OnConnectEvent event</param>
        public EventOnConnect(int Com, IntPtr hWindowHandle, OnConnectEvent eventHandler)
        {
            int i;
            
            lock (csOnConnect)
            {
                m_CommId = Com;
                if (stEvArray == null)
                {
                    // Created once and shared by every instance.
                    stEvArray = new OnConnectEvent[256];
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
        ~EventOnConnect()
        {
            // Runs on the finalizer thread and takes the shared lock.
            UnSubscribe();
        }
        private void Subscribe(OnConnectEvent eventHandler)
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
            lock (csOnConnect)
            {
                // Nothing is registered for an invalid port or a null handler, so later OnConnect
                // add calls are ignored too.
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
                            stcbUserEventProc = new SuperCom.PCONNECTINFOPROC(stUserConnectProc);
                            stintUserEventProc = Marshal.GetFunctionPointerForDelegate(stcbUserEventProc);
                        }
                        // Callback type 2 selects the connect callback; DisConnectEvent clears the
                        // same type.
                        m_UserEventProc = SuperCom.GetCallBackPtr(m_CommId, 2, stm_wndHandle, stintUserEventProc);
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
            lock (csOnConnect)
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
                        SuperCom.ComDelegate(m_CommId, 2 | SuperCom.ExtraBitsForDelegates, IntPtr.Zero, (SuperCom.PCONNECTINFOPROC)null);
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
                lock (csOnConnect)
                {
                    ptrRet = m_UserEventProc;
                }
                return ptrRet;
            }
        }


        /////////////////////////////////////////////////////////////////////////////
        // Wrappers for user delegate
        /////////////////////////////////////////////////////////////////////////////
        private event OnConnectEvent m_eventHandler;	// Multiple Delegate Event

        /*
            [	Note 1 : GetFunctionPointerForDelegate									] <br />
            This is a method of the System.Runtime.InteropServices.Marshal class. 
            It converts a delegate into an unmanaged function pointer, which is 
            independent of the .NET CLR. This allows you to create a wrapper class 
            for unmanaged code that can be used from any .NET-aware language. 
            So the "stUserConnectProc" local delegate is prepared from COM event latter on.

            [	Note 2 : COM Event															] <br />
            When unmanaged code calls the function pointer, execution switches back 
            to the .NET CLR, which transitions into managed code and invokes the delegate. 
            So "stUserConnectProc" of System.Runtime.InteropServices.Marshal class 
            can be called from the above .NET CLR latter on.
         */

        /// <summary>
        /// [stUserConnectProc]								 <br />
        /// Wrap .NET OnConnectEvent Event that could be max 255 
        /// (all COM1~COM255 can all have their OnConnectEvent Event).
        /// </summary>
        /// <param name="Com">Port Number.</param>
        /// <param name="Action">(0,1,2,4), constants start with WM_SP_</param>
        /// <param name="Data">parameter</param>
        /// <param name="pNotUsed">parameter</param>
        /// <returns></returns>
        private static int stUserConnectProc(byte Com, short Action, int Data, IntPtr pNotUsed)
        {
            // Default result when the port has no handler.
            int retCode = 1;
            OnConnectEvent evT;
            
            lock (csOnConnect)
            {
                // Copied under the lock and invoked outside it, so handlers can change
                // subscriptions without deadlocking.
                evT = stEvArray[Com];
            }
            
            if (evT != null)
            {
                OnConnectEventArgs ep;
                ep = new OnConnectEventArgs(Com, Action, Data, retCode);
                evT(ep);

                retCode = ep.RetCode;
            }
            return retCode;
        }
    }
}
