using System;
using System.Runtime.InteropServices;

namespace SYRAVIO.Comm
{
    /// <summary>
    /// Routes the native file-transfer callback to per-port .NET handlers. One static native
    /// callback serves every port and looks up the handler for the calling port in stEvArray.
    /// </summary>
    public class EventOnFile
    {
        public delegate void OnFileEvent(OnFileEventArgs e);
        private static Object csOnFile = new Object();
        private int m_CommId;
        private IntPtr m_UserEventProc = IntPtr.Zero;
        private static IntPtr stm_wndHandle = IntPtr.Zero;
        private static SuperCom.PFILEINFOPROCPTR stcbUserEventProc = null;
        private static IntPtr stintUserEventProc = IntPtr.Zero;
        private static int stUseCount = 0;
        /// <summary>
        /// Indexed by port number, 256 slots, so valid indexes are 0 to 255.
        /// </summary>
        private static OnFileEvent[] stEvArray = null;

        public event OnFileEvent OnFile
        {
            add
            {
                lock (csOnFile)
                {
                    m_eventHandler += value;
                    // The slot holds a copy of the multicast delegate, so it has to be written
                    // again after each change or the callback keeps the old list; a port not
                    // hooked yet is hooked here.
                    ReConnectEvent();
                }
            }
            remove
            {
                lock (csOnFile)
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
        /// <param name="Com">S3BOARD_COMER_1 ... 255																<br />
        ///  255   : Fixed Com Port                                                 <br />
        ///  1...254 : Assigned COM Port ( 1=COM1, 2=COM2 ...)                      <br />
        ///  													  							 <br />
        ///  For the following signals, Com is forced to be 255.                    <br />
        ///  Plug Event, On File Protocol event											                    <br />
        /// 												 							 <br />
        ///  Marshal.GetFunctionPointerForDelegate(...) is used to set EventProc	 <br />
        ///  as user function. So *hWindow is redundant.							 <br />
        ///  Then 255 (Port invalid) is changed into real port number.              <br />
        /// 															             <br />
        ///  Delegate "stUserFileProc" is shared by COM1~255 by variant stcbUserEventProc.<br />
        ///  So only one OnFileEvent event can be assigned as system event.					              <br />
        ///  If multi-OnFileEvent event are assigned to different COM1~255 port,  <br />
        ///  it will override the last one.                                        <br />
        /// 															             <br />
        ///  Every Com port (COM1..COM255) can assign 1 OnFileEvent event.                             <br />
        ///  If multi-OnFileEvent event are assigned to same COM port,               <br />
        ///  handle by multicast mechanism    :      m_eventHandler                <br />
        ///  Every Com has 1 copy as backup/retrieve				 <br />
        /// 															             <br />
        /// stUserFileProc will call user-assigned OnFileEvent							 <br />
        /// in multicast order for specific Com Port.						         <br />
        ///  												                         <br /></param>
        /// <param name="hWindowHandle">IntPtr.Zero</param>
        /// <param name="eventHandler">OnFileEvent event</param>
        public EventOnFile(int Com, IntPtr hWindowHandle, OnFileEvent eventHandler)
        {
            int i;
            
            lock (csOnFile)
            {
                m_CommId = Com;
                if (stEvArray == null)
                {
                    // Created once and shared by every instance; later constructors reuse it.
                    stEvArray = new OnFileEvent[256];
                    for(i = 0; i < 256; i++)
                        stEvArray[i] = null;
                }

                // The first non-zero window handle wins for all later instances.
                if (stm_wndHandle == IntPtr.Zero)
                    stm_wndHandle = hWindowHandle;
                Subscribe(eventHandler);
            }
        }
        /// <summary>
        /// Non-deterministic finalizer. Called by garbage-collector
        /// when there are no more references to the object.
        /// </summary>
        ~EventOnFile()
        {
            // Runs on the finalizer thread and takes the shared lock, so it can wait on a callback
            // that is being dispatched.
            UnSubscribe();
        }
        private void Subscribe(OnFileEvent eventHandler)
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
            lock (csOnFile)
            {
                // Nothing is registered for an invalid port or a null handler; an OnFile add
                // calls this again.
                if (m_eventHandler != null && SuperCom.ComValid(m_CommId) == 1)
                {
                    // Guards against a second registration by the same instance, which would count
                    // it twice in stUseCount.
                    if (m_UserEventProc == IntPtr.Zero)
                    {
                        stUseCount++;
                        // The delegate is kept in a static field so the garbage collector does not
                        // collect it while native code still holds the function pointer taken from
                        // it.
                        if (stcbUserEventProc == null)
                        {
                            stcbUserEventProc = new SuperCom.PFILEINFOPROCPTR(stUserFileProc);
                            stintUserEventProc = Marshal.GetFunctionPointerForDelegate(stcbUserEventProc);
                        }
                        // Callback type 4 selects the file-transfer callback in GetCallBackPtr;
                        // DisConnectEvent clears the same type.
                        m_UserEventProc = SuperCom.GetCallBackPtr(m_CommId, 4, stm_wndHandle, stintUserEventProc);
                    }

                    // Written on every call, even when already registered, so a rebuilt handler
                    // list reaches the callback.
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
            lock (csOnFile)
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
                        SuperCom.ComDelegate(m_CommId, 4 | SuperCom.ExtraBitsForDelegates, IntPtr.Zero, (SuperCom.PFILEINFOPROC)null);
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
                lock (csOnFile)
                {
                    ptrRet = m_UserEventProc;
                }
                return ptrRet;
            }
        }


        /////////////////////////////////////////////////////////////////////////////
        // Wrappers for user delegate
        /////////////////////////////////////////////////////////////////////////////
        private event OnFileEvent m_eventHandler;	// Multiple Delegate Event

        /*
            [	Note 1 : GetFunctionPointerForDelegate									] <br />
            This is a method of the System.Runtime.InteropServices.Marshal class. 
            It converts a delegate into an unmanaged function pointer, which is 
            independent of the .NET CLR. This allows you to create a wrapper class 
            for unmanaged code that can be used from any .NET-aware language. 
            So the "stUserFileProc" local delegate is prepared from COM event latter on.

            [	Note 2 : COM Event															] <br />
            When unmanaged code calls the function pointer, execution switches back 
            to the .NET CLR, which transitions into managed code and invokes the delegate. 
            So "stUserFileProc" of System.Runtime.InteropServices.Marshal class 
            can be called from the above .NET CLR latter on.
         */

        /// <summary>
        /// [stUserFileProc]								 <br />
        /// Wrap .NET OnFileEvent Event that could be max 255 
        /// (all COM1~COM255 can all have their OnFileEvent Event).
        /// </summary>
        /// <param name="Com">Port Number.</param>
        /// <param name="Action">
        /// PFIR_UPLOAD_FILE_NAME    (4)	<br />
        /// PFIR_NEED_DATA           (52)	<br />
        /// PFIR_UPLOAD_FILE			(53)	<br />
        /// PFIR_NEED_NEXT_DATA      (54)	<br />
        /// PFIR_CLOSE_FILE			(55)	<br />
        /// PFIR_ALL_CLOSE_FILE		(100)<br />
        /// PFIR_NEED_RESPONSE		(1003)
        /// </param>
        /// <param name="Data">parameter</param>
        /// <param name="pFileData">IntPtr to OnFileEventArgs.FileData</param>
        /// <returns></returns>
        private static int stUserFileProc(byte Com, short Action, int Data, IntPtr pFileData)
        {
            // Returned to native code when no handler is registered for the port.
            int retCode = 1;
            OnFileEvent evT;
            
            lock (csOnFile)
            {
                // The delegate is copied under the lock and invoked outside it, so a handler may
                // subscribe or unsubscribe without deadlocking.
                evT = stEvArray[Com];
            }

            if (evT != null)
            {
                OnFileEventArgs ep;
                ep = new OnFileEventArgs(Com, Action, Data, pFileData, retCode);
                evT(ep);

                // Copies the handler's changes to FileData back into the native buffer; true frees
                // the old contents at that pointer first.
                Marshal.StructureToPtr(ep.FileData, pFileData, true);
                retCode = ep.RetCode;
            }
            return retCode;
        }
    }
}
