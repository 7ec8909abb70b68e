/*
 * Builds one event wrapper for each non-null handler, all bound to one port, and then lets the
 * caller attach or detach them as a group. Connect and DisConnect call ReConnectEvent or
 * DisConnectEvent on each wrapper in a fixed order and skip any that is null. The data-packet
 * wrapper attaches its handler in its own constructor and is not part of Connect or DisConnect.
 */
using System;

namespace SYRAVIO.Comm
{

    public class Events
    {
        public EventOnComm m_eventOnComm;
        public EventOnFile m_eventOnFile;
        public EventOnPlug m_eventOnPlug;
        public EventOnConnect m_eventOnConnect;
        public EventOnDataPacket m_eventOnDataPacket;
        public EventOnTerminal m_eventOnTerminal;
        private int cid;

        public Events(int Com, IntPtr hWindowHandle,
                EventOnComm.OnCommEvent OnCommHandler,
                EventOnFile.OnFileEvent OnFileHandler,
                EventOnPlug.OnPlugEvent OnPlugHandler,
                EventOnConnect.OnConnectEvent OnConnectHandler,
                EventOnDataPacket.OnDataPacketEvent OnDataPacketHandler,
                EventOnTerminal.OnTerminalEvent OnTerminalHandler)
        {
            cid = Com;
            // If ComValid does not return 1, no wrapper is built, so every public field stays null
            // and Connect and DisConnect do nothing.
            if (SuperCom.ComValid(cid) == 1)
            {
                if (OnCommHandler != null)
                    m_eventOnComm = new EventOnComm(cid, hWindowHandle, OnCommHandler);
                if (OnFileHandler != null)
                    m_eventOnFile = new EventOnFile(cid, hWindowHandle, OnFileHandler);
                // EventOnPlug ignores cid and registers on COM_255 with a static handler list, so
                // plug handlers from several Events instances all run on each plug callback.
                if (OnPlugHandler != null)
                    m_eventOnPlug = new EventOnPlug(cid, hWindowHandle, OnPlugHandler);
                if (OnConnectHandler != null)
                    m_eventOnConnect = new EventOnConnect(cid, hWindowHandle, OnConnectHandler);
                if (OnDataPacketHandler != null)
                    m_eventOnDataPacket = new EventOnDataPacket(cid, hWindowHandle, OnDataPacketHandler);
                if (OnTerminalHandler != null)
                    m_eventOnTerminal = new EventOnTerminal(cid, hWindowHandle, OnTerminalHandler);
            }
        }

        public void Connect()
        {
            if (m_eventOnComm != null)
                m_eventOnComm.ReConnectEvent();
            if (m_eventOnFile != null)
                m_eventOnFile.ReConnectEvent();
            if (m_eventOnPlug != null)
                m_eventOnPlug.ReConnectEvent();
            if (m_eventOnConnect != null)
                m_eventOnConnect.ReConnectEvent();
            if (m_eventOnTerminal != null)
                m_eventOnTerminal.ReConnectEvent();
        }
        /// <summary>
        /// Each wrapper keeps its own handler after disconnecting, so a later Connect registers the
        /// native callbacks again without new handlers.
        /// </summary>
        public void DisConnect()
        {
            if (m_eventOnComm != null)
                m_eventOnComm.DisConnectEvent();
            if (m_eventOnFile != null)
                m_eventOnFile.DisConnectEvent();
            if (m_eventOnPlug != null)
                m_eventOnPlug.DisConnectEvent();
            if (m_eventOnConnect != null)
                m_eventOnConnect.DisConnectEvent();
            if (m_eventOnTerminal != null)
                m_eventOnTerminal.DisConnectEvent();
        }
    }
}
