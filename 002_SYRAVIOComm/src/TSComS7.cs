/*
 * Sets up a Winsock client port from the TSCom base for S7 sessions through SuperCom.S7ISOonTCP. A
 * config string of key=value pairs supplies IP and Port, which are joined into ConnectAddress,
 * with defaults when either is missing. Setting S7Connect to true opens the port, connects, waits
 * while JobProcessing, then hands the whole config to the S7 layer and opens a session. Setting it
 * to false closes the session and the port. Connection state is read from RS_S7Ready, and
 * S7LastError reports and clears the last recorded error.
 */
using System;

namespace SYRAVIO.Comm
{
    // ---------------------------- TSComS7 ----------------------------
    public class TSComS7: TSCom
    {
        // Private variables
        private int m_LastError = 0;
        /// <summary>
        /// Semicolon-separated key=value pairs; only IP and Port are read here, but the whole
        /// string is later handed to the S7 layer.
        /// </summary>
        private string m_sConfig = "IP=host;Port=102;";

        private string m_sIP;
        private string m_sPort;

        /// <summary>
        /// A missing key gives the defaults "host" and "102"; for example, "IP=plc1;" yields
        /// ConnectAddress "plc1:102".
        /// </summary>
        private void use_config()
        {
            m_sIP = SuperCom.GetStrVal(m_sConfig, "IP=");

            if (m_sIP.Length == 0)
                m_sIP = "host";

            m_sPort = SuperCom.GetStrVal(m_sConfig, "Port=");

            if (m_sPort.Length == 0)
                m_sPort = "102";

            ConnectAddress = m_sIP + ":" + m_sPort;
        }

        private void init()
        {
            ConnectTimeout = 10000;
            use_config();
        }

        // Construktors
        public TSComS7(int Com, IntPtr hWindowHandle): base(Com, hWindowHandle)
        {
            ComType = ComType.COMTYPE_WINSOCK_CLIENT;
            init();
        }

        // Construktors
        public TSComS7(int Com, IntPtr hWindowHandle, string sS7Config): base(Com, hWindowHandle)
        {
            m_sConfig = sS7Config;
            ComType = ComType.COMTYPE_WINSOCK_CLIENT;
            init();
        }

        // Construktors
        public TSComS7(int Com, System.Windows.Forms.Form frm): base(Com, frm, ComType.COMTYPE_WINSOCK_CLIENT)
        {
            init();
        }

        // Construktors
        public TSComS7(int Com, System.Windows.Forms.Form frm, string sS7Config) :
            base(Com, frm, ComType.COMTYPE_WINSOCK_CLIENT)
        {
            m_sConfig = sS7Config;
            init();
        }

        // Private methods
        private bool get_connected()
        {
            return SuperCom.ToBool(SuperCom.S7ISOonTCP.RS_S7Ready(CommId));
        }
        
        private void do_disconnect()
        {
            if (SuperCom.S7ISOonTCP.RS_S7Ready(CommId) == 1)
                SuperCom.S7ISOonTCP.RS_S7CloseSession(CommId);

            Connect = false;
            PortOpen = false;
        }
        
        /// <summary>
        /// Returns true at once if a session is ready. Otherwise it opens the port if needed,
        /// connects, waits, then sets the config and opens the session. The result is read from
        /// RS_S7Ready, not from m_LastError.
        /// </summary>
        private bool do_connect()
        {
            if (SuperCom.S7ISOonTCP.RS_S7Ready(CommId) == 1)
                return true;

            if (!PortOpen)
                PortOpen = true;

            if (PortOpen)
            {
                Connect = true;

                // block until JobProcessing
                do
                {
                    // Runs at least once and yields through ThreadDelay(0) while JobProcessing
                    // stays true, with no timeout of its own.
                    SuperCom.ThreadDelay(0);
                } while (JobProcessing);

                if (Connected)
                {
                    SuperCom.S7ISOonTCP.RS_S7GetSetConfig(CommId, SuperCom.CopyStringToZeroTerminatedBuffer(m_sConfig));

                    // A zero result from opening the session is recorded as -9050 for S7LastError.
                    if (SuperCom.S7ISOonTCP.RS_S7OpenSession(CommId) == 0)
                        m_LastError = -9050;
                }
                
            }

            return get_connected();
        }

        // Public properties
        public int S7LastError
        {
            // Read-and-clear: a second read returns 0 unless another error was recorded in
            // between.
            get
            {
                int i = m_LastError;
                m_LastError = 0;
                return i;
            }
        }

        public bool S7Connected
        {
            get
            {
                return get_connected();
            }
        }

        public bool S7Connect
        {
            get
            {
                return get_connected();
            }

            set
            {
                if (value)
                    do_connect();
                else
                    do_disconnect();
            }
        }

        public string S7Config
        {
            get
            {
                return m_sConfig;
            }

            // An empty string is ignored and a null one throws on Length. A new value changes
            // ConnectAddress but does not reconnect.
            set
            {
                if (value.Length > 0)
                {
                    m_sConfig = value;
                    use_config();
                }
            }
        }
    } // Class

} // Namespace
