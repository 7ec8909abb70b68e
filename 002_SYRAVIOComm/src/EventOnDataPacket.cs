using System;

namespace SYRAVIO.Comm
{
    /// <summary>
    /// Managed-only event: no native callback is registered, and CallUserDataPacketProc has to be
    /// called directly to raise it.
    /// </summary>
    public class EventOnDataPacket
    {
        public delegate void OnDataPacketEvent(OnDataPacketEventArgs e);
        private int CommId;
        private event OnDataPacketEvent m_eventHandler;
        private event OnDataPacketEvent m_OnEvent;
        
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="Com">Port number</param>
        /// <param name="hWindow">IntPtr.Zero</param>
        /// <param name="eventHandler">OnDataPacketEvent event</param>
        public EventOnDataPacket(int Com, IntPtr hWindow, OnDataPacketEvent eventHandler)
        {
            CommId = Com;
            Subscribe(eventHandler);
        }
        /// <summary>
        /// Non-deterministic finalizer. Called by garbage-collector
        /// when there are no more references to the object.
        /// </summary>
        ~EventOnDataPacket()
        {
            UnSubscribe();
        }
        private void Subscribe(OnDataPacketEvent eventHandler)
        {
            m_eventHandler = eventHandler;
            ReConnectEvent();
        }
        private void UnSubscribe()
        {
            // m_OnEvent and m_eventHandler hold the same single handler, so removing it empties
            // m_OnEvent.
            if (m_eventHandler != null)
            {
                m_OnEvent -= m_eventHandler;
                m_eventHandler = null;
            }
        }
        /// <summary>
        /// [ReConnectEvent]																<br />
        /// Connect COM event to user.
        /// </summary>
        public void ReConnectEvent()
        {
            // The handler is added only while it is not attached, so a second call does not make
            // every packet reach it twice.
            if (m_eventHandler != null && m_OnEvent == null)
                m_OnEvent += m_eventHandler;
        }
        /// <summary>
        /// Call COM event to user.
        /// </summary>
        public int CallUserDataPacketProc(OnDataPacketEventCode EventCode, byte[] DataBuffer, int DataCount)
        {
            // 0 is returned when no handler is attached.
            int retCode = 0;
            if (m_OnEvent != null)
            {
                OnDataPacketEventArgs e = new OnDataPacketEventArgs(CommId, EventCode, DataBuffer, DataCount);
                m_OnEvent(e);
                retCode = e.RetCode;
            }
            return retCode;
        }
    }
}
