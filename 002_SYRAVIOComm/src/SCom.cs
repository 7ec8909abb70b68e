/*
 * Wraps one numbered channel of the SuperCom library as an object whose properties read and write
 * the native port. Serial, TAPI, ISDN and Winsock server or client types all share a single
 * zero-based channel id, cid. Nested config classes cache per-type settings and push them through
 * ComGetSetConfig or ComSetState, and the Settings string is parsed into them according to the
 * current ComType. Setting PortOpen to true applies the config, initializes the channel and hooks
 * the Events callbacks, then replays options that were cached while the port was closed; setting
 * it to false tears them down. Data packets are collected on a background MyDPThread, and
 * AcceptClient opens a new instance on a free channel for each incoming server connection.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;

namespace SYRAVIO.Comm
{
    public class TSCom
    {
        /// <summary>
        /// Holds four ints that SetProtFlags stores and GetProtFlags returns. OnFile ORs Flags into
        /// outgoing protocol flags and, on the zero-length buffer path, copies Data into Flags2.
        /// </summary>
        private class TPROTFLAGS
        {
            public int Flags;
            public int Data;
            public int FlagsEx;
            public int DataEx;

            public TPROTFLAGS()
            {
                Flags = 0;
                Data = 0;
                FlagsEx = 0;
                DataEx = 0;
            }
        }
        /// <summary>
        /// Start is taken from ComGetSysTime when a send begins. Elapsed is computed from Start on
        /// complete, error or remind events. The Duration property reads Elapsed, and assigning any
        /// value to it zeroes both fields.
        /// </summary>
        private class TDURATION
        {
            public int Start;
            public int Elapsed;

            public TDURATION()
            {
                Start = 0;
                Elapsed = 0;
            }
        }

        /// <summary>
        /// Caches serial line settings for channel cid, with defaults of 9600 baud, 8 data bits, no
        /// parity, one stop bit and no handshake. The property setters only change the cache.
        /// Nothing reaches the port until SetConfig runs, and GetConfig overwrites the cache from
        /// the library.
        /// </summary>
        public class SerialConfig
        {
            int cid;
            int m_baud;
            byte m_data;
            Parity m_parity;
            StopBits m_stop;
            Handshaking m_flow;

            public SerialConfig(int Com)
            {
                cid = Com;
                m_baud = 9600;
                m_data = 8;
                m_parity = Parity.None;
                m_stop = StopBits.One;
                m_flow = Handshaking.SCOMM_HANDSHAKE_NONE;
            }
            public int BaudRate
            {
                get
                {
                    return m_baud;
                }
                set
                {
                    m_baud = value;
                }
            }
            public byte DataBits
            {
                get
                {
                    return m_data;
                }
                set
                {
                    m_data = value;
                }
            }
            public StopBits StopBits
            {
                get
                {
                    return m_stop;
                }
                set
                {
                    m_stop = value;
                }
            }
            public Parity Parity
            {
                get
                {
                    return m_parity;
                }
                set
                {
                    m_parity = (Parity)Convert.ToByte(value);
                }
            }
            public Handshaking Handshaking
            {
                get
                {
                    return m_flow;
                }
                set
                {
                    m_flow = value;
                }
            }
            /// <summary>
            /// Alias of Handshaking backed by the same m_flow field, so the two properties always
            /// read the same value.
            /// </summary>
            public Handshaking Flow
            {
                get
                {
                    return m_flow;
                }
                set
                {
                    m_flow = value;
                }
            }
            /// <summary>
            /// Reads only when ComValid returns 1. Otherwise it returns false and leaves every
            /// cached value as it was. The three enums are narrowed to byte locals because
            /// ComGetState takes them by ref as bytes.
            /// </summary>
            public bool GetConfig()
            {
              bool bOK = false;

              if ( 1 == SuperCom.ComValid(cid) )
              {
                // retrieve data from the Serial Component
                byte stop = (byte) (int) m_stop;
                byte parity = (byte) (int) m_parity;
                byte flow = (byte)(int) m_flow;
            
                // Baud rate and data bits are written straight into the fields. The three byte
                // locals are cast back into their enums on the following lines.
                SuperCom.ComGetState(cid, ref m_baud, ref m_data, ref stop, ref parity, ref flow);
                m_flow = (Handshaking) flow;
                m_parity = (Parity) parity;
                m_stop = (StopBits) stop;

                bOK = true;
                }
                return bOK;
            }
            /// <summary>
            /// Sends all five cached values in one ComSetState call, and only when ComValid is 1.
            /// PortOpen calls this after the channel is initialized, which is how values set while
            /// the port was closed reach it.
            /// </summary>
            public bool SetConfig()
            {
              bool bOK = false;
              if ( 1 == SuperCom.ComValid(cid) )
              {
                
                SuperCom.ComSetState(cid, m_baud, m_data, (byte) (int) m_stop, (byte) (int) m_parity, (byte) (int) m_flow);
                bOK = true;
              }
              return bOK;
            }
            internal void SetCommId(int Com)
            {
              cid = Com;
            }
        }

        /// <summary>
        /// Caches the channel's ISDN settings, with defaults of controller 1, CIP value 2, CIP mask
        /// 4 and an empty own extension. The own extension travels in a 20-byte field. OnComm also
        /// reads it to decide whether an incoming ring is refused.
        /// </summary>
        public class ISDNConfig
        {
            int cid = 0;
            string m_OwnExtension;
            int m_Controller;
            short m_CIPValue;
            int m_CIPMask;

            public ISDNConfig(int Com)
            {
                cid = Com;
                m_OwnExtension = "";
                m_Controller = 1;
                m_CIPValue = 2;
                m_CIPMask = 4;
            }

            /// <summary>
            /// Builds a TCAPIPARAMS read request. When the channel is not yet valid, bit 0x100 is
            /// added and the ISDN ComType is supplied in the block. A nonzero result from
            /// ComGetSetConfig means the block was filled, so the controller, CIP values and
            /// extension are copied into the cache. On zero the cache is untouched and false is
            /// returned.
            /// </summary>
            public bool GetConfig()
            {
              bool bOK = false;
              SuperCom.TCAPIPARAMS isdn = new SuperCom.TCAPIPARAMS();

              isdn.szOwnExtension = new byte[20];
              isdn.wFlags = 0xCC0;
              if(SuperCom.ComValid(cid) == 0)
              {
                isdn.wFlags |= 0x100;
                isdn.ComType = (byte)ComType.COMTYPE_ISDN;
              }

              int result = SuperCom.ComGetSetConfig(cid, ref isdn);

              if(result != 0)
              {
                m_Controller = isdn.dwController;
                m_CIPValue = isdn.wCIP_Value;
                m_CIPMask = isdn.dwCIP_Mask;
                SuperCom.CopyByteArrayToString(ref m_OwnExtension, isdn.szOwnExtension);

                bOK = true;
              }

              return bOK;
            }
            /// <summary>
            /// Acts only while ComValid reports 0 for the channel, so ISDN settings are written
            /// before the port is opened. The returned bool is the library result converted with
            /// Convert.ToBoolean.
            /// </summary>
            public bool SetConfig()
            {
              bool bOK = false;

              if ( 0 == SuperCom.ComValid(cid) )
              {
                // Generate the settings block for capi
                SuperCom.TCAPIPARAMS isdn = new SuperCom.TCAPIPARAMS();
                isdn.szOwnExtension = new byte[20];
                isdn.wFlags = 0x10F;
                isdn.ComType = (byte)ComType.COMTYPE_ISDN;
                SuperCom.CopyStringToByteArray(ref isdn.szOwnExtension, m_OwnExtension);
                isdn.dwCIP_Mask = m_CIPMask;
                isdn.wCIP_Value = m_CIPValue;
                isdn.dwController = m_Controller;

                bOK = Convert.ToBoolean(SuperCom.ComGetSetConfig(cid, ref isdn));

              }
              return bOK;
            }
            internal void SetCommId(int Com)
            {
              cid = Com;
                
            }

            public string OwnExtension
            {
              get{return m_OwnExtension;}
              set{m_OwnExtension = value;}
            }
            public int Controller
            {
              get{return m_Controller;}
              set{m_Controller = value;}
            }
            public short CIPValue
            {
              get{return m_CIPValue;}
              set{m_CIPValue = value;}
            }
            public int CIPMask
            {
              get{return m_CIPMask;}
              set{m_CIPMask = value;}
            }
        }

        /// <summary>
        /// Holds the called and calling numbers that OnComm stores when an ISDN ring arrives.
        /// </summary>
        public class ISDNInfo
        {
            string m_Called;
            string m_Calling;

            public ISDNInfo()
            {
                m_Called = "";
                m_Calling = "";
            }
            public ISDNInfo(string sCalling, string sCalled)
            {
              m_Calling = sCalling;
              m_Called = sCalled;
            }
            public string Calling
            {
              get{return m_Calling;}
              set{m_Calling = value;}
            }
            public string Called
            {
              get{return m_Called;}
              set{m_Called = value;}
            }
        }

        /// <summary>
        /// Caches socket settings, with defaults of localhost, port 9000 and one server connection.
        /// Family and dual stack start at -1, meaning not set. SetConfig adds their option bits
        /// only when they are explicitly 6 and 1, so -1, 0 and 4 all leave those bits clear.
        /// </summary>
        public class TCPIPConfig
        {
            int cid = 0;
            string m_IP;
            int m_Port;
            /// <summary>
            /// 0~255, 0: 接受無限制的連線
            /// </summary>
            byte m_MaxServerConnections;
            /// <summary>
            /// NOT SET(IPv4+IPv6) = NOT defined or -1; IPv4 = 4; IPv6 = 6;
            /// </summary>
            short m_Family;
            /// <summary>
            /// NOT SET = NOT defined or -1; OFF = 0; ON = 1;
            /// </summary>
            short m_DualStack;

            public TCPIPConfig(int Com)
            {
                cid = Com;
                IP = "localhost";
                Port = 9000;
                MaxServerConnections = 1; // default is 1
                m_Family = -1; // NOT SET(IPv4+IPv6)
                m_DualStack = -1; // NOT SET
            }

            /// <summary>
            /// Builds a read request. When the channel is not yet valid, it adds bit 0x100 and the
            /// caller's ComType. On a nonzero result it copies IP, port and max connections. The
            /// port goes through ushort so a stored short of -25536 comes back as 40000.
            /// </summary>
            public bool GetConfig(ComType iComType)
            {
              bool bOK = false;

              // Retrieve data from the TCP/IP Component
              SuperCom.TSOCKETPARAMS soc = new SuperCom.TSOCKETPARAMS();
              soc.szIP = new byte[64];
              soc.wFlags = unchecked((short)0x802C);
              soc.dwFlagsEx = 0x10;

              if(SuperCom.ComValid(cid) == 0)
              {
                soc.wFlags |= 0x100;
                soc.ComType = (byte)iComType;
              }

              int result = SuperCom.ComGetSetConfig(cid, ref soc);

              if (result != 0)
              {
                SuperCom.CopyByteArrayToString(ref m_IP, soc.szIP);
                m_Port = (ushort)soc.wPort;
                m_MaxServerConnections = soc.MaxServerConnections;
                // Family and dual stack are refreshed only when the returned block has both wFlags
                // 0x8000 and dwFlagsEx 0x10 set. Otherwise they keep their previous values,
                // including -1.
                if (((soc.wFlags & 0x8000) != 0) && ((soc.dwFlagsEx & 0x10) != 0))
                {
                  // Once this branch runs, family can only become 6 or 4 and dual stack only 1 or
                  // 0, so a value of -1 or 0 is replaced.
                  if ((soc.dwFlagsEx & 0x200) != 0)
                  {
                    m_Family = 6;
                  }
                  else
                  {
                    m_Family = 4; // Prefers to IPv4
                  }
                  if ((soc.dwFlagsEx & 0x400) != 0)
                  {
                    m_DualStack = 1; // ON
                  }
                  else
                  {
                    m_DualStack = 0; // OFF
                  }
                }

                bOK = true;
              }

              return bOK;
            }
            /// <summary>
            /// Acts only while ComValid reports 0. It writes IP into a 64-byte buffer, along with
            /// the port, max connections and the caller's ComType. PortOpen calls it for the
            /// Winsock types just before initializing the channel.
            /// </summary>
            public bool SetConfig(ComType iComType)
            {
              bool bOK = false;
              if ( 0 == SuperCom.ComValid(cid) )
              {
                // Generate the settings block for tcp/ip
                SuperCom.TSOCKETPARAMS soc = new SuperCom.TSOCKETPARAMS();
                soc.szIP = new byte[64];
                soc.wFlags = unchecked((short)0x8113);
                soc.dwFlagsEx = 0x20;
                soc.ComType = (byte)iComType;
                SuperCom.CopyStringToByteArray(ref soc.szIP, IP);
                // Port is narrowed to short, so 40000 is stored as -25536. GetConfig's ushort cast
                // turns it back into 40000.
                soc.wPort = (short)Port;
                soc.MaxServerConnections = MaxServerConnections;
                if(m_Family == 6) // 可用為用戶端以及/或伺服端，僅應用於連接(非接受)
                {
                  soc.dwFlagsEx |= 0x200; // 使用 IPv6
                }
                if (m_DualStack == 1) // 僅應用於伺服端監聽接受
                {
                  soc.dwFlagsEx |= 0x400; // IPv6 使用 IPv4，限於監聽作業。
                }

                bOK = Convert.ToBoolean(SuperCom.ComGetSetConfig(cid, ref soc));

              }
              return bOK;
            }
            internal void SetCommId(int Com)
            {
              cid = Com;
            }

            public string IP
            {
              get{return m_IP;}
              set{m_IP = value;}
            }
            public int Port
            {
              get { return m_Port; }
              set { m_Port = value; }
            }
            /// <summary>
            /// 0~255
            /// </summary>
            public byte MaxServerConnections
            {
              // The existing comment says 0 means unlimited connections. The Settings parser feeds
              // this through Convert.ToByte, so text above 255 throws before reaching this setter.
              get{return m_MaxServerConnections;}
              set
              {
                // value 0: Unlimit connections
                if ((value >= 0) && (value <= 255))
                {
                  m_MaxServerConnections = value;
                }
              }
            }
            /// <summary>
            /// 0, 4 or 6
            /// </summary>
            public short Family
            {
              get { return m_Family; }
              // Only 0, 4 and 6 are stored. Any other value, including -1, is dropped, so once
              // set, Family cannot be returned to not set through this property.
              set
              {
                // 0|IPv4+IPv6, 4|IPv4, 6|IPv6
                if (value == 0) // Prefers to use IPv6, then IPv4
                {}
                else if (value == 4) // Prefers to use IPv4 only
                {}
                else if (value == 6) // Prefers to use IPv6 only
                {}
                else
                {
                  return; // Ignore invalid values
                }
                m_Family = value;
              }
            }
            /// <summary>
            /// Listening server allows for choosing IPv6 only dual mode or not
            /// </summary>
            public bool DualStack
            {
              // Reads true only for 1. Both not set (-1) and 0 read as false. The setter can only
              // store 0 or 1, so any assignment loses the not-set state.
              get
              {
                if (m_DualStack == 1)
                {
                  return true;
                }
                else
                {
                  return false; // m_DualStack NOT SET|0|<>1
                }
              }
              set
              {
                if (value == false)
                {
                  m_DualStack = 0; // OFF
                }
                else
                {
                  m_DualStack = 1; // ON
                }
              }
            }
        }
        /// <summary>
        /// OnComm fills this with the accepted client's IP, port and socket handle on a server
        /// ring. H_AcceptClient copies those values into the new instance's hCom and Settings.
        /// </summary>
        public class TCPIPInfo
        {
            string m_ClientIP;
            int m_ClientPort;
            IntPtr m_ClientSocket;

            public TCPIPInfo()
            {
                m_ClientIP = "";
                m_ClientPort = 0;
                m_ClientSocket = IntPtr.Zero;
            }
            public string ClientIP
            {
              get{return m_ClientIP;}
              set{m_ClientIP = value;}
            }
            public int ClientPort
            {
              get{return m_ClientPort;}
              set{m_ClientPort = value;}
            }
            public IntPtr ClientSocket
            {
              get{return m_ClientSocket;}
              set{m_ClientSocket = value;}
            }
        }

        /// <summary>
        /// Groups the three per-type configs, all bound to the same channel id. SetCommId rebinds
        /// each of them when CommPort changes, so later GetConfig and SetConfig calls target the
        /// new channel.
        /// </summary>
        public class TCONFIG
        {
            public SerialConfig Serial;
            public ISDNConfig Isdn;
            public TCPIPConfig TcpIp;

            public TCONFIG(int cid)
            {
                Serial = new SerialConfig(cid);
                Isdn = new ISDNConfig(cid);
                TcpIp = new TCPIPConfig(cid);
            }
            internal void SetCommId(int cid)
            {
                Serial.SetCommId(cid);
                Isdn.SetCommId(cid);
                TcpIp.SetCommId(cid);
            }
        }
        /// <summary>
        /// Per-connection data filled by OnComm when an ISDN or server ring arrives.
        /// </summary>
        public class TINFO
        {
            public ISDNInfo Isdn;
            public TCPIPInfo TcpIp;

            public TINFO()
            {
                Isdn = new ISDNInfo();
                TcpIp = new TCPIPInfo();
            }
    }
    /// <summary>
    /// Exposes the owner's channel as a System.IO.Stream. Reads and writes go straight to the
    /// library using the owner's in and out timeouts. The stream cannot seek, reports zero length
    /// and position, and its Close does nothing, so closing it leaves the port open.
    /// </summary>
    private class SComStream:System.IO.Stream
    {
      TSCom m_scom;
      public SComStream(TSCom SCom)
      {
        m_scom = SCom;
      }
      /// <summary>
      /// Intentionally empty, so disposing the stream returns without touching the owner's channel.
      /// </summary>
      public override void Close()
      {
      }
      /// <summary>
      /// Returns -1 when the port is closed or the input buffer is empty, because CanRead needs at
      /// least one buffered byte. A -1 here can therefore be followed by data on a later call.
      /// </summary>
      public override int ReadByte()
      {
        if(CanRead)
        {
          byte value = 0;
          SuperCom.ComRead(m_scom.cid, ref value);
          return (int) value;
        }
        else
          return -1;
      }
      /// <summary>
      /// Returns 0 at once when nothing is buffered, without waiting. Otherwise ReadBuffer receives
      /// the owner's ReadTimeout value and returns how many bytes it placed at offset.
      /// </summary>
      public override int Read(byte[] buffer, int offset, int count)
      {
        if(CanRead)
          return SuperCom.ReadBuffer(m_scom.cid, buffer, offset, m_scom.m_InTimeout, count);
        else
          return 0;
      }
      /// <summary>
      /// The byte is dropped without error when CanWrite is false, which happens when the port is
      /// closed or the output buffer is full.
      /// </summary>
      public override void WriteByte(byte value)
      {
        if(CanWrite)
        {
          SuperCom.ComWrite(m_scom.cid, value);
        }
      }
      /// <summary>
      /// The whole buffer is dropped without error when CanWrite is false at call time. When
      /// CanWrite holds, WriteBuffer gets the owner's WriteTimeout.
      /// </summary>
      public override void Write(byte[] buffer, int offset, int count)
      {
        if(CanWrite)
        {
          SuperCom.WriteBuffer(m_scom.cid, buffer, offset, m_scom.m_OutTimeout, count);
        }
      }
      /// <summary>
      /// Polls every 10 ms until OutBufferCount reaches 0, with no time limit. The loop also ends
      /// if the port closes, because OutBufferCount reads 0 when closed.
      /// </summary>
      public override void Flush()
      {
        if(m_scom.PortOpen)
        {
          while(m_scom.OutBufferCount > 0)
            SuperCom.RS_Delay(10);
        }
      }

      /// <summary>
      /// True only while the port is open and at least one byte is waiting in the input buffer.
      /// </summary>
      public override bool CanRead
      {
        get
        {
          if(m_scom.PortOpen && m_scom.InBufferCount > 0)
            return true;
          else
            return false;
        }
      }
      /// <summary>
      /// True only while the port is open and the queued output count is below OutBufferSize, which
      /// is re-read from the library on each call.
      /// </summary>
      public override bool CanWrite
      {
        get
        {
          if(m_scom.PortOpen && m_scom.OutBufferCount < m_scom.OutBufferSize)
            return true;
          else
            return false;
        }
      }
      public override bool CanSeek
      {
        get {return false;}
      }
      public override long Seek(long offset, System.IO.SeekOrigin origin)
      {
        return 0;
      }
      public override void SetLength(long value)
      {
      }
      public override long Length
      {
        get {return 0;}
      }
      public override long Position
      {
        get {return 0;}
        set {value = 0;}
      }
      public override bool CanTimeout
      {
        get {return true;}
      }
      /// <summary>
      /// Shares m_InTimeout with the owner's InTimeOut property, so changing either one changes
      /// both ComInput's and the stream's wait.
      /// </summary>
      public override int ReadTimeout
      {
        get
        {
          return m_scom.m_InTimeout;
        }
        set
        {
          m_scom.m_InTimeout = value;
        }
      }
      public override int WriteTimeout
      {
        get
        {
          return m_scom.m_OutTimeout;
        }
        set
        {
          m_scom.m_OutTimeout = value;
        }
      }
    }
    
        /// <summary>
        /// Runs data-packet collection on a thread that lives across collect sessions. Each pass
        /// loops while the owner is open, DPCollect is true and Release has not run, then parks on
        /// an AutoResetEvent until ReStart or Release signals it. nRunCount rises at the start of
        /// each pass, so a starter can wait for a new pass to begin. The owner's m_DPShadowTimeOut
        /// is the by-ref timeout given to each receive, and Stop and Release set it to 0 before
        /// waiting.
        /// </summary>
        private class MyDPThread
        {
            TSCom m_SCom;
            bool bDone;
            bool bRunning;
            int nPrevCount;
            int nRunCount;
            object m_LockDP;
            EventWaitHandle hGo = null;
            WaitHandle[] eventArray = null;
            Thread hThread = null;

            /// <summary>
            /// Starts the thread at once, then spins in 1 ms steps until the thread has bumped
            /// nRunCount or marked itself running. The first pass has therefore begun when the
            /// constructor returns.
            /// </summary>
            public MyDPThread(TSCom ThisSCom)
            { // constructor
                m_LockDP = new object();
                bDone = false;
                bRunning = false;
                m_SCom = ThisSCom;
                nPrevCount = nRunCount = 0;
                hGo = new AutoResetEvent(false);
                eventArray = new WaitHandle[1];
                eventArray[0] = hGo;

                hThread = new Thread(DPThreadProc);
                hThread.Start();
                while (nPrevCount == nRunCount && IsRunning() == false)
                  SuperCom.ThreadDelay(1);
            }

            /// <summary>
            /// Finalizer runs Release, which can block the finalizer thread for up to 10 seconds in
            /// Join.
            /// </summary>
            ~MyDPThread()
            { // destructor
              Release();
              m_LockDP = null;
            }

            /// <summary>
            /// Acts only when Release has not run and no pass is active. It records the pass
            /// counter, signals hGo and waits until the next pass has begun. It returns false when
            /// the thread is already in a pass or has been released.
            /// </summary>
            public bool ReStart()
            {
                bool ret = false;

              lock(m_LockDP)
              {
                // The lock keeps ReStart, Stop and the bDone check in Release from interleaving on
                // the same thread object.
                if (bDone == false && IsRunning() == false)
                {
                  nPrevCount = nRunCount;
                  hGo.Set();
                  while (nPrevCount == nRunCount && IsRunning() == false)
                    SuperCom.ThreadDelay(1);
                  ret = true;
                }
              }

              return ret;
            }

            /// <summary>
            /// If a pass is active, it zeroes the shadow timeout and spins until bRunning clears.
            /// The pass ends only after the loop sees the port closed or DPCollect false, which is
            /// why the DPCollect setter clears its flag before calling Stop. Stop always returns
            /// true.
            /// </summary>
            public bool Stop()
            {
              lock (m_LockDP)
              {
                if (bDone == false && IsRunning() == true)
                {
                  m_SCom.m_DPShadowTimeOut = 0;
                  while (IsRunning() == true)
                    SuperCom.ThreadDelay(1);
                }
              }
              return true;
            }

            /// <summary>
            /// bDone is flipped under the lock, so only the first caller goes on. The event is set
            /// outside the lock so a parked thread wakes, sees bDone and leaves its loop. The
            /// thread is then joined for at most 10 seconds and the handles are dropped. Later
            /// calls do nothing.
            /// </summary>
            public void Release()
            {
                bool bOK = false;

              lock(m_LockDP)
              {
                bOK = !bDone;
                    if (bDone == false)
                    {
                      bDone = true;
                      m_SCom.m_DPShadowTimeOut = 0;
                    }
              }

              // Only the caller that flipped bDone reaches this point, so hGo and hThread are used
              // and cleared once.
              if(bOK == true)
              {
                hGo.Set();
                hThread.Join(10000); // 10 s
                hThread = null;
                hGo = null;
                eventArray = null;
              }
            }

            public bool IsRunning()
            {
              return bRunning;
            }

            /// <summary>
            /// Each outer pass sets bRunning, bumps nRunCount, collects packets while the
            /// conditions hold, then resets hGo and clears bRunning. Unless released, it then
            /// blocks until the next signal.
            /// </summary>
            void DPThreadProc()
            { // Thread function

              while (bDone == false)
              {
                bRunning = true;
                nRunCount++;

                // bOpen and m_DPCollect on the owner are read on every turn, so turning collection
                // off or closing the port ends the pass after the current receive returns.
                while (m_SCom.bOpen && (m_SCom.m_DPCollect == true) && (bDone == false))
                { // As long as SCom Connection available => processing
                  OnDataPacketEventCode Action;
                  int retSize;
                  const int BUFSIZE = 1024;
                  // The buffer is DPLimitLen + 1 bytes, but never less than 1024. A limit of 4000
                  // gives 4001 bytes; a limit of 0 or 500 gives 1024. A new array is made for each
                  // packet, so each event gets its own buffer.
                  int DataPacketBufferSize = m_SCom.m_DPLimitLen + 1;
                  if (DataPacketBufferSize < BUFSIZE)
                    DataPacketBufferSize = BUFSIZE;
                  byte[] buf = new byte[DataPacketBufferSize];

                  // [i] (byte[]) buffer            pointer to the buffer prepared to receive a data packet
                  // <-> (int)*pSize if not NULL    what size can you accept? ; how many bytes data copied?
                  // [i] (byte[])pStart if not NULL pointer to the buffer containing the Start-String
                  // [i] (int) wStartSize           how many chars does the Start-String contain? 0 if omitted
                  // [i] (byte[])pEnd if not NULL   pointer to the buffer containing the End-String
                  // [i] (int) wEndSize             how many chars does the End-String contain? 0 if omitted
                  // [i] (int) dwLimitSize          if set limits the max. bytes in one Data Packet Buffer (<= 0 if omitted)
                  // [i] (int *) pTimeOut: if not NULL <0: infinite; 0: limits the time for receiving a Packet (optional),
                  //                       > 0 ms limits the time for receiving…
                  //                       pTimeOut will return the elapsed time
                  //return code: > 0 SCOMM_DP_OK otherwise error code

                  retSize = buf.Length;
                  // Reset before every call because, per the notes above, the library writes the
                  // elapsed time back through this by-ref value.
                  m_SCom.m_DPShadowTimeOut = m_SCom.m_DPTimeout;
                  // Call this function as often as possible to give the interrupt enough time to collect characters.
                  int gdp = SuperCom.RS_GetDataPacket(m_SCom.cid, buf, ref retSize,
                                      m_SCom.m_DPStart, m_SCom.m_DPStart.Length, m_SCom.m_DPStop, m_SCom.m_DPStop.Length, m_SCom.m_DPLimitLen,
                                      ref m_SCom.m_DPShadowTimeOut);
                  // Open and collect are checked again after the receive returns, so a packet that
                  // completes while the port closes or collection stops is not delivered.
                  // Otherwise SCOM_DP_OK picks OK or NOK, and retSize is passed as the byte count.
                  if (m_SCom.bOpen && m_SCom.m_DPCollect == true)
                  {
                    if (SuperCom.SCOM_DP_OK(gdp) == true)
                      Action = OnDataPacketEventCode.SCOMM_DATAPACKET_OK;
                    else
                      Action = OnDataPacketEventCode.SCOMM_DATAPACKET_NOK;

                    m_SCom.m_events.m_eventOnDataPacket.CallUserDataPacketProc(Action, buf, retSize);
                  }
                } // while SCom open & DP collect

                // hGo is cleared and bRunning dropped before the wait, so ReStart's IsRunning
                // check sees this pass as finished and its Set wakes the next one.
                hGo.Reset();
                bRunning = false;
                // After Release sets bDone, the outer loop ends without waiting again.
                if (bDone == false)
                  WaitHandle.WaitAny(eventArray);
              }

              while (bDone == false) ;
              nRunCount++;
            }
        }

        /// <summary>
        /// Zero-based channel id passed to every library call. CommPort exposes it plus one, and
        /// H_AcceptClient assigns it through CommPort.
        /// </summary>
        int cid = 0;
        private object m_Parent;
        private ComType m_ComType;
        private InputMode m_InputMode;
        private ConnectMode m_ConnectMode;
        /// <summary>
        /// Number of bytes Input reads. 0 means read whatever is currently buffered.
        /// </summary>
        private int m_Inputlen;
        private FIFOControl m_FIFOControl;
        private TDURATION m_Duration;
        private TPROTFLAGS m_ProtFlags;
        private int m_PortPresentMode;
        
        private string m_FileName;
        private long m_FileSize;
        private string m_DownLoadDir;
        private Protocol m_Protocol;
        private int m_ProtocolFileOptions;
        private int m_ConnectTimeout;
        private string m_ModemInitString;
        private string m_ConnectAddress;
        private object m_LockTrigger;
        /// <summary>
        /// Handle supplied from outside through hCom. When it is nonzero, PortOpen attaches it with
        /// ComInithCom instead of calling ComInit. Closing the port resets it to Zero.
        /// </summary>
        private IntPtr m_hCom = IntPtr.Zero;
        private bool m_IgnoreDCD;
        /// <summary>
        /// Set when Connect = true starts a dial, and cleared on hang up and on close. For serial
        /// types, Connected also requires this flag, so a carrier present without a dial from this
        /// instance is not reported.
        /// </summary>
        private bool m_ActivelyConnected;
        private int m_OpenResult;

        /// <summary>
        /// RThreshold and SThreshold are cached here. The Changed flags tell PortOpen to replay
        /// them after opening. m_RThresholdStrict is read by OnComm to drop receive events when no
        /// data is buffered.
        /// </summary>
        private int m_RThreshold;
        private int m_SThreshold;
        private bool m_RThresholdStrict;
        private bool m_RThresholdChanged;
        private bool m_SThresholdChanged;

        private bool m_NullDiscard;
        private string m_ParityReplace;

        /// <summary>
        /// Buffer sizes cached while closed and applied by PortOpen through ComSetBufSize, with
        /// defaults of 8192 in and 2048 out. Both size setters multiply the assigned value by
        /// m_BufferScale.
        /// </summary>
        private int m_InBufferSize;
        private int m_OutBufferSize;
        private int m_BufferScale;

        private char m_XOFFChar;
        private char m_XONChar;
        private int m_TAPIDeviceId;
        private int m_FileError;
        private FileOptions m_FileOptions;

        private DataFilter m_DataFilter;

        private int m_InTimeout;
        private int m_OutTimeout;
        private int m_InputCount;
        private int m_OutputCount;

        private bool m_PlugGuard;
        private bool m_OwnPlugGuard;

        /// <summary>
        /// The Form passed to a constructor, or null when a handle or nothing was given.
        /// H_AcceptClient reuses it for new client instances.
        /// </summary>
        private object m_Form;
        /// <summary>
        /// Created at the first successful open and kept across closes, where it is disconnected
        /// and later reconnected. It is discarded when CommPort moves to another id.
        /// </summary>
        private Events m_events;

        public TCONFIG Config;
        public TINFO Info;
        private bool bOpen;

        /// <summary>
        /// Static, so it counts instances across the whole process. init increments it and the
        /// finalizer decrements it.
        /// </summary>
        private static int m_Count = 0;
        /*Data Packet variables*/
        private bool m_DataMonitoring;
        /// <summary>
        /// Read when monitoring starts and passed by ref to RS_MonitorData. A change takes effect
        /// at the next start.
        /// </summary>
        private int m_DataMonitorOptions;
        private string m_DataMon_FileName = "";
        /// <summary>
        /// The collection thread passes these arrays and their Length to RS_GetDataPacket. An empty
        /// array means no delimiter, and a null array would throw when Length is read.
        /// </summary>
        byte[] m_DPStart;
        byte[] m_DPStop;
        private int m_DPLimitLen;
        private int m_DPTimeout;
        /// <summary>
        /// Written by the collection thread before each receive and by the library after it. Stop
        /// and Release set it to 0 before waiting for the thread.
        /// </summary>
        private int m_DPShadowTimeOut;
        private int m_DPOptions;
        /// <summary>
        /// Off by default. It is both the public DPCollect state and a loop condition of
        /// MyDPThread.
        /// </summary>
        private bool m_DPCollect;
        private MyDPThread m_MyDPThread;
        /*事件變數*/
        private int m_EventMask;
        /// <summary>
        /// 256 or more means no event character. A value below 256 sets mask bit 0x0002 and is sent
        /// as a byte.
        /// </summary>
        private int m_EventChar;
        private bool m_BreakState = false;
        /*檔名變數*/
        private string m_COMName = "";
        /*串列介面變數*/
        private SComStream m_Stream;
        /*視窗變數*/
        private IntPtr m_hWindowHandle = SuperCom.Form_Handle;
        /*觸發字元變數*/
        private byte[] m_Trigger;
        /// <summary>
        /// Bytes staged by the Trigger setter for the next SCOMM_TRIGGER_ADD or SCOMM_TRIGGER_DEL
        /// action. That action replaces them with an empty array after use.
        /// </summary>
        private byte[] m_TriggerToSet = { };
        /*YZ模式變數*/
        private int m_YZMODEMBuffer = 0x00000400;// 1K 1024
        #region 建構函式                                         
        /// <summary>
        /// Every overload runs init first. Where given, ComType is assigned before Settings,
        /// because the Settings setter parses according to the current m_ComType.
        /// </summary>
        public TSCom(int Com, IntPtr FormHandle)
        { // constructor
          init(Com, null, FormHandle);
        }

        public TSCom(int Com, IntPtr FormHandle, ComType nComType)
        { // constructor
          init(Com, null, FormHandle);
          ComType = nComType;
        }

        public TSCom(int Com, IntPtr FormHandle, ComType nComType, string strSettings)
        { // constructor
          init(Com, null, FormHandle);
          ComType = nComType;
          Settings = strSettings;
        }

        /// <summary>
        /// Reading the form's Handle in CreateWindow makes Windows Forms create the window handle
        /// if it does not exist yet.
        /// </summary>
        public TSCom(int Com, Form xForm)
        { // constructor
                init(Com, xForm, CreateWindow(xForm));
        }
        public TSCom(int Com, Form xForm, ComType nComType)
        { // constructor
                init(Com, xForm, CreateWindow(xForm));
                ComType = nComType;
        }

        public TSCom(int Com, Form xForm, ComType nComType, string strSettings)
        { // constructor
                init(Com, xForm, CreateWindow(xForm));
                ComType = nComType;
                Settings = strSettings;
        }

        /// <summary>
        /// Resets each cached option to its default and binds the config and info objects to the
        /// channel. It then asks the library for the channel's current type and assigns it through
        /// the ComType setter, which can query the library again. The stream wrapper is created
        /// last. m_events stays null until the first successful open.
        /// </summary>
        private void init(int Com, object xFormObj, IntPtr xFormHandle)
        {
          bOpen = false;
          m_Form = xFormObj;
          // With no handle given, SuperCom.Form_Handle is used, so event delivery always has a
          // window handle to pass.
          if(xFormHandle != IntPtr.Zero)
            m_hWindowHandle = xFormHandle;
          else
            m_hWindowHandle = SuperCom.Form_Handle;

          cid = Com;
          m_LockTrigger = new object();
          m_ConnectMode = ConnectMode.NonBlocking;
          // 1533 is kept as a marker. On the first open, PortOpen replaces it with the library's
          // current mask while it still equals 1533.
          m_EventMask = 1533;
          m_EventChar = 256;
          // Data Packet variables
          m_DPStart = new byte[0];
          m_DPStop = new byte[0];
          m_DPLimitLen = 0;
          m_DPTimeout = 60000;
          m_DPOptions = 0;
          m_MyDPThread = null;
          // Collection must stay off until DPCollect is set while open; otherwise the thread loop
          // could start with no consumer.
          m_DPCollect = false; // Must be disabled by default.
          m_ProtFlags = new TPROTFLAGS();
          m_Duration = new TDURATION();

          m_FIFOControl = FIFOControl.SCOMM_FIFO_MEDIUM;

          m_Inputlen = 0;
          m_InputMode = InputMode.comInputModeBinary;
          m_Protocol = Protocol.PROTOCOL_ZMODEM;

          m_DownLoadDir = Path.GetTempPath();
          m_DataMon_FileName = m_DownLoadDir + "SCom_Trace.txt";

          m_FileSize = 0;
          m_FileName = "";
          // The pszModemResult field initializer runs before any constructor body, so the 81-byte
          // buffer already exists here.
          pszModemResult[0] = 0;
          m_ConnectAddress = "";
          m_ConnectTimeout = 60000;
          m_ModemInitString = SuperCom.HAYES_INIT_STRING;

          m_Priority = Priority.PRIORITY_MEDIUM;
          m_InBufferSize = 8192;
          m_OutBufferSize = 2048;
          m_BufferScale = 1;

          m_XOFFChar = '\u0013';
          m_XONChar = '\u0011';
          m_BreakState = false;

          m_hCom = IntPtr.Zero;
          m_NullDiscard = false;
          m_ParityReplace = "";
          m_RThreshold = 1;
          m_SThreshold = 1;
          m_RThresholdStrict = false;
          m_RThresholdChanged = false;
          m_SThresholdChanged = false;
          m_TAPIDeviceId = -1;
          m_DataFilter = DataFilter.DATAFILTER_NULL;
          m_FileError = 0;
          m_FileOptions = FileOptions.FO_HONOR_OPTIONS;
          m_OwnPlugGuard = m_PlugGuard = false;
          m_Parent = null;
          m_Count++;

          // The config objects receive the channel id from the constructor; a later CommPort
          // change rebinds them through SetCommId.
          Config = new TCONFIG(cid);
          Info = new TINFO();

          SuperCom.TRS232PARAM comParam = new SuperCom.TRS232PARAM();

          // Query with wFlags 0x200, the same form the ComType getter uses, to learn the type the
          // library already holds for this channel.
          comParam.wFlags = 0x200;
          SuperCom.ComGetSetConfig(cid, ref comParam);
          ComType = (ComType)comParam.ComType;
          m_Stream = new SComStream(this);
        }

        #endregion

        /// <summary>
        /// Returns the control's Handle, or Zero for null. For Zero, init falls back to
        /// SuperCom.Form_Handle.
        /// </summary>
        private IntPtr CreateWindow(Control frm)
        {
            IntPtr ptr = IntPtr.Zero;
            if (frm != null)
                ptr = frm.Handle;

            return ptr;
        }
        /// <summary>
        /// Closing through PortOpen = false runs the full teardown on the finalizer thread,
        /// including stopping jobs and resetting the channel.
        /// </summary>
        ~TSCom()
        { // destructor
            PortOpen = false;
            m_Count--;
        }
        /// <summary>
        /// 串列輸入/輸出Stream
        /// </summary>
        public System.IO.Stream Stream
        {
          // Returns the same SComStream instance every time; it stays bound to this object even
          // after CommPort changes.
          get
          {
            return m_Stream;
          }
        }
        /// <summary>
        /// 所有事件集合
        /// </summary>
        public Events AllEvents
        {
          // Null before the first successful open and after CommPort moves to another channel.
          get
          {
            return m_events;
          }
        }
        /// <summary>
        /// 版本
        /// </summary>
        public string ZRelease
        {
          get { return SuperCom.ComGetVersionString(); }
        }
        /// <summary>
        /// 宣告次數
        /// </summary>
        public int Count
        {
          // Static count shared by all instances, not a per-object value.
          get { return m_Count; }
        }
        /// <summary>
        /// 父SCom
        /// </summary>
        public Object Parent
        {
          get { return m_Parent; }
          set { m_Parent = value; }
        }
        /// <summary>
        /// COM ID
        /// </summary>
        public int CommId
        {
          get { return cid; }
        }
        /// <summary>
        /// 連接埠編號
        /// </summary>
        public int CommPort
        {
          get { return cid + 1; }
          // One-based: assigning 3 selects cid 2. Values of 0 or less are ignored, and so is any
          // value while the port is open.
          set
          {
            if (value > 0)
            {
              if (!bOpen) // 只有在還沒打開連接埠時，才允許設定
              {
                // The event object is bound to the old id, so it is disconnected and dropped. The
                // next PortOpen then builds one for the new channel.
                if ((cid != (value - 1)) && (m_events != null))
                { // 改變port 之前，必須先釋放m_events 物件才行。
                  m_events.DisConnect();
                  m_events = null;
                }
                  
                // The config objects are rebound so their GetConfig and SetConfig calls address
                // the new channel.
                cid = value - 1;
                Config.SetCommId(cid);
              }
            }
          }
        }
        /// <summary>
        /// 視窗物件
        /// </summary>
        public IntPtr hWnd
        {
            get { return m_hWindowHandle; }
        }
        /// <summary>
        /// 視窗名
        /// </summary>
        public Object FormObject
        {
            get { return m_Form; }
        }

        /// <summary>
        /// While open, the getter returns the library's live handle from ComGethCom; otherwise it
        /// returns the stored handle.
        /// </summary>
        public IntPtr hCom
        {
            get
            {
                if (bOpen)
                    return SuperCom.ComGethCom((int)cid);

                return m_hCom;
            }
            // The value is stored only when the current hCom is Zero or the port is closed. While
            // open with a live handle, the assignment is ignored.
            set
            {
                  bool bOK = (hCom == IntPtr.Zero);

                  if (!bOK)
                      bOK = !bOpen;

                  if (bOK)
                      m_hCom = value;
            }
        }


        public string COMName
        {
          get{return m_COMName;}
          set{m_COMName = value;}
        }

        /// <summary>
        /// Runs only while open. It reads the current extended mask and data with -1, adjusts bits
        /// 0x0001 and 0x2000000, and writes both back. Threshold 5 in changed mode clears 0x0001,
        /// sets 0x2000000 and writes dwXThreshold 5. Threshold 0 clears both bits. The default (-3)
        /// sets 0x0001 and clears 0x2000000.
        /// </summary>
        void Set_RThreshold(int value)
        {
          if(bOpen)
          {
            SuperCom.TEVENTDATA xdata = new SuperCom.TEVENTDATA();
            int iMask = SuperCom.ComGetSetEventMaskEx(cid, -1, ref xdata);

            if (m_RThresholdChanged == true)
              iMask = SuperCom.ClearBits(iMask, 0x0001);
            else
              iMask = SuperCom.SetBits(iMask, 0x0001);

            if(value > 0 && m_RThresholdChanged == true)
            { // 有改變門檻，表示規劃為多重門檻制
              xdata.dwXThreshold = value;
              iMask = SuperCom.SetBits(iMask, 0x2000000);
            }
            else // 單一門檻制
            {
              iMask = SuperCom.ClearBits(iMask, 0x2000000);
            }

            SuperCom.ComGetSetEventMaskEx(cid, iMask, ref xdata);
          }
        }

        /// <summary>
        /// -2 and -1 only switch strict mode and leave the threshold as it is. -3 restores 1 in
        /// single mode. Values of 0 and above are stored and mark the threshold as changed. Other
        /// negative values are ignored. While closed, only the fields change, and PortOpen replays
        /// them.
        /// </summary>
        public int RThreshold
        {
          get 
          { 
            return m_RThreshold; 
          }
          set 
          {
            // Strict mode is read by OnComm, which then drops bits 0x2000001 from an event when
            // the input buffer is empty.
            if (value == -2) // strict
            {
              m_RThresholdStrict = true;
              return;
            }
            if (value == -1) // normal
            {
              m_RThresholdStrict = false;
              return;
            }
            if (value == -3) // default
            {
              m_RThreshold = 1;
              m_RThresholdChanged = false;
              Set_RThreshold(m_RThreshold);
            }
            else if (value >= 0)
            {
              m_RThreshold = value;
              m_RThresholdChanged = true;
              Set_RThreshold(value);
            }
          }
        }

        /// <summary>
        /// Runs only while open. EventMask's getter re-reads the mask from the library. Only bit
        /// 0x0004 is switched: on for a positive value, off for 0. The threshold number itself is
        /// not sent.
        /// </summary>
        void Set_SThreshold(int value)
        {
          if(bOpen)
          {
            int iMask = EventMask;

            if(value > 0)
              iMask = SuperCom.SetBits(iMask, 0x0004);
            else
              iMask = SuperCom.ClearBits(iMask, 0x0004);

            SuperCom.ComGetSetEventMaskEx(cid, iMask, IntPtr.Zero);
          }
        }

        /// <summary>
        /// Negative values are ignored. 0 and above are stored, marked for replay by PortOpen, and
        /// applied at once if open.
        /// </summary>
        public int SThreshold
        {
          get 
          { 
            return m_SThreshold; 
          }
          set 
          {
            if (value >= 0)
            {
              m_SThreshold = value;
              m_SThresholdChanged = true;
              Set_SThreshold(value);
            }
          }
        }
        /// <summary>
        /// 連線速度
        /// </summary>
        public int BaudRate
        {
          get{return Config.Serial.BaudRate;}
          // SetConfig applies only when the channel is valid. Otherwise the value stays cached
          // until PortOpen pushes it. The DataBits, StopBits, Parity, Handshaking and Flow setters
          // below follow the same pattern.
          set
          {
            Config.Serial.BaudRate = value;
            Config.Serial.SetConfig();
          }
        }
        /// <summary>
        /// 資料長度
        /// </summary>
        public byte DataBits
        {
          get{return Config.Serial.DataBits;}
          set
          {
            Config.Serial.DataBits  = value;
            Config.Serial.SetConfig();
          }
        }
        /// <summary>
        /// 停止位元
        /// </summary>
        public StopBits StopBits
        {
          get{return Config.Serial.StopBits;}
          set
          {
            Config.Serial.StopBits = value;
            Config.Serial.SetConfig();
          }
        }
        /// <summary>
        /// 校對位元
        /// </summary>
        public Parity Parity
        {
          get{return Config.Serial.Parity;}
          set
          {
            Config.Serial.Parity = value;
            Config.Serial.SetConfig();
          }
        }
        /// <summary>
        /// 傳送控制
        /// </summary>
        public Handshaking Handshaking
        {
          get{return Config.Serial.Handshaking;}
          // Writes the same field as Flow. RTSEnable and DTREnable act only while this is 0.
          set
          {
            Config.Serial.Handshaking = value;
            Config.Serial.SetConfig();
          }
        }
        /// <summary>
        /// 傳送控制
        /// </summary>
        public Handshaking Flow
        {
          get{return Config.Serial.Handshaking;}
          set
          {
            Config.Serial.Handshaking = value;
            Config.Serial.SetConfig();
          }
        }
        /// <summary>
        /// 由引發事件判斷如何進行OnCommEvent
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public OnCommEventCode CommEvent(OnCommEventArgs e)
        {
            // Returns the event code carried in the arguments; port state is not consulted.
            return e.EventCode;
        }

        /// <summary>
        /// Cached copy of the last assigned priority.
        /// </summary>
        private Priority m_Priority;
        /// <summary>
        /// 優先權
        /// </summary>
        public Priority Priority
        { 
          get{ return m_Priority;}
          // ComGetSetPriority takes no channel id, so this setting is library-wide. The field
          // keeps the requested value whatever the library writes back into the byte.
          set
          {
            byte Priority = (byte) value;
            SuperCom.ComGetSetPriority(ref Priority);
            m_Priority = value;
          }
        }
        /// <summary>
        /// 開啟後，串列輸入時自動拋棄Null值後才輸入
        /// </summary>
        public bool NullDiscard
        {
            get { return m_NullDiscard; }
            // Stored only when a serial type (ComType up to RS485) is open, or TAPI is connected;
            // && binds before ||. While closed the value is dropped. This setter only records the
            // flag.
            set
            {
                if (m_ComType <= ComType.COMTYPE_RS485
                    && bOpen == true
                    || m_ComType == ComType.COMTYPE_TAPI
                    && Connect == true) // TAPI 準備就緒
                    m_NullDiscard = value;
            }
        }
        /// <summary>
        /// 開啟後，設定串列輸入發生同位檢查錯誤時，指定一字元帶入，避免遺失
        /// </summary>
        public string ParityReplace
        {
            get { return m_ParityReplace; }
            // Null or empty is ignored. Otherwise only the first character is kept, so "?X" stores
            // "?". It is stored only under the same open or connected condition as NullDiscard.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    if (
                        m_ComType <= ComType.COMTYPE_RS485 &&
                        bOpen == true
                        || m_ComType == ComType.COMTYPE_TAPI &&
                        Connect == true
                        )
                        m_ParityReplace = value.Substring(0, 1);
                }
            }
        }

        /// <summary>
        /// 開啟後的作業事件遮罩
        /// </summary>
        public int EventMask
        {
          // While open, each read re-fetches the mask by passing -1, so the cached value follows
          // the library.
          get 
          {
            if (bOpen)
              m_EventMask = SuperCom.ComGetSetEventMaskEx(cid, -1, IntPtr.Zero);
            return m_EventMask; 
          }
          // Stored and sent on every assignment, whether or not the port is open.
          set 
          {
            m_EventMask = value;
            SuperCom.ComGetSetEventMaskEx(cid, value, IntPtr.Zero);
          }
        }

        /// <summary>
        /// While open, a value of 256 or more clears bit 0x0002, and any lower value sets it and
        /// sends the low byte. For example, 13 sets the bit and sends 13. While closed it is only
        /// stored, and PortOpen reapplies values below 256.
        /// </summary>
        public int EventChar
        {
          get { 
            return m_EventChar; }
          set 
          { 
            m_EventChar = value;
            if (bOpen) 
            {
              if (m_EventChar >= 256)
                m_EventMask = SuperCom.ClearBits(m_EventMask, 0x0002);
              else
                m_EventMask = SuperCom.SetBits(m_EventMask, 0x0002);

              SuperCom.ComGetSetEventMask(cid, m_EventMask, (byte)m_EventChar);
            }
          }
        }

        public char XOFFChar
        {
          get 
          {
            if(bOpen)
            {
              // The library returns both characters packed into 16 bits: low byte XON, high byte
              // XOFF. The defaults read back as 0x1311, giving XON 0x11 and XOFF 0x13.
              ushort val = (ushort)SuperCom.ComGetXONXOFFChars(cid);
              m_XONChar = (char)(val & 0x00FF);
              m_XOFFChar = (char)((val & 0xFF00) >> 8);
            }
            return m_XOFFChar;
          }
          // Both characters are always sent together, truncated to 8 bits, so the other one keeps
          // its cached value.
          set
          {
            m_XOFFChar = value;
            if(bOpen)
              SuperCom.ComSetXONXOFFChars(cid, (byte)m_XONChar, (byte)m_XOFFChar);
          }
        }

        public char XONChar
        {
          get
          {
            if(bOpen)
            {
              ushort val = (ushort)SuperCom.ComGetXONXOFFChars(cid);
              m_XONChar = (char)(val & 0x00FF);
              m_XOFFChar = (char)((val & 0xFF00) >> 8);
            }
            return m_XONChar;
          }
          set
          {
            m_XONChar = value;
            if(bOpen)
              SuperCom.ComSetXONXOFFChars(cid, (byte)m_XONChar, (byte)m_XOFFChar);
          }
        }
        /// <summary>
        /// 中斷訊號
        /// </summary>
        public bool Break
        {
          get { return m_BreakState; }
          // Ignored while closed. The state is recorded after the library call, and PortOpen turns
          // the break back on if it was recorded as true.
          set 
          {
            if (bOpen)
            {
              if (value != false)
                SuperCom.ComBreakOn(cid);
              else
                SuperCom.ComBreakOff(cid);

              m_BreakState = value; // 假設 ComBreak?? 一定成功...
            }
          }
        }
        /// <summary>
        /// 連接埠類型
        /// </summary>
        public ComType ComType
        {
          get
          {
            // When the cached type is COMTYPE_INVALID, it is read from the library with wFlags
            // 0x200 and cached only on TRUE.
            if(m_ComType == ComType.COMTYPE_INVALID)
            {
              SuperCom.TRS232PARAM comParam = new SuperCom.TRS232PARAM();

              comParam.wFlags = 0x200;
              if(SuperCom.TRUE == SuperCom.ComGetSetConfig(cid, ref comParam))
                m_ComType = (ComType)comParam.ComType;
            }

            return m_ComType; 
          }
          set
          { 
            // Accepted only for values 0 to 22 while closed. Each known type is written with
            // wFlags 0x100 and read back with 0x200. It is taken only when the library echoes the
            // same type, and then the matching config is loaded.
            if((int)value >= 0 && (int)value <= 22 && !bOpen)
            {
              ComType oldComType = m_ComType;

              switch (value)
              {
                case ComType.COMTYPE_RS232:
                case ComType.COMTYPE_RS485:
                case ComType.COMTYPE_TAPI:
                {
                  SuperCom.TRS232PARAM comParam = new SuperCom.TRS232PARAM();

                  comParam.wFlags = 0x100;
                  comParam.ComType = (byte)value;
                  if (1 == SuperCom.ComGetSetConfig(cid, ref comParam))
                  {
                    comParam.wFlags = 0x200;
                    if ((1 == SuperCom.ComGetSetConfig(cid, ref comParam)) && ((int)value == (int)comParam.ComType))
                    {
                      m_ComType = value;
                      // Loading the serial cache from the library here keeps later Settings and
                      // PortOpen working from the new type's values.
                      Config.Serial.GetConfig();
                      m_ModemInitString = SuperCom.HAYES_INIT_STRING;
                    }
                  }
                }
                break;
                case ComType.COMTYPE_ISDN:
                {
                  SuperCom.TCAPIPARAMS isdn = new SuperCom.TCAPIPARAMS();

                  isdn.wFlags = 0x100;
                  isdn.ComType = (byte)value;
                  if (1 == SuperCom.ComGetSetConfig(cid, ref isdn))
                  {
                    isdn.wFlags = 0x200;
                    if ((1 == SuperCom.ComGetSetConfig(cid, ref isdn)) && ((int)value == (int)isdn.ComType))
                    {
                      m_ComType = value;
                      Config.Isdn.GetConfig();
                    }
                  }
                }
                break;
                case ComType.COMTYPE_WINSOCK_SERVER:
                case ComType.COMTYPE_WINSOCK_CLIENT:
                {
                  SuperCom.TSOCKETPARAMS soc = new SuperCom.TSOCKETPARAMS();
                  soc.wFlags = 0x100;
                  soc.ComType = (byte)value;
                  if (1 == SuperCom.ComGetSetConfig(cid, ref soc))
                  {
                    soc.wFlags = 0x200;
                    if ((1 == SuperCom.ComGetSetConfig(cid, ref soc)) && ((int)value == (int)soc.ComType))
                    {
                      m_ComType = value;
                      Config.TcpIp.GetConfig(value);
                    }
                  }
                }
                break;
                default:
                break;
              }

              // Reached when a different type was requested but m_ComType did not change, either
              // because the type has no case above or because the echo failed. A third request
              // with wFlags 0x300 is then made, and the type is accepted only if the library
              // echoes it.
              if (m_ComType == oldComType && value != oldComType)
              { // 裝置類型變動
                    SuperCom.TRS232PARAM comParam = new SuperCom.TRS232PARAM();

                    comParam.wFlags = 0x300;
                    comParam.ComType = (byte)value;

                    // Load configuration defaults for the new ComType and check if it has been set.
                    if ((1 == SuperCom.ComGetSetConfig(cid, ref comParam)) && ((int)value == (int)comParam.ComType))
                    {
                        m_ComType = value;
                    }
                }
            }
          }
        }

        /// <summary>
        /// m_OwnPlugGuard records the wish to guard, and m_PlugGuard records that registration
        /// succeeded. The getter reports true if either is set.
        /// </summary>
        public bool PlugGuard
        {
          get
          {
            return m_OwnPlugGuard | m_PlugGuard;
          }
          set
          {
            // RS_ReportPlug(0) is called only when guarding was both wanted and registered, then
            // both flags clear.
            if (value == false) // 要取消監控
            {
              if (m_OwnPlugGuard == true && m_PlugGuard == true) // 原有監控、現在還有監控
              {
                SuperCom.RS_ReportPlug(0, null); // 取消同處理程序裡其他連接埠的監控
              }
              m_OwnPlugGuard = m_PlugGuard = false;
            }
            else
            {
              // Registration needs m_events, so before the first open only the wish is recorded
              // and PortOpen reapplies it. If RS_ReportPlug does not return 1, the wish is cleared
              // as well.
              m_OwnPlugGuard = true; // 要監控
              if (m_events != null)
              {
                SuperCom.PPLUGINFOPROC pProc = (SuperCom.PPLUGINFOPROC)System.Runtime.InteropServices.Marshal.GetDelegateForFunctionPointer(m_events.m_eventOnPlug.UserEventProc, typeof(SuperCom.PPLUGINFOPROC));
                if (1 == SuperCom.RS_ReportPlug(1, m_events.m_eventOnPlug.UserEventProc))
                  m_PlugGuard = true; // Specify the ROOT CommID only to guard.
                m_OwnPlugGuard = m_PlugGuard;
              }
            }
          }
        }
        public string Settings
        {
            // Refreshes the type's config from the library and formats it. Serial gives
            // "baud,parity,data,stop", for example "9600,N,8,1" when Parity holds the code of 'N'.
            // ISDN and Winsock give key=value; pairs. Types without a case give "".
            get
            {
              string settings = "";

              switch (m_ComType)
              {
                case ComType.COMTYPE_RS232:
                case ComType.COMTYPE_RS485:
                  Config.Serial.GetConfig();
                  settings = string.Format("{0},{1},{2},{3}", Config.Serial.BaudRate,Convert.ToChar(Config.Serial.Parity), Config.Serial.DataBits, (int) Config.Serial.StopBits);
                  break;
                case ComType.COMTYPE_ISDN:
                  Config.Isdn.GetConfig();
                  settings = string.Format("OwnExtension={0};Controller={1};CIPValue={2};CIPMask={3};", Config.Isdn.OwnExtension, Config.Isdn.Controller, Config.Isdn.CIPValue, Config.Isdn.CIPMask);
                  break;
                case ComType.COMTYPE_WINSOCK_SERVER:
                case ComType.COMTYPE_WINSOCK_CLIENT:
                  Config.TcpIp.GetConfig(m_ComType);
                  settings = string.Format("IP={0};PORT={1};MaxServerConnections={2};", Config.TcpIp.IP, Config.TcpIp.Port, Config.TcpIp.MaxServerConnections);
                  // Family is written only when it is 6 and DualStack only when true, so the
                  // default or IPv4 states produce no entry.
                  if(Config.TcpIp.Family == 6) // 4|IPv4, 6|IPv6
                  {
                    settings += string.Format("Family=6;");
                  }
                  if(Config.TcpIp.DualStack == true)
                  {
                    settings += string.Format("DualStack=1;");
                  }
                  break;
                default:
                    break;
              }

              return settings; 
            }

            // Trims the text, then parses it according to m_ComType. For a type without a case,
            // the string is ignored. A non-numeric field makes the Convert call throw.
            set
            {
                value = value.Trim();

                switch (m_ComType)
                {
                    case ComType.COMTYPE_RS232:
                    case ComType.COMTYPE_RS485:
                    {
                        // Comma-separated and positional, so trailing fields may be left out.
                        // "19200,e,7" sets baud 19200, parity 'E' and 7 data bits, and leaves stop
                        // bits as they were.
                        value = value.ToUpper();
                        string[] Settings = value.Split(",".ToCharArray());
                        int val;
                        char c;
                        float f;

                        // Baud values of 0 or less are ignored.
                        if (Settings.Length >= 1)
                        {
                            val = Convert.ToInt32(Settings[0]);
                            if (val > 0)
                                Config.Serial.BaudRate = val;
                        }

                        if (Settings.Length >= 2)
                        {
                            // Only the first character of the parity field is used, and only N, E,
                            // O, M or S are accepted.
                            c = Settings[1][0];
                            if (c == 'N' || c == 'E' || c == 'O' || c == 'M' || c == 'S')
                                Config.Serial.Parity = (Parity)c;
                        }

                        if (Settings.Length >= 3)
                        {
                            // Data bits outside 5 to 8 are ignored.
                            byte b = Convert.ToByte(Settings[2]);
                            if (b >= 5 && b <= 8)
                                Config.Serial.DataBits = b;
                        }

                        if (Settings.Length >= 4)
                        {
                            // Stop bits are parsed as a float and accepted strictly between 0 and
                            // 3. Convert.ToByte rounds to even, so "1" gives 1, "2" gives 2 and
                            // "1.5" gives 2.
                            f = Convert.ToSingle(Settings[3]);
                            if (f > 0 && f < 3)
                                Config.Serial.StopBits = (StopBits)Convert.ToByte(f);

                        }

                        // While closed, the values stay cached until PortOpen pushes them.
                        if (bOpen)
                            Config.Serial.SetConfig();
                    }
                        break;

                    case ComType.COMTYPE_ISDN:
                        // Applied only while closed. Pairs are split on ';' and '='; pairs without
                        // '=' and unknown keys are skipped. SetConfig runs at the end.
                        if (bOpen == false)
                        {
                            // The whole string is uppercased, so the own extension is stored in
                            // uppercase too. The "MONITOR" check in OnComm matches against that
                            // stored text.
                            value = value.ToUpper();
                            string[] valueSplit = value.Split(";".ToCharArray());
                            string[] valueSplit2;

                            foreach (string settings in valueSplit)
                            {
                                valueSplit2 = settings.Split("=".ToCharArray());
                                if (valueSplit2.Length > 1)
                                {
                                    switch (valueSplit2[0])
                                    {
                                        case "OWNEXTENSION":
                                            Config.Isdn.OwnExtension = valueSplit2[1];
                                            break;

                                        case "CONTROLLER":
                                            // Controller and CIP value go through Convert.ToByte,
                                            // so text above 255 throws OverflowException.
                                            Config.Isdn.Controller = Convert.ToByte(valueSplit2[1]);
                                            break;
                                        case "CIPVALUE":
                                            Config.Isdn.CIPValue = Convert.ToByte(valueSplit2[1]);
                                            break;

                                        case "CIPMASK":
                                            Config.Isdn.CIPMask = Convert.ToInt32(valueSplit2[1]);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                            Config.Isdn.SetConfig();
                        }
                        break;

                    case ComType.COMTYPE_WINSOCK_SERVER:
                    case ComType.COMTYPE_WINSOCK_CLIENT:
                      if(bOpen == false)
                      {
                        string[] valueSplit = value.Split(";".ToCharArray());
                        string[] valueSplit2;

                        foreach(string settings in valueSplit)
                        {
                          valueSplit2 = settings.Split("=".ToCharArray());
                          if(valueSplit2.Length > 1)
                          {
                            valueSplit2[0] = valueSplit2[0].ToUpper();
                            switch (valueSplit2[0])
                            {
                              case "IP":
                                Config.TcpIp.IP = valueSplit2[1];
                                break;
                              case "PORT":
                                Config.TcpIp.Port = Convert.ToInt32(valueSplit2[1]);
                                break;
                              case "MAXSERVERCONNECTIONS":
                                Config.TcpIp.MaxServerConnections = Convert.ToByte(valueSplit2[1]);
                                break;
                              case "FAMILY":
                                // Family text other than 4 or 6 is dropped, so Settings cannot
                                // select 0.
                                short family = Convert.ToInt16(valueSplit2[1]);
                                switch(family)
                                {
                                  case 4: // IPv4
                                  case 6: // IPv6
                                    Config.TcpIp.Family = family;
                                    break;
                                  default:
                                    break;
                                }
                                break;
                              case "DUALSTACK":
                                // "DUALSTACK=1" turns it on. Any other byte value turns it off.
                                Config.TcpIp.DualStack = (Convert.ToByte(valueSplit2[1]) == 1);
                                break;
                              default:
                                break;
                            }
                          }
                        }
                        // Each assignment pushes the whole TCP cache, including fields that were
                        // not named in the string.
                        Config.TcpIp.SetConfig(m_ComType);
                      }
                        break;

                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// 開啟動作的不成功碼
        /// </summary>
        public int OpenResult
        {
          // 0 after a successful open or after a close. Otherwise it holds the last ComResult code
          // from the failed open.
          get{return m_OpenResult;}
        }
        /// <summary>
        /// 開啟連接埠
        /// </summary>
        public bool PortOpen
        {
          // Requires both the library's ComValid and the local flag.
          get
          {
            if(SuperCom.ComValid(cid) == 1 && bOpen == true)
              return true;
            else
              return false;
          }
          set
          {
            if(value == false)
            {
              // Guarding is released, but the wish is restored so the next successful open
              // registers it again.
              if(m_OwnPlugGuard == true)
              {
                PlugGuard = false;
                m_OwnPlugGuard = true; // restored when the port opens again
              }
              if(bOpen == true)
              {
                // The monitoring flag stays set, so the next open restarts monitoring.
                if(m_DataMonitoring == true)
                  StopDataMonitoring(); // the flag stays, so the port's open restores it

                // Assigning JobProcessing stops every job: pending file queues, data-packet
                // collection and any dial or connection. This happens before TFQ_Stop, event
                // disconnect and ComReset.
                JobProcessing = false;
                SuperCom.TFQ_Stop(cid);
                if(m_events != null)
                  m_events.DisConnect();
                SuperCom.ComReset(cid);
              }
              // These fields are cleared even if the port was not open, so a stale external handle
              // is not reused on the next open.
              m_hCom = IntPtr.Zero;
              bOpen = false;
              m_ActivelyConnected = false;
              m_OpenResult = 0;
            }
            else
            {
              // Opening an already open port returns without touching any state.
              if(SuperCom.ComValid(cid) == 1 && bOpen == true)
                return; // Already Open
              m_OpenResult = 0;
              switch (m_ComType)
              {
                // Winsock settings must be pushed before ComInit, because TCPIPConfig.SetConfig
                // acts only while ComValid is 0.
                case ComType.COMTYPE_WINSOCK_SERVER:
                case ComType.COMTYPE_WINSOCK_CLIENT:
                  Config.TcpIp.SetConfig(m_ComType);
                  break;
              }

              // An external handle from hCom takes priority. Otherwise the channel is initialized,
              // by COMName when one is set.
              if(m_hCom != IntPtr.Zero)
                SuperCom.ComInithCom(cid, m_hCom);
              else
              {
                if(m_COMName != "")
                  SuperCom.ComSetCOMName(SuperCom.CopyStringToZeroTerminatedBuffer(m_COMName));
                SuperCom.ComInit(cid);
              }

              // Open continues only when ComResult is 0 and the channel is valid. Otherwise
              // OpenResult keeps the code and the object stays closed.
              m_OpenResult = SuperCom.ComResult(cid);
              if(m_OpenResult == 0 && SuperCom.ComValid(cid) == 1)
              {
                // Replaces the constructor's 1533 marker with the library's actual mask once, on
                // the first open.
                if (m_EventMask == 1533)
                  m_EventMask = SuperCom.ComGetSetEventMask(cid, -1, 0);

                switch (m_ComType)
                {
                  case ComType.COMTYPE_RS232:
                  case ComType.COMTYPE_RS485:
                    {
                      // A baud of 0 means the cache was never filled, so it is read from the
                      // library before being pushed back.
                      if (Config.Serial.BaudRate == 0)
                        Config.Serial.GetConfig();
                      Config.Serial.SetConfig();
                    }
                    break;
                  case ComType.COMTYPE_TAPI:
                    {
                      Config.Serial.SetConfig();
                    }
                    break;
                  case ComType.COMTYPE_ISDN:
                    {
                      SuperCom.ComSetState(cid, 0, 0, 0, 0, 0);
                    }
                    break;
                  case ComType.COMTYPE_WINSOCK_SERVER:
                  case ComType.COMTYPE_WINSOCK_CLIENT:
                    {
                      SuperCom.ComSetState(cid, 0, 0, 0, 0, 0);
                    }
                    break;
                  default:
                    break;
                }

                // A failure while applying the type state resets the channel, and bOpen stays
                // false.
                m_OpenResult = SuperCom.ComResult(cid);
                if (m_OpenResult == 0)
                {
                  // The event object is built once with the six virtual handlers and reconnected
                  // on later opens.
                  if (m_events == null)
                  {
                    m_events = new Events(
                        cid,
                        m_hWindowHandle,
                        new EventOnComm.OnCommEvent(OnComm),
                        new EventOnFile.OnFileEvent(OnFile),
                        new EventOnPlug.OnPlugEvent(OnPlug),
                        new EventOnConnect.OnConnectEvent(OnConnect),
                        new EventOnDataPacket.OnDataPacketEvent(OnDataPacket),
                        new EventOnTerminal.OnTerminalEvent(OnTerminal)
                        );
                  }
                  else
                  {
                    m_events.Connect();
                  }
                  // bOpen is set before the replays below, because most of those setters act only
                  // while it is true.
                  bOpen = true;

                  if(m_OwnPlugGuard == true)
                    PlugGuard = true;

                  // Reapplies the options cached while closed in this order: FIFO, event
                  // character, XON/XOFF, buffer sizes, break, null and parity handling, thresholds
                  // that were explicitly set, and the data filter.
                  this.FIFOControl = m_FIFOControl;

                  if(m_EventChar < 256)
                    EventChar = m_EventChar; // extra char

                  SuperCom.ComSetXONXOFFChars(cid, (byte)m_XONChar, (byte)m_XOFFChar);

                  SuperCom.ComSetBufSize(cid, m_InBufferSize, m_OutBufferSize);
                  if(m_BreakState == true)
                    Break = value;

                  NullDiscard = m_NullDiscard;
                  ParityReplace = m_ParityReplace;
                  if(m_RThresholdChanged == true)
                    RThreshold = m_RThreshold;
                  if(m_SThresholdChanged == true)
                    SThreshold = m_SThreshold;
                  this.DataFilter = m_DataFilter;

                  // Bit 0x0100 is forced into the event mask if it is missing.
                  if((m_EventMask & (0x0100)) == 0)
                    EventMask |= (0x0100);

                  // 監測模式恢復~
                  if(m_DataMonitoring == true)
                    DataMonitoring = true;
                }
                else
                  SuperCom.ComReset(cid);
              }
            }
          }
        }
        /// <summary>
        /// YZMODEM一次傳送資料
        /// </summary>
        public int YZMODEMBufferSize
        {
          get
          {
            return m_YZMODEMBuffer;
          }
          set
          {
            // Up to 32768 (Int16.MaxValue + 1) is accepted, so 8192 is stored and 40000 is
            // ignored. There is no lower bound. OnFile hands the value out on BLOCKSIZE events for
            // protocol codes 3, 4, 5, 6 and 8.
            if(value <= (Int16.MaxValue + 1))
              m_YZMODEMBuffer = value;
          }
        }
        /// <summary>
        /// 檔案作業選項
        /// </summary>
        public FileOptions FileOptions
        {
          get
          {
            return m_FileOptions;
          }
          set
          {
            // SetFileFlags reads these bits during SENDING, REQUEST and ACCEPT events, and
            // FileReceive checks 0x3000 in them.
            m_FileOptions = value;
          }
        }
        /// <summary>
        /// 檔案作業錯誤碼
        /// </summary>
        public int FileError 
        {
          get
          {
            // Read-and-clear: returns the last code stored by OnFile and resets it, so a second
            // read gives 0.
            int fileError = m_FileError;
            m_FileError = 0;
            return fileError;
          }
          set
          {
            m_FileError = value;
          }
        }

        /// <summary>
        /// The library calls take no channel id, so the yield state is shared by all instances.
        /// </summary>
        public bool YieldState
        {
          get
          {
            return SuperCom.ToBool(SuperCom.RS_GetYieldState());
          }
          set
          {
            if(value)
              SuperCom.RS_SetYieldState(1);
            else
              SuperCom.RS_SetYieldState(0);
          }
        }

        /// <summary>
        /// While open, OFF calls ComDisableFIFO and LOW, MEDIUM and HIGH call ComEnableFIFO with
        /// 64, 128 and 192. The value is always cached, so PortOpen reapplies it.
        /// </summary>
        public FIFOControl FIFOControl
        {
            get { return m_FIFOControl; }

            set
            {
              if(bOpen == true)
              {
                switch(value)
                {
                    case FIFOControl.SCOMM_FIFO_OFF:
                        SuperCom.ComDisableFIFO(cid); break;
                    case FIFOControl.SCOMM_FIFO_LOW:
                        SuperCom.ComEnableFIFO(cid, 64); break;
                    case FIFOControl.SCOMM_FIFO_MEDIUM:
                        SuperCom.ComEnableFIFO(cid, 128); break;
                    case FIFOControl.SCOMM_FIFO_HIGH:
                        SuperCom.ComEnableFIFO(cid, 192); break;
                    default:
                        break;
                }
              }
              m_FIFOControl = value;
            }
        }

        public PortPresentMode PortPresentMode
        {
            get
            {
                return (PortPresentMode)m_PortPresentMode;
            }
            set
            {
                // Only bits 0x10000003 are kept, so assigning 0x7 stores 0x3.
                m_PortPresentMode = (int)value & 0x10000003;
            }
        }

        /// <summary>
        /// The check follows this instance's m_ComType, not the probed channel's type.
        /// </summary>
        public PortPresent PortPresent(int Com)
        {
            PortPresent ret = SYRAVIO.Comm.PortPresent.SCOMM_PORT_UNAVAILABLE;

            // Ids outside 0 to 254 return UNAVAILABLE without a library call.
            if ((Com >= 0) && (Com <= 254))
            {
                switch (m_ComType)
                {
                    case ComType.COMTYPE_RS232:
                    case ComType.COMTYPE_RS485:
                        {
                            // For serial types, the port is probed only when GetComType reports 0
                            // or 1 for it.
                            int ctype = SuperCom.GetComType(Com);
                            if ((ctype >= 0) && (ctype <= 1))
                            {
                                ret = (PortPresent)SuperCom.ComPortPresent(Com);
                            }
                        } break;
                    // Other types are not probed: a valid channel reports BUSY and any other
                    // reports READY.
                    default:
                        {
                            int valid = SuperCom.ComValid(Com);
                            if (valid == (int)1)
                            {
                                ret = SYRAVIO.Comm.PortPresent.SCOMM_PORT_AVAILABLE_BUSY;
                            }
                            else
                            {
                                ret = SYRAVIO.Comm.PortPresent.SCOMM_PORT_AVAILABLE_READY;
                            }
                        } break;
                }
            }

            return ret;
        }

        public string ExtractNamedValue(string strNamedValues, string strName)
        {
            return SuperCom.GetStrVal(strNamedValues, strName);
        }

        /// <summary>
        /// Any code outside 0 to 3 gives an empty string.
        /// </summary>
        public string PresentStatusToString(int PresentStatus)
        {
            string ret = "";
            switch (PresentStatus)
            {
                case 0:
                    ret = "UNAVAILABLE";
                    break;
                case 3:
                    ret = "AVAILABLE";
                    break;
                case 1:
                    ret = "AVAILABLE_READY";
                    break;
                case 2:
                    ret = "AVAILABLE_BUSY";
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Returns semicolon-separated key=value text. strCOMName must not be null, since its
        /// Length is read. A failed or out-of-range lookup leaves "CHECK=UNAVAILABLE;".
        /// </summary>
        public string PortPresentEx(int PortIdx, int ModeBits, string strCOMName)
        {
            string strResult = "CHECK=UNAVAILABLE;";
            SuperCom.TCOMPRESENTDATAEX ComPresentData = new SuperCom.TCOMPRESENTDATAEX();

            // Only bits 0x10000001 of ModeBits go to the library here. Bit 0x0002 is used below
            // for a second lookup.
            ComPresentData.dwFlags = (ModeBits & 0x10000001);


            int ci = (int)m_ComType;
            int count = 0;

            int CItest = strCOMName.Length;
            // PortIdx -1 with no name returns only "COUNT=n;", where n is the library's total for
            // this ComType.
            if (PortIdx == -1 && CItest == 0)
            {
                int tc = SuperCom.ComPortPresentEx(-1, ci, IntPtr.Zero, ref ComPresentData);
                strResult = string.Format("COUNT={0};", tc);
            }
            else
            {
                // For serial types, a non-empty name forces index -1 and a lookup by name. The
                // library may also write the port name into pComName.
                if ((ci >= 0) && (ci <= 1)) // RS232 & RS485
                {
                    byte[] pComName = new byte[64];
                    pComName[0] = 0;

                    if (CItest > 0)
                    { // 需要查詢 CommName
                        SuperCom.CopyStringToByteArray(ref pComName, strCOMName);
                        PortIdx = -1;
                        count = SuperCom.ComPortPresentEx(PortIdx, ci, pComName, ref ComPresentData);
                    }
                    else
                        count = SuperCom.ComPortPresentEx(PortIdx, ci, pComName, ref ComPresentData);

                    // A status between 1 and SCOMM_PORT_AVAILABLE becomes text. Status 2 with a
                    // name gives "CHECK=AVAILABLE_BUSY;NAME=...;".
                    if ((count > 0) && (count <= (int)SYRAVIO.Comm.PortPresent.SCOMM_PORT_AVAILABLE)) // OK  or 已經被開啟
                    {
                        strResult = "CHECK=" + PresentStatusToString(count) + ";";
                        if (pComName[0] != 0) // 串列/並列連接埠名稱
                            strResult += "NAME=" + SuperCom.ByteArrayToString(pComName) + ";";
                        // With mode bit 0x0002, a second lookup reuses pComName and appends TYPE
                        // when the library returns a description.
                        if ((pComName[0] != 0) && (ModeBits & 0x0002) != 0)
                        { // 連接埠在系統中的描述文字
                            ComPresentData.dwFlags |= 0x0002;
                            count = SuperCom.ComPortPresentEx(-1, ci, pComName, ref ComPresentData);
                            if ((count > 0) && (count <= (int)SYRAVIO.Comm.PortPresent.SCOMM_PORT_AVAILABLE) && pComName[0] != 0)
                                strResult += "TYPE=" + SuperCom.ByteArrayToString(pComName) + ";";
                        }
                    }
                }
                else // 非 RS232, RS485
                {
                    // Non-serial types are looked up by index only, without a name buffer.
                    count = SuperCom.ComPortPresentEx(PortIdx, ci, IntPtr.Zero, ref ComPresentData);
                    if ((count > 0) && (count <= (int)SYRAVIO.Comm.PortPresent.SCOMM_PORT_AVAILABLE))
                        strResult = "CHECK=" + PresentStatusToString(count) + ";";
                }
            }

            return strResult;
        }

        /// <summary>
        /// Passed straight to the library without checking bOpen.
        /// </summary>
        public bool TCPNoDelay
        {
            get
            {
                return SuperCom.GetTCPNoDelay(cid);
            }
            set
            {
                SuperCom.SetTCPNoDelay(cid, value);
            }
        }

        /// <summary>
        /// 讀取時要求的字數
        /// </summary>	
        public int InputLen
        {
            // 0 means Input reads everything currently buffered.
            get { return m_Inputlen; }
            set { m_Inputlen = value; }
        }
        /// <summary>
        /// 讀取字元計
        /// </summary>
        public int InputCount
        {
          get
          {
            // Read-and-clear: returns the byte count of the last Input read and resets it to 0.
            int inputCount = m_InputCount;
            m_InputCount = 0;
            return inputCount;
          }
        }
        /// <summary>
        /// 輸出字元計
        /// </summary>
        public int OutputCount
        {
          get
          {
            int outputCount = m_OutputCount;
            m_OutputCount = 0;
            return outputCount;
          }
        }
        /// <summary>
        /// 讀取模式，不作用，固定採用binary
        /// </summary>
        public InputMode InputMode
        {
          get
          {
            return m_InputMode; 
          }
          set
          {
            // The argument is ignored; the mode is always binary.
            m_InputMode = InputMode.comInputModeBinary;
          }
        }
        /// <summary>
        /// 讀取值
        /// </summary>
        public byte[] Input
        {
          get
          {
            byte[] buf;
            // With InputLen 0 and 12 bytes buffered, 12 are requested. Each read consumes the
            // bytes and updates InputCount.
            int iReadLen = m_Inputlen; // 取得要求讀取的字元數

            if (iReadLen == 0)
              iReadLen = InBufferCount; // 需求為0時，讀取所有可得字元
            m_InputCount = ComInput(out buf, iReadLen);

            return buf;
          }
        }
        /// <summary>
        /// 讀取值成為字串
        /// </summary>
        public string InputString
        {
            get
            {
                // Each call reads Input again, so a second call returns later data and the bytes
                // read are removed from the buffer.
                if (m_InputMode == InputMode.comInputModeHexString)
                    return SuperCom.ByteToHexString(Input);
                else
                    return SuperCom.ByteArrayToString(Input);
            }
        }
        /// <summary>
        /// 讀取逾時
        /// </summary>
        public int InTimeOut
        {
          // Shared with the stream's ReadTimeout. 0 selects ComReadEx in ComInput; any other value
          // is passed to ReadBuffer.
          get{return m_InTimeout;}
          set{m_InTimeout = value;}
        }
        /// <summary>
        /// 輸出值成為字串
        /// </summary>
        public string OutputString
        {
          set
          {
            // Ignored while closed. Otherwise the text is converted and sent through Output, which
            // updates OutputCount.
            if(bOpen)
            {
              byte[] outbuf = SuperCom.StringToByteArray(value);
              Output = outbuf;
            }
          }
        }
        /// <summary>
        /// 輸出逾時
        /// </summary>
        public int OutTimeOut
        {
          // Shared with the stream's WriteTimeout. 0 selects ComWriteEx in ComOutput.
          get{return m_OutTimeout;}
          set{m_OutTimeout = value;}
        }
        /// <summary>
        /// 要求輸出之值
        /// </summary>
        public byte[] Output
        {
          // Sends the whole array and stores the count written for OutputCount. A null array
          // throws when Length is read.
          set{m_OutputCount = ComOutput(value, value.Length);}
        }
        /// <summary>
        /// 串列輸入，讀到指定Count的com資料，並指向指定Buffer
        /// </summary>
        /// <param name="Buffer"></param>
        /// <param name="Count"></param>
        /// <returns></returns>
        public int ComInput(out byte[] Buffer, int Count)
        {
            // With Count of 0 or less, or the port closed, it returns 0 and an empty array.
            int iLen = 0;

            if(Count > 0 && bOpen == true)
            {
              Buffer = new byte[Count];
              // A timeout of 0 uses ComReadEx; any other value passes it to ReadBuffer from offset
              // 0.
              if(m_InTimeout == 0)
              {
                iLen = SuperCom.ComReadEx(cid, Buffer, Count);
              }
              else
              {
                iLen = SuperCom.ReadBuffer(cid, Buffer, 0, m_InTimeout, Count);
              }
              // The array is cut to the bytes actually read, so asking for 100 and getting 40
              // returns a 40-byte array.
              Array.Resize(ref Buffer, iLen);
            }
            else
                Buffer = new byte[0];

            return iLen;
        }
        /// <summary>
        /// 串列輸出，讀到指定Count的com資料送出
        /// </summary>
        /// <param name="Buffer"></param>
        /// <param name="Count"></param>
        /// <returns></returns>
        public int ComOutput(byte[] Buffer, int Count)
        {
            // Nothing is sent for a Count of 0 or less or while closed, and 0 is returned.
            int iLen = 0;

            if (Count > 0 && bOpen)
            {
                // Count is clipped to the array, so Count 50 with a 20-byte array sends 20.
                if(Count > Buffer.Length)
                    Count = Buffer.Length;
                // A timeout of 0 uses ComWriteEx. Otherwise WriteBuffer starts at offset iLen,
                // which is still 0 at this point.
                if(m_OutTimeout == 0)
                  iLen = SuperCom.ComWriteEx(cid, Buffer, Count);
                else
                  iLen = SuperCom.WriteBuffer(cid, Buffer, iLen, m_OutTimeout, Count);
            }

            return iLen;
        }
        /// <summary>
        /// 輸入緩衝區大小(可供輸入的緩衝區大小)
        /// </summary>
        public int InBufferSize
        {
          get
          {
            // While open, the library's actual size replaces the cached one, so reads may differ
            // from what was assigned.
            if(bOpen)
              m_InBufferSize = (int)SuperCom.ComBufSize((int)cid, (byte)0);

            return m_InBufferSize;
          }
          set
          {
            // The assigned value is scaled, so 4096 with BufferScale 2 stores 8192. While open,
            // the current output size is read first so ComSetBufSize keeps it.
            m_InBufferSize = value * m_BufferScale;
            if(bOpen)
            {
              m_OutBufferSize = SuperCom.ComBufSize(cid, 1);
              SuperCom.ComSetBufSize(cid, m_InBufferSize, m_OutBufferSize);
            }
          }
        }
        /// <summary>
        /// 輸出緩衝區大小(可供輸出的緩衝區大小)
        /// </summary>
        public int OutBufferSize
        {
          get
          {
            if(bOpen)
              m_OutBufferSize = SuperCom.ComBufSize((int)cid, (byte)1);

            return m_OutBufferSize;
          }
          set
          {
            // Same as InBufferSize: scaled by BufferScale, and while open the current input size
            // is kept in the same ComSetBufSize call.
            m_OutBufferSize = value * m_BufferScale;
            if(bOpen)
            {
              m_InBufferSize = (int)SuperCom.ComBufSize((int)cid, (byte)0);
              SuperCom.ComSetBufSize(cid, m_InBufferSize, m_OutBufferSize);
            }
          }
        }
        /// <summary>
        /// 輸入/輸出緩衝區倍數
        /// </summary>
        public int BufferScale
        {
          // Affects only later size assignments; sizes already stored are not rescaled.
          get{return m_BufferScale;}
          set{m_BufferScale = value;}
        }

        /// <summary>
        /// Returns 0 while closed.
        /// </summary>
        public int InBufferCount// 輸入緩衝區已儲存字元數
        {
            get
            {
                if (bOpen)
                {
                    return SuperCom.ComBufCount((int)cid, (byte)0);
                }
                else
                    return 0;
            }

            // Any assigned value clears the input buffer while open; the number itself is ignored.
            set
            {
              if(bOpen)
                SuperCom.ComBufClear((int)cid, (byte)0);
            }
        }

        public int OutBufferCount
        {
            get
            {
                if (bOpen)
                    return SuperCom.ComBufCount((int)cid, (byte)1);
                else
                    return 0;
            }
            // Any assigned value clears the output buffer while open.
            set
            {
              if(bOpen)
                SuperCom.ComBufClear((int)cid, (byte)1);
            }
        }

        /// <summary>
        /// Same getter and setter as InBufferCount; OutBufferCountEx below mirrors OutBufferCount
        /// the same way.
        /// </summary>
        public int InBufferCountEx
        {
            get
            {
                return InBufferCount;
            }
            set
            {
                InBufferCount = value;
            }
        }

        public int OutBufferCountEx
        {
            get
            {
                return OutBufferCount;
            }
            set
            {
                OutBufferCount = value;
            }
        }

        /// <summary>
        /// Returns false while closed, without asking the library.
        /// </summary>
        public bool CTSHolding // heart beat
        {
            get
            {
                if (!bOpen)
                    return false;
                else
                    if (SuperCom.ComStateCTS(cid) == SuperCom.TRUE)
                        return true;
                    else
                        return false;
            }
        }

        public bool DSRHolding // heart beat
        {
            get
            {
                if (!bOpen)
                    return false;
                else
                    if (SuperCom.ComStateDSR(cid) == SuperCom.TRUE)
                        return true;
                    else
                        return false;

            }
        }

        /// <summary>
        /// 可略過DCD檢查的連線(如使用內含DTE的數據機)
        /// </summary>
        public bool IgnoreDCD
        {
          get{return m_IgnoreDCD;}
          set{m_IgnoreDCD = value;}
        }

        public bool CDHolding
        {
            get
            {
                // IgnoreDCD forces false even when the library reports a carrier.
                if (bOpen && m_IgnoreDCD == false && SuperCom.RS_Carrier(cid) == SuperCom.TRUE)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// 啟動請求送出
        /// </summary>
        public bool RTSEnable
        {
          get 
          {
            if(!bOpen)
              return false;
            else
              return Convert.ToBoolean(SuperCom.ComStateRTS(cid));
          }
          set 
          {
            // Acts only while open with Flow equal to 0. With handshaking the assignment is
            // ignored. DTREnable below follows the same rule.
            if(bOpen && Config.Serial.Flow == 0) // No Handshaking
            {
              if(value == true)
                SuperCom.ComRTSOn(cid);
              else
                SuperCom.ComRTSOff(cid);
            }
          }
        }
        /// <summary>
        /// 指定DTR打開作業
        /// </summary>
        public bool DTREnable
        {
          get 
          {
              if (!bOpen)
                  return false;
              else
                  return Convert.ToBoolean(SuperCom.ComStateDTR(cid));
          }
          set 
          {
              if (bOpen && Config.Serial.Flow == 0) // No Handshaking
              {
                  if (value == true)
                    SuperCom.ComDTROn(cid);
                  else
                    SuperCom.ComDTROff(cid);
              }
          }
        }

        /// <summary>
        /// -1 means no device is chosen; Connect then sends ModemInitString instead of "TAPI:" plus
        /// an id.
        /// </summary>
        public int TAPIDeviceId
        {
            get { return m_TAPIDeviceId; }
            set { m_TAPIDeviceId = value; }
        }

        /// <summary>
        /// The name query with index -1 and no buffers is used as the device count.
        /// </summary>
        public int TAPIDeviceCount
        {
            get
            {
                return SuperCom.RS_TAPIGetDeviceName(cid, -1, IntPtr.Zero, IntPtr.Zero);
            }
        }

        public string TAPIDeviceName
        {
            get
            {
                string devName = "";
                const int MAXDEVNAME = 1024;

                // The name is read into a 1024-byte buffer. A -1 result leaves the returned name
                // empty.
                byte[] buf = new byte[MAXDEVNAME];
                int nBytes = buf.Length;

                int rcode = SuperCom.RS_TAPIGetDeviceName(cid, m_TAPIDeviceId, buf, ref nBytes);
                if (rcode != -1)
                    SuperCom.CopyByteArrayToString(ref devName, buf);

                return devName;
            }

            // Scans devices 0 to count-1 and stops at the first exact, case-sensitive name match.
            // A match at index 2 stores 2; with no match, the id stays -1.
            set
            {
                const int MAXDEVNAME = 1024;
                string devName = "";
                byte[] buf = new byte[MAXDEVNAME];
                int rcode = SuperCom.RS_TAPIGetDeviceName(cid, -1, IntPtr.Zero, IntPtr.Zero);
                int i;
                int nBytes;
                m_TAPIDeviceId = -1;
                for (i = 0; i < rcode && m_TAPIDeviceId == -1; i++)
                {
                    nBytes = buf.Length;
                    if (SuperCom.RS_TAPIGetDeviceName(cid, i, buf, ref nBytes) != -1)
                    {
                        devName = "";
                        SuperCom.CopyByteArrayToString(ref devName, buf);
                        if (value.Equals(devName))
                            m_TAPIDeviceId = i;
                    }
                }
            }
        }

        /// <summary>
        /// 撥號連線逾時
        /// </summary>
        public int ConnectTimeout
        {
          // Default 60000, passed as the timeout to RS_ConnectEx. ModemTimeout is an alias.
          get{return m_ConnectTimeout;}
          set{m_ConnectTimeout = value;}
        }
        /// <summary>
        /// 撥號連線逾時
        /// </summary>
        public int ModemTimeout
        {
          get { return ConnectTimeout; }
          set { ConnectTimeout = value; }
        }
        /// <summary>
        /// 撥號連線之目的地
        /// </summary>
        public string ConnectAddress
        {
          // Copied into a zero-padded buffer for RS_ConnectEx. ModemPhoneNumber is an alias.
          get{return m_ConnectAddress;}
          set{m_ConnectAddress = value;}
        }
        /// <summary>
        /// 撥號連線之目的地
        /// </summary>
        public string ModemPhoneNumber
        {
          get { return ConnectAddress; }
          set { ConnectAddress = value; }
        }
        /// <summary>
        /// 數據機初始化字串
        /// </summary>
        public string ModemInitString
        {
          get{return m_ModemInitString;}
          set{m_ModemInitString = value;}
        }
        /// <summary>
        /// 撥號連線結果
        /// </summary>
        public string ModemResult
        {
            get
            {
                // Decodes the 81-byte result buffer. The library fills it during a connect, and
                // OnComm writes a call or client description into it on rings.
                string s = "";
                SuperCom.CopyByteArrayToString(ref s, pszModemResult);
                return s;
            }
            // Any assigned value clears the buffer by zeroing its first byte.
            set
            {
                pszModemResult[0] = 0;
            }
        }

        /// <summary>
        /// Field initializer, so it exists before init writes to it.
        /// </summary>
        byte[] pszModemResult = new byte[81]; // SCOM_MaxModemResultSize;

        /// <summary>
        /// Blocking passes TRUE as the last RS_ConnectEx argument; NonBlocking, the default, passes
        /// FALSE.
        /// </summary>
        public ConnectMode ConnectMode
        {
          get{return m_ConnectMode;}
          set{m_ConnectMode = value;}
        }

        /// <summary>
        /// Alias of ModemResult; any assignment clears the same buffer.
        /// </summary>
        public string ConnectResult
        {
            get
            {
                return ModemResult;
            }
            set
            {
                pszModemResult[0] = 0;
            }
        }
        /// <summary>
        /// 撥號設備是否連線中
        /// </summary>
        public bool Connected
        {
            get
            {
                if (bOpen)
                {
                    // Serial types report connected only when IgnoreDCD is off, a dial was started
                    // by this instance and the carrier is up. Other types need only the carrier.
                    if (m_ComType <= ComType.COMTYPE_RS485)
                    { // 故意忽略 DTE 型的假DCD現象。
                        if (m_IgnoreDCD == false && m_ActivelyConnected == true && SuperCom.RS_Carrier(cid) == SuperCom.TRUE)
                            return true;
                    }
                    else
                    {
                        if (SuperCom.RS_Carrier(cid) == SuperCom.TRUE)
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True while open and RS_ConnectState reports nonzero.
        /// </summary>
        public bool Connecting
        {
          get
          {
            bool bRet = false;

            if (bOpen)
              if (SuperCom.RS_ConnectState(cid) != 0)
                bRet = true;

            return bRet;
          }
        }
        /// <summary>
        /// 設定此值為true則進行撥號連線動作
        /// </summary>
        public bool Connect
        {
            get
            {
                return Connected;
            }
            // Ignored while closed. m_events is built by every successful open, so it is non-null
            // here.
            set
            {
                if (bOpen)
                {
                    if (value != false)
                    {
                        // Set before the Connected check because for serial types Connected reads
                        // this flag.
                        m_ActivelyConnected = true;

                        // A dial already in progress or an existing connection only writes a note
                        // into the result buffer and returns.
                        if (Connecting)
                        {
                            SuperCom.CopyStringToByteArray(ref pszModemResult, "CONNECTING ALREADY");
                        }
                        else
                            if (Connected)
                            {
                                SuperCom.CopyStringToByteArray(ref pszModemResult, "CONNECTED ALREADY");
                            }
                            else
                            {

                                string s;

                                // TAPI with a chosen device sends "TAPI:" plus the id, such as
                                // "TAPI:2". Otherwise the modem init string is sent.
                                if (m_ComType == ComType.COMTYPE_TAPI && m_TAPIDeviceId != -1)
                                {
                                    s = "TAPI:" + m_TAPIDeviceId.ToString();
                                }
                                else
                                {
                                    s = m_ModemInitString;
                                }

                                // The buffers are one byte longer than the text so the last byte
                                // stays zero.
                                byte[] InitStringBuf = new byte[s.Length + 1];
                                SuperCom.CopyStringToByteArray(ref InitStringBuf, s);

                                byte[] PhoneNumberOrIPAdr = new byte[m_ConnectAddress.Length + 1];
                                SuperCom.CopyStringToByteArray(ref PhoneNumberOrIPAdr, m_ConnectAddress);

                                // The result is cleared before the call so the buffer holds only
                                // this dial's output.
                                pszModemResult[0] = 0; // reset Result Code/modem Result


                                byte bConnectMode;
                                if (m_ConnectMode == ConnectMode.Blocking)
                                    bConnectMode = SuperCom.TRUE;
                                else
                                    bConnectMode = SuperCom.FALSE;

                                // No Wait, means that the function immediately returns to the calling program and does NOT wait for the system to be ready to receive a command.
                                // Wait, means that the function returns when the device driver is completely initialized and ready to receive commands.

                                SuperCom.RS_ConnectEx(cid, m_ConnectTimeout, SuperCom.TRUE, pszModemResult, m_events.m_eventOnConnect.UserEventProc, InitStringBuf, PhoneNumberOrIPAdr, bConnectMode);
                            }
                    }
                    else // 撥號中斷
                    {
                      // False stops both file queues first, then hangs up only if a dial is in
                      // progress or a connection exists.
                      FileReceive = false;
                      FileTransmit = false;

                        if (SuperCom.RS_ConnectState(cid) != 0 || Connected)
                              SuperCom.RSH_HangUp(cid);

                        m_ActivelyConnected = false;
                    }
                }
            }
        }
        /// <summary>
        /// 設定此值為true則進行撥號連線動作
        /// </summary>
        public bool ModemConnect
        {
          // Alias of Connect in both directions.
          get{ return Connect; }
          set{ Connect = value; }
        }
        /// <summary>
        /// 檔名
        /// </summary>
        public string FileName
        {
          get{return m_FileName;} 
          set{m_FileName = value;}
        }
        /// <summary>
        /// 檔名大小
        /// </summary>
        public long FileSize
        {
          get{return m_FileSize;} 
        }
        /// <summary>
        /// 下載目錄(有無\,均可)
        /// </summary>
        public string FileDownLoadDir
        {
          get{return m_DownLoadDir;} 
          set
          {
            // A trailing backslash is appended unless the value already ends in '\' or '/', so
            // "C:\in" becomes "C:\in\". The REQUEST handler in OnFile prefixes file names with
            // this value.
            if(value.EndsWith("\\") || value.EndsWith("/"))
              m_DownLoadDir = value;
            else
              m_DownLoadDir = value + "\\";
          }
        }
        /// <summary>
        /// 傳送檔案協定。
        /// 高位元組可附加檔案選項
        /// </summary>
        public Protocol Protocol
        {
          get{return m_Protocol;}
          set
          {
            // The low byte is the protocol and the high byte the file options, so 0x3005 stores
            // protocol 5 with options 0x3000. Values 17 and above 18 leave both unchanged.
            int protocol = (int)value;
            short options = (short)(protocol & 0xFF00);
            protocol &= 0xFF;
            if (
                (protocol >= 0 && protocol <= 18)
                &&
                ((int)protocol != 17) // 使用者不可以指定 UnKnown
               )
            {
              m_Protocol = (Protocol)protocol;
              m_ProtocolFileOptions = options;
            }
          }
        }
        /// <summary>
        /// 設為 true 傳送檔案；設為 false 則清除全部檔案工作
        /// </summary>
        public bool FileTransmit
        {
            get
            {
                // True while open and the transfer queue holds at least one file.
                if (!bOpen)
                    return false;
                else
                    if (TFQFileCount > 0)
                        return true;
                    else
                        return false;
            }
            // Ignored while closed. False clears the entire queue, which also drops pending
            // receives.
            set
            {
                if (bOpen)
                {
                    if (value == true)
                    {
                        // An empty FileName queues nothing.
                        if (m_FileName != "")
                        {
                            byte[] FName = SuperCom.StringToFileAnsiBuffer(m_FileName);
                            SuperCom.RS_TXFileEx(cid, (short) m_Protocol, FName, m_events.m_eventOnFile.UserEventProc);
                            
                        }
                    }
                    else
                        TFQFileCount = 0; // Delete all TFQ File Entrys
                }
            }
        }
        /// <summary>
        /// 設為 true 接收檔案；設為 false 則清除全部檔案工作
        /// </summary>
        public bool FileReceive
        {
            get
            {
                // Relies on TFQFileCount, which already reads 0 when closed.
                if (TFQFileCount > 0)
                    return true;
                else
                    return false;
            }
            set
            {
                if (bOpen)
                {
                    if (value == true)
                    {
                        byte[] FName = SuperCom.StringToFileAnsiBuffer(m_FileName);
                        short iProtocol = (short) m_Protocol;
                        // For extended XMODEM protocols, when BitsSet reports 0x3000 in the
                        // protocol's high byte or in FileOptions, 0x3000 is ORed into the protocol
                        // code passed to RS_RXFileEx.
                        if ( SuperCom.IsExtXMODEM(iProtocol) )
                        {
                          if(SuperCom.BitsSet(m_ProtocolFileOptions, 0x3000) || SuperCom.BitsSet((int)m_FileOptions, 0x3000))
                          { // Merge into a new Protocol setting
                            iProtocol |= (short)(0x3000);
                          }
                        }
                        SuperCom.RS_RXFileEx(cid, iProtocol, FName, m_events.m_eventOnFile.UserEventProc);
                    }
                    else
                        TFQFileCount = 0; // Delete all TFQ File Entrys
                }
            }
        }

        /// <summary>
        /// Indicates if a job is still processing.
        /// </summary>
        public bool JobProcessing
        {
            get
            {
              // Checks in order: dialing, file queues, packet collection, a pending queue stop,
              // then the library's job state. It returns true at the first busy source.
              bool bOK = Connecting;

              if(bOK == false)
                bOK = FileReceive;

              if(bOK == false)
                bOK = FileTransmit;

              if(bOK == false)
                bOK = DPCollect;

              if(bOK == false) // Waiting for the elapsed seconds...
                bOK = SuperCom.TFQ_StopStatus(CommId);

              if(bOK == false)
                bOK = SuperCom.RS_JobProcessing(CommId) != 0;


              return bOK;
            }

            // Any assigned value, true or false, stops everything. The queue stop is triggered
            // first, then files, collection and the connection are ended.
            set
            {
              SuperCom.TFQ_TriggerStop(CommId); // Waiting for the elapsed seconds...

              FileReceive = false;
              FileTransmit = false;
              DPCollect = false;
              Connect = false; // Hang Up

              // A single 50 ms delay is added if any job still reports busy; the property does not
              // wait beyond that.
              if(Connecting || Connect || FileReceive || FileTransmit || DPCollect)
                SuperCom.RS_Delay(50);
            }
        }
        /// <summary>
        /// 傳送檔案的個數
        /// </summary>
        public int TFQFileCount
        {
          get
          { 
            // Returns 0 while closed.
            if(bOpen)
              return SuperCom.TFQ_QueueCount((int)cid);
            else
              return 0;
          }
          // Any assigned value clears the queue while open.
          set
          {
            if(bOpen)
              SuperCom.TFQ_Clear(cid);
          }
        }

        public long TFQFileSize
        {
          get
          { 
            if(bOpen)
              return SuperCom.TFQ_QueueFileSize((int)cid);
            else
              return 0;
          }
        }

        /// <summary>
        ///   作業耗時    
        /// </summary>
        public int Duration
        {
          get
          { 
            // Elapsed comes from the last COMPLETE, ERROR or REMIND file event, measured from the
            // SENDING event's start.
            return m_Duration.Elapsed;
          }
          // Any assigned value zeroes both the start and the elapsed time.
          set
          {
            m_Duration.Start = m_Duration.Elapsed = 0;
          }
        }

        /// <summary>
        /// Returns the values last given to SetProtFlags; OnFile merges Flags and Data into
        /// outgoing transfers.
        /// </summary>
        public void GetProtFlags(ref int Flags, ref int Data, ref int FlagsEx, ref int DataEx)
        {
          Flags = m_ProtFlags.Flags;
          Data = m_ProtFlags.Data;
          FlagsEx = m_ProtFlags.FlagsEx;
          DataEx = m_ProtFlags.DataEx;
        }
        public void SetProtFlags(int Flags, int Data, int FlagsEx, int DataEx)
        {
          m_ProtFlags.Flags = Flags;
          m_ProtFlags.Data = Data;
          m_ProtFlags.FlagsEx = FlagsEx;
          m_ProtFlags.DataEx = DataEx;
        }
        /// <summary>
        /// 資料過濾
        /// </summary>
        public DataFilter DataFilter
        {
            get { return m_DataFilter; }

            // Calls the library even while closed. A filter other than DATAFILTER_NULL enables it
            // with mode 1; DATAFILTER_NULL disables it with mode 2. PortOpen and a Winsock carrier
            // event reapply it.
            set
            {
              m_DataFilter = value;
              if (m_DataFilter != DataFilter.DATAFILTER_NULL)
                SuperCom.ComFilterInit((int)cid, (int)m_DataFilter, 1);// Enable
              else
                SuperCom.ComFilterInit((int)cid, 0, 2); // Disable
            }
        }

        /// <summary>
        /// Only ZMODEM and extended XMODEM are adjusted; other protocols keep the options the event
        /// carried.
        /// </summary>
        private void SetFileFlags(OnFileEventArgs e)
        {
        if(SuperCom.IsZMODEM(e.Protocol))
        {
          if(SuperCom.BitsSet(e.ProtFlags, 0x0080))
          {
            if(SuperCom.BitsSet((int)m_FileOptions, 0x0020))
            {
              // With ZMODEM bit 0x0080 set and FileOptions holding 0x0020, the local options
              // replace the event's options when BitsSet reports any of 0x00CF in them, and are
              // ORed in otherwise. Without 0x0020, that bit is removed from the event's options.
              if(SuperCom.BitsSet((int)m_FileOptions, 0x00CF))
                e.ExtFileOptions = (int)m_FileOptions; // Overwrite ZReceive data
              else
                e.ExtFileOptions = SuperCom.SetBits(e.ExtFileOptions, (int)m_FileOptions); // Add new values - merge
            }
            else
              e.ExtFileOptions = SuperCom.ClearBits(e.ExtFileOptions, 0x0020); // Remove OverWrite
          }
        }
        else if(SuperCom.IsExtXMODEM(e.Protocol))
        {
          // Extended XMODEM always ORs the local options into the event's options.
          e.ExtFileOptions = SuperCom.SetBits(e.ExtFileOptions, (int)m_FileOptions); // Add new values - merge
        }
        }

        /// <summary>
        /// Resolves both paths to full form and compares them as a case-insensitive prefix.
        /// "C:\dl\..\x.bin" resolves to "C:\x.bin" and is outside "C:\dl\". An empty download
        /// directory means the current directory.
        /// </summary>
        private bool IsInsideDownLoadDir(string path)
        {
          string baseDir = Path.GetFullPath(string.IsNullOrEmpty(m_DownLoadDir) ? "." : m_DownLoadDir);
          // The trailing separator stops a sibling such as "C:\dlx\a" from matching the base
          // "C:\dl".
          if(!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            baseDir += Path.DirectorySeparatorChar;
          string fullPath = Path.GetFullPath(path);
          return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Uses the hCom getter, so it passes the live handle while open and the stored one
        /// otherwise.
        /// </summary>
        public IntPtr GetShareablehCom(SHARED_HANDLE_INFO Info)
        {
            return SuperCom.ComShareableHandle(hCom,  Info);
        }

        public IntPtr GetShareableHandle(IntPtr hConnection, SHARED_HANDLE_INFO Info)
        {
            return SuperCom.ComShareableHandle(hConnection, Info);
        }

        /// <summary>
        /// Defaults to the temp path plus "SCom_Trace.txt". An empty name sends monitored data to
        /// the global buffer instead of a file.
        /// </summary>
        public string DataMonitoringName
        {
            get { return m_DataMon_FileName;}
            set { m_DataMon_FileName = value; }
        }

        /// <summary>
        /// Data Monitoring中的資料儲存格式；0x01 for RECV; 0x02 for XMIT
        /// </summary>
        public int DataMonitorOptions
        {
          // Read only when monitoring starts; changing it while monitoring runs has no effect
          // until the next start.
          get {return m_DataMonitorOptions;}
          set {m_DataMonitorOptions = value;}
        }

        /// <summary>
        /// 將此值設為 true 開啟即時監視傳送/接收的資料；設為 false 則關閉此功能。
        /// </summary>
        public bool DataMonitoring
        {
            get
            {
                return m_DataMonitoring;
            }

            set
            {
                // The flag is always stored, but the library is called only while open. PortOpen
                // starts or stops monitoring from the stored flag.
                m_DataMonitoring = value;
                if (value)
                {
                  if(bOpen)
                    StartDataMonitoring(m_DataMon_FileName);
                }
                else
                {
                  if(bOpen)
                    StopDataMonitoring();
                }
            }
        }
        /// <summary>
        /// 擷取監視資料；設定時將緩衝區初始化
        /// </summary>
        public string DataMonitoringData
        {
            get
            {
                int len = 0;
                // The library is first asked with mode 4 for the data length, then with mode 3 for
                // the data itself.
                if (bOpen && SuperCom.RS_MonitorData(cid, 4, IntPtr.Zero, ref len) != 0 && len > 0)
                {
                    byte[] buf = new byte[len];
                    if (SuperCom.RS_MonitorData(cid, 3, buf, ref len) != 0 && len > 0)
                    {
                        string datamonitoringdata = "";
                        // Bytes become chars up to the first zero or the reported length, so
                        // 'O','K',0 gives "OK".
                        for (int i = 0; i < len && i < buf.Length && buf[i] != 0; i++)
                            datamonitoringdata += Convert.ToChar(buf[i]);

                        return datamonitoringdata;
                    }
                }

                return "";
            }

            // Any assigned value clears the monitor buffer while open.
            set
            {
                if (bOpen)
                {
                    SuperCom.RS_MonitorData(cid, 5, IntPtr.Zero, IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// An empty name selects the global buffer. Otherwise the name is converted to bytes and
        /// passed as the target file.
        /// </summary>
        void StartDataMonitoring(string sFileName)
        {
          int wOptions = m_DataMonitorOptions;
          if(sFileName.Length == 0)
          { // Store data packets into the global data buffer
            SuperCom.RS_MonitorData(cid, 1, IntPtr.Zero, ref wOptions);
          }
          else
          { // Store data packets into the specified data file
            byte[] bFileName = SuperCom.StringToByteArray(sFileName);

            SuperCom.RS_MonitorData(cid, 1, bFileName, ref wOptions);
          }
        }

        /// <summary>
        /// Mode 0 stops monitoring for this channel.
        /// </summary>
        void StopDataMonitoring()
        {
          SuperCom.RS_MonitorData(cid, 0, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// 觸發字元
        /// </summary>
        public Byte[] Trigger
        {
            // Returns the bytes last matched by TriggerSignaled, not the bytes staged by the
            // setter.
            get
            {
                byte[] b;
                lock (m_LockTrigger)
                {
                    b = m_Trigger;
                }
                return b;
            }
            // Only stages the bytes; they take effect when TriggerAction is set to
            // SCOMM_TRIGGER_ADD or SCOMM_TRIGGER_DEL.
            set
            {
                lock (m_LockTrigger)
                {
                    m_TriggerToSet = value;
                }
            }
        }
        /// <summary>
        /// 觸發字元
        /// </summary>
        public TriggerSignaled TriggerSignaled
        {
            // Each read polls RS_WaitString with flag 0x80000 into a 1024-byte buffer. The match
            // is classified as ZMODEM, Kermit, extended XMODEM or user, in that order. NONE is
            // returned when nothing matched, and m_Trigger then keeps its old value.
            get
            {
                TriggerSignaled trigsig = TriggerSignaled.SCOMM_TRIGGER_IS_NONE;
                int ret;
                int bufsize = 1024;


                byte[] buf = new byte[bufsize];
                
                ret = SuperCom.RS_WaitString(cid, buf, ref bufsize, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, 0x80000);

                if (ret > 0 && bufsize > 0)
                {
                    if (SuperCom.TriggerIsZMODEM(buf, bufsize) == 1)
                        trigsig = TriggerSignaled.SCOMM_TRIGGER_IS_ZMODEM;
                    else if (SuperCom.TriggerIsKERMIT(buf, bufsize) == 1)
                        trigsig = TriggerSignaled.SCOMM_TRIGGER_IS_KERMIT;
                    else if (SuperCom.TriggerIsEXMODEM(buf, bufsize) == 1)
                        trigsig = TriggerSignaled.SCOMM_TRIGGER_IS_EXMODEM;
                    else
                        trigsig = TriggerSignaled.SCOMM_TRIGGER_IS_USER;
                  
                    // Trigger must copy
                    lock (m_LockTrigger)
                    {
                        int i;
                        // The matched bytes are copied into a fresh array under the lock, so a
                        // concurrent Trigger read sees either the old or the new array.
                        m_Trigger = new byte[bufsize];
                        for (i = 0; i < bufsize; i++)
                        {
                            m_Trigger[i] = buf[i];
                        }
                    }

                }

                return trigsig;
            }
        }

        public TriggerAction TriggerAction
        {
            set
            {
                if (bOpen)
                {
                    // Ignored while closed. Built-in trigger kinds fetch their sequence from the
                    // library into this 64-byte buffer. bufsize is reset before each fetch because
                    // the call writes the actual length back through it.
                    byte[] Buf = new byte[64];
                    int bufsize;


                    switch (value)
                    {
                        case (TriggerAction.SCOMM_TRIGGER_ADD_ZMODEM):
                            // ZMODEM registers two sequences, fetched with indexes 1 and 2.
                            bufsize = Buf.Length;
                            SuperCom.TriggerGetZMODEM(1, Buf, ref bufsize);
                            SuperCom.TriggerAdd(cid, Buf, bufsize);
                            bufsize = Buf.Length;
                            SuperCom.TriggerGetZMODEM(2, Buf, ref bufsize);
                            SuperCom.TriggerAdd(cid, Buf, bufsize);
                            break;
                        case (TriggerAction.SCOMM_TRIGGER_DEL_ZMODEM):
                            bufsize = Buf.Length;
                            SuperCom.TriggerGetZMODEM(1, Buf, ref bufsize);
                            SuperCom.TriggerDel(cid, Buf, bufsize);
                            bufsize = Buf.Length;
                            SuperCom.TriggerGetZMODEM(2, Buf, ref bufsize);
                            SuperCom.TriggerDel(cid, Buf, bufsize);
                            break;
                        case (TriggerAction.SCOMM_TRIGGER_ADD_KERMIT):
                            bufsize = Buf.Length;
                            SuperCom.TriggerGetKERMIT(Buf, ref bufsize);
                            SuperCom.TriggerAdd(cid, Buf, bufsize);
                            break;
                        case (TriggerAction.SCOMM_TRIGGER_DEL_KERMIT):
                            bufsize = Buf.Length;
                            SuperCom.TriggerGetKERMIT(Buf, ref bufsize);
                            SuperCom.TriggerDel(cid, Buf, bufsize);
                            break;

                      case (TriggerAction.SCOMM_TRIGGER_ADD_EXMODEM):
                        bufsize = Buf.Length;
                        SuperCom.TriggerGetEXMODEM(Buf, ref bufsize);
                        SuperCom.TriggerAdd(cid, Buf, bufsize);
                        break;
                      case (TriggerAction.SCOMM_TRIGGER_DEL_EXMODEM):
                        bufsize = Buf.Length;
                        SuperCom.TriggerGetEXMODEM(Buf, ref bufsize);
                        SuperCom.TriggerDel(cid, Buf, bufsize);
                        break;

                    // The staged bytes are used once and then replaced with an empty array, so
                    // repeating ADD or DEL does nothing until new bytes are staged.
                    case (TriggerAction.SCOMM_TRIGGER_ADD):
                        lock (m_LockTrigger)
                        {
                            if (m_TriggerToSet != null && m_TriggerToSet.Length > 0)
                            {
                                SuperCom.TriggerAdd(cid, m_TriggerToSet, m_TriggerToSet.Length);
                                m_TriggerToSet = new byte[0];
                            }
                        }
                        break;
                    case (TriggerAction.SCOMM_TRIGGER_DEL):
                        lock (m_LockTrigger)
                        {
                            if (m_TriggerToSet != null && m_TriggerToSet.Length > 0)
                            {
                                SuperCom.TriggerDel(cid, m_TriggerToSet, m_TriggerToSet.Length);
                                m_TriggerToSet = new byte[0];
                            }
                        }
                        break;

                        // Flag 0x40000 with no buffers clears the channel's triggers.
                        case (TriggerAction.SCOMM_TRIGGER_CLEAR):
                            SuperCom.RS_WaitString(cid, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, 0x40000);
                            break;
                    }
                }

            }
        } // TriggerAction

        /// <summary>
        /// DataPacket起始字元
        /// </summary>
        public Byte[] DPStart
        {
          // The collection thread reads this array's Length, so it must not be null while
          // DPCollect is on.
          get
          {
            return m_DPStart;
          }
          set
          {
            m_DPStart = value;
          }
        }
        /// <summary>
        /// DataPacket結束字元
        /// </summary>
        public Byte[] DPStop
        {
          get
          {
            return m_DPStop;
          }
          set
          {
            m_DPStop = value;
          }
        }

        /// <summary>
        /// Default 60000, copied into the shadow timeout before each packet, so a change takes
        /// effect at the next receive.
        /// </summary>
        public int DPTimeout
        {
          get{return m_DPTimeout;}
          set{m_DPTimeout = value;}
        }

        /// <summary>
        /// Sent to the library immediately when collection is on; otherwise it is sent when
        /// DPCollect is next set to true.
        /// </summary>
        public int DPOptions
        {
          get{return m_DPOptions;}
          set
          {
            m_DPOptions = value;
            if(m_DPCollect == true)
              SuperCom.RS_GetSetDataPacketExOptions(CommId, m_DPOptions);
          }
        }
        /// <summary>
        /// DataPacket長度上限
        /// </summary>
        public int DPLimitLen
        {
          // Also sizes the receive buffer: DPLimitLen + 1 bytes, but at least 1024.
          get{return m_DPLimitLen;}
          set{m_DPLimitLen = value;}
        }

        public bool DPCollect
        {
            get
            {
              return m_DPCollect;
            }
            set
            {
              // Enabling is ignored while closed. The flag is set first because it is the thread's
              // loop condition.
              if(value == true)
              { // Enabling DP-Collection
                if (bOpen)
                {
                  m_DPCollect = true;
                  SuperCom.RS_GetSetDataPacketExOptions(CommId, m_DPOptions);
                  if(m_MyDPThread == null)
                    m_MyDPThread = new MyDPThread(this);
                  else
                    m_MyDPThread.ReStart();

                  // DPCollect then reads back whether the thread actually entered a pass, so a
                  // pass that ended at once leaves it false.
                  if (m_MyDPThread != null)
                    m_DPCollect = m_MyDPThread.IsRunning();
                }
              }
              else // Disabling DP-Collection
              {
                // After Stop and Release the thread object is dropped, so the next enable creates
                // a new one.
                m_DPCollect = false; // Must disable!!! Otherwise this thread is running like crazy.
                if(m_MyDPThread != null)
                {
                  m_MyDPThread.Stop();
                  m_MyDPThread.Release();
                  m_MyDPThread = null;
                }
              }
            }
        }
        /// <summary>
        /// COMM事件處理
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnComm(OnCommEventArgs e)
        {
          // Called through the event object for each communication event; subclasses extending it
          // should call this base to keep the ring bookkeeping.
          OnCommEventCode evCode = e.EventCode;

          // In strict mode, bits 0x2000001 are removed from the event when nothing is left in the
          // input buffer.
          if(m_RThresholdStrict == true && 0 != (evCode & (OnCommEventCode)0x2000001) && SuperCom.ComBufCount(cid, 0) == 0)
            e.ClearEventBits(0x2000001);

          // For Winsock types, a CD event with the carrier up reapplies the cached data filter.
          if(SuperCom.BitsSet(evCode, OnCommEventCode.SCOMM_EV_CD))
          { // 只有在檢測到Carrier成功,才啟動DataFilter.
              if(m_ComType == ComType.COMTYPE_WINSOCK_SERVER || m_ComType == ComType.COMTYPE_WINSOCK_CLIENT)
              {
                if(SuperCom.RS_Carrier(e.ComId) == SuperCom.TRUE)
                {
                  DataFilter = m_DataFilter;
                }
              }
          }

          // On a ring, ISDN stores the called and calling numbers and a server stores the client's
          // address. Both write a summary into the result buffer.
          if(SuperCom.BitsSet(evCode, OnCommEventCode.SCOMM_EV_RING))
          {
            if(m_ComType == ComType.COMTYPE_ISDN)
            {
              SuperCom.TCAPIINFO tcapiinfo = new SuperCom.TCAPIINFO();
              tcapiinfo.szCalled = new byte[20];
              tcapiinfo.szCalling = new byte[20];

              if(SuperCom.ComGetInfo(cid, ref tcapiinfo) == 1)
              {
                string sData = "";
                SuperCom.CopyByteArrayToString(ref sData, tcapiinfo.szCalled);

                // RetCode 1 is set when the own extension contains "MONITOR" or does not contain
                // the called number as a substring. With "123;456", a call to "456" keeps RetCode
                // and a call to "789" gets 1. An empty called number always matches.
                if(Config.Isdn.OwnExtension.Length > 0)
                {
                  if(Config.Isdn.OwnExtension.IndexOf("MONITOR") != -1)
                    e.RetCode = 1; // Accept no one
                  else if(Config.Isdn.OwnExtension.IndexOf(sData) == -1)
                    e.RetCode = 1; // Accept no one
                }
                // sData is reused: it holds the called number here and the calling number after
                // the next copy.
                Info.Isdn.Called = sData;

                SuperCom.CopyByteArrayToString(ref sData, tcapiinfo.szCalling);
                Info.Isdn.Calling = sData;
                string sInfo = "Call from " + Info.Isdn.Calling + " to " + Info.Isdn.Called;
                SuperCom.CopyStringToByteArray(ref pszModemResult, sInfo);

              } // end if
            } // end if COMTYPE_ISDN
            else if(m_ComType == ComType.COMTYPE_WINSOCK_SERVER)
            {
              // The client's IP, port and socket are stored for AcceptClient. The port goes
              // through ushort so values above 32767 read positive.
              SuperCom.TSOCKETINFO tsocketinfo = new SuperCom.TSOCKETINFO();
              tsocketinfo.szIP = new byte[64];
              if(SuperCom.ComGetInfo(cid, ref tsocketinfo) == 1)
              {
                  string sIP = "";
                SuperCom.CopyByteArrayToString(ref sIP, tsocketinfo.szIP);
                Info.TcpIp.ClientIP = sIP;
                Info.TcpIp.ClientPort = (ushort)tsocketinfo.wPort;
                Info.TcpIp.ClientSocket = (IntPtr)tsocketinfo.hCom;

                string sInfo = "Connected IP=" + Info.TcpIp.ClientIP + ", Port=" + Info.TcpIp.ClientPort;
                SuperCom.CopyStringToByteArray(ref pszModemResult, sInfo);
              } // end if
            } // end if COMTYPE_WINSOCK_SERVER
          } // end if EV_RING
        }
        /// <summary>
        /// File事件處理
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnFile(OnFileEventArgs e)
        {
        // The size comes from the event's file data. When that is 0 and Data is positive, Data is
        // used instead.
        if(e.FileData.FileSize == 0 && e.Data > 0)
          m_FileSize = e.Data;
        else
          m_FileSize = e.FileData.FileSize;

        switch((OnFileEventAction)e.Action)
          {
          // SENDING records the start time and ORs the stored protocol flags into the event's
          // flags.
          case OnFileEventAction.SCOMM_FILE_SENDING:
            m_Duration.Start = SuperCom.ComGetSysTime();

            e.ProtFlags = SuperCom.SetBits(e.FileData.ProtFlags, m_ProtFlags.Flags);
            // For protocol 0 with stored flag 0x100000, that flag is forwarded and the stored Data
            // goes into Flags2.
            if(e.FileData.Protocol == 0
                && SuperCom.BitsSet(m_ProtFlags.Flags, 0x100000) // Transmit only
              )
            { // Send Zero Length binary file as an immediate buffer
              e.ProtFlags |= 0x100000;
              e.Flags2 = m_ProtFlags.Data; // could be 0, means use FileLength contained in buffer
            }

            SetFileFlags(e);
            break;

          // Relative names, meaning no ':' and no leading '/' or '\', are placed under the
          // download directory if they stay inside it. Otherwise, and for absolute names, only the
          // file name part is kept. "sub/a.txt" stays as given, while "../x" and "C:\t\x" both
          // become the directory plus "x".
          case OnFileEventAction.SCOMM_FILE_REQUEST:
            string text = e.FileName;
            if(!text.Contains(":")
               && text[0] != '\\'
               && text[0] != '/'
               )
            {
              e.FileName = m_DownLoadDir + text;
              if(!IsInsideDownLoadDir(e.FileName))
                e.FileName = m_DownLoadDir + Path.GetFileName(text);
            }
            else
              e.FileName = m_DownLoadDir + Path.GetFileName(text);

            // The final path is stored so FileName reports it after the request event.
            m_FileName = e.FileName;
            SetFileFlags(e);
            break;

          // ACCEPT records the name from the event without rewriting it.
          case OnFileEventAction.SCOMM_FILE_ACCEPT:
            m_FileName = e.FileName;
            SetFileFlags(e);
            break;

          // COMPLETE, ERROR and REMIND all record the elapsed time and fetch the queue error code
          // for FileError.
          case OnFileEventAction.SCOMM_FILE_COMPLETE:
            m_Duration.Elapsed = SuperCom.ComGetElapsedTime(m_Duration.Start);
            m_FileError = SuperCom.TFQ_GetErrorCode(cid);
            break;

          case OnFileEventAction.SCOMM_FILE_ERROR:
            m_Duration.Elapsed = SuperCom.ComGetElapsedTime(m_Duration.Start);
            m_FileError = SuperCom.TFQ_GetErrorCode(cid);
            break;

          case OnFileEventAction.SCOMM_FILE_REMIND:
            m_Duration.Elapsed = SuperCom.ComGetElapsedTime(m_Duration.Start);
            m_FileError = SuperCom.TFQ_GetErrorCode(cid);
            break;

          // Protocol codes 3, 4, 5, 6 and 8 receive YZMODEMBufferSize in Flags2. Other protocols
          // leave Flags2 as it arrived.
          case OnFileEventAction.SCOMM_FILE_BLOCKSIZE:
            if(e.FileData.Protocol == 5
              || e.FileData.Protocol == 6
              || e.FileData.Protocol == 3
              || e.FileData.Protocol == 4
              || e.FileData.Protocol == 8
              )
            {// Send YModem Block
              e.Flags2 = m_YZMODEMBuffer; // length of YZMODEM block
                                              // depends on file size, to maximize throughput
                                              // but the default is 1024, for compatibility
            }
            break;
          }
        }
        /// <summary>
        /// Plug事件處理
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnPlug(OnPlugEventArgs e)
        {
        }
        /// <summary>
        /// Connect事件處理
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnConnect(OnConnectEventArgs e)
        {
        }
        /// <summary>
        /// DataPacket事件處理
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDataPacket(OnDataPacketEventArgs e)
        {
        }
        /// <summary>
        /// terminal事件處理
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnTerminal(OnTerminalEventArgs e)
        {
        }
        /// <summary>
        /// 檢查在此CommId，是否服務端
        /// </summary>
        public bool IsTCPServerListen
        {
          // False while closed, without asking the library.
          get
          {
            return bOpen && SuperCom.IsTCPServerListen(cid);
          }
        }

        /// <summary>
        /// Static and shared by all instances, so each search starts after the id most recently
        /// handed out.
        /// </summary>
        static int LastCommId;
        /// <summary>
        /// Starts at LastCommId + 1, wraps from above 254 to 0, and returns the first id that
        /// ComValid reports as unused. After 256 misses it returns INVALID_COMMID. With LastCommId
        /// 254, the first id tried is 0.
        /// </summary>
        private static int GetAvailableCommId()
        {
          int iNewCid = LastCommId+1;
          int iLoop = 0;
          do{
            if(iNewCid > 254) // 最大連接埠號
              iNewCid = 0;

            if(SuperCom.ComValid(iNewCid) == 0) // 尚未使用
            {
              LastCommId = iNewCid;
              return iNewCid;
            }
            else
            {
              iNewCid++;
              iLoop++;
              if(iLoop > 255)
              {
                return SuperCom.INVALID_COMMID;
              }
            }
          } while(true);
        }

        /// <summary>
        /// Wraps at 254 or above, so it picks from ids 0 to 253. It also skips ids marked in
        /// ComInUse and marks the chosen one, so ComInUse needs at least 254 entries.
        /// </summary>
        private static int GetAvailableCommId(ref bool[] ComInUse)
        {
          int iNewCid = LastCommId+1;
          int iLoop = 0;
          do{
            if(iNewCid >= 254) // 最大連接埠號
              iNewCid = 0;

            if(! ComInUse[iNewCid] && SuperCom.ComValid(iNewCid) == 0) // 尚未使用
            {
              ComInUse[iNewCid] = true;
              LastCommId = iNewCid;
              return iNewCid;
            }
            else
            {
              iNewCid++;
              iLoop++;
              if(iLoop > 255)
              {
                return SuperCom.INVALID_COMMID;
              }
            }
          } while(true);
        }

        /// <summary>
        /// Creates an instance of t, or of this object's own type when t is null, for channel
        /// clCom. Public setters are then invoked by reflection in a fixed order: Parent, CommPort,
        /// client ComType, hCom, Settings, and PortOpen last. The type must expose all six setters.
        /// An invalid id returns null.
        /// </summary>
        private object H_AcceptClient(object frm, IntPtr frm_handle, int clCom, Type t)
        {
            if (clCom != SuperCom.INVALID_COMMID)
            {
                if (t == null)
                    t = this.GetType();

                object o = null;

                // With no window given, the new instance reuses this one's form and handle,
                // falling back to SuperCom.Form_Handle.
                if ((frm == null) && (frm_handle == IntPtr.Zero))
                {
                    frm = m_Form;
                    frm_handle = m_hWindowHandle;
                    if (frm_handle == IntPtr.Zero)
                        frm_handle = SuperCom.Form_Handle;
                }

                // A handle is preferred over a form, and failures are swallowed so the simpler
                // constructors below are tried.
                if (frm_handle != IntPtr.Zero)
                {
                    try
                    {
                        o = Activator.CreateInstance(t, new object[] { clCom, frm_handle });
                    }
                    catch
                    {
                    }
                }
                else
                    if (frm != null)
                    {
                        try
                        {
                            o = Activator.CreateInstance(t, new object[] { clCom, frm });
                        }
                        catch
                        {
                        }
                    }
                // Falls back to an (int) constructor, then to a parameterless one; an exception
                // from the parameterless constructor is not caught.
                if (o == null)
                {
                    try
                    {
                        o = Activator.CreateInstance(t, new object[] { clCom });
                    }
                    catch
                    {
                        o = Activator.CreateInstance(t, new object[] { });
                    }
                }

                if (o != null)
                {
                    System.Reflection.MethodInfo methodInfo;

                    // The order matters: ComType is set after CommPort and before Settings,
                    // because Settings parses by type. hCom is set before PortOpen, so opening
                    // attaches the accepted socket instead of creating a new one.
                    methodInfo = t.GetMethod("set_Parent");
                    methodInfo.Invoke(o, new object[] { this });

                    methodInfo = t.GetMethod("set_CommPort");
                    methodInfo.Invoke(o, new object[] { clCom + 1 });

                    methodInfo = t.GetMethod("set_ComType");
                    methodInfo.Invoke(o, new object[] { ComType.COMTYPE_WINSOCK_CLIENT });

                    methodInfo = t.GetMethod("set_hCom");
                    methodInfo.Invoke(o, new object[] { this.Info.TcpIp.ClientSocket });

                    methodInfo = t.GetMethod("set_Settings");
                    methodInfo.Invoke(o, new object[] { "IP=" + this.Info.TcpIp.ClientIP + ";PORT=" + this.Info.TcpIp.ClientPort + ";" });

                    methodInfo = t.GetMethod("set_PortOpen");
                    methodInfo.Invoke(o, new object[] { true });

                    return o;
                }
            }
            return null;
        }

        /// <summary>
        /// The managed lock and the library's critical section together keep picking a free id and
        /// opening the client from overlapping with another accept. The finally block leaves the
        /// critical section even when creation throws.
        /// </summary>
        public object AcceptClient(object frm)
        {
            object o = null;
            int clCom;

            lock (SuperCom.GlobalLock)
            {
                SuperCom.ComEnterCritSec();
                try
                {
                    clCom = GetAvailableCommId();
                    o = H_AcceptClient(frm, IntPtr.Zero, clCom, null);
                }
                finally
                {
                    SuperCom.ComLeaveCritSec();
                }
            }
            return o;
        }

        /// <summary>
        /// Same as the form overload, but constructs the caller's type using this instance's
        /// window.
        /// </summary>
        public object AcceptClient(Type t)
        {
            object o = null;
            int clCom;

            lock (SuperCom.GlobalLock)
            {
                SuperCom.ComEnterCritSec();
                try
                {
                    clCom = GetAvailableCommId();
                    o = H_AcceptClient(null, IntPtr.Zero, clCom, t);
                }
                finally
                {
                    SuperCom.ComLeaveCritSec();
                }
            }
            return o;
        }

        public object AcceptClient(object frm, Type t)
        {
            object o = null;
            int clCom;

            lock (SuperCom.GlobalLock)
            {
                SuperCom.ComEnterCritSec();
                try
                {
                    clCom = GetAvailableCommId();
                    o = H_AcceptClient(frm, IntPtr.Zero, clCom, t);
                }
                finally
                {
                    SuperCom.ComLeaveCritSec();
                }
            }
            return o;
        }

        /// <summary>
        /// Uses the given window handle for the new instance's events, and this object's own type.
        /// </summary>
        public object AcceptClient(IntPtr frm_handle)
        {
            object o = null;
            int clCom;

            lock (SuperCom.GlobalLock)
            {
                SuperCom.ComEnterCritSec();
                try
                {
                    clCom = GetAvailableCommId();
                    o = H_AcceptClient(null, frm_handle, clCom, null);
                }
                finally
                {
                    SuperCom.ComLeaveCritSec();
                }
            }
            return o;
        }

        public object AcceptClient(IntPtr frm_handle, Type t)
        {
            object o = null;
            int clCom;

            lock (SuperCom.GlobalLock)
            {
                SuperCom.ComEnterCritSec();
                try
                {
                    clCom = GetAvailableCommId();
                    o = H_AcceptClient(null, frm_handle, clCom, t);
                }
                finally
                {
                    SuperCom.ComLeaveCritSec();
                }
            }
            return o;
        }

        /// <summary>
        /// Uses the caller's ComInUse table, so ids already handed out but not yet valid in the
        /// library are skipped too.
        /// </summary>
        public object AcceptClient(object frm, ref bool[] ComInUse)
        {
            object o = null;
            int clCom;

            lock (SuperCom.GlobalLock)
            {
                SuperCom.ComEnterCritSec();
                try
                {
                    clCom = GetAvailableCommId(ref ComInUse);
                    o = H_AcceptClient(frm, IntPtr.Zero, clCom, null);
                }
                finally
                {
                    SuperCom.ComLeaveCritSec();
                }
            }
            return o;
        }

        public object AcceptClient(object frm, ref bool[] ComInUse, Type t)
        {
            object o = null;
            int clCom;

            lock (SuperCom.GlobalLock)
            {
                SuperCom.ComEnterCritSec();
                try
                {
                    clCom = GetAvailableCommId(ref ComInUse);
                    o = H_AcceptClient(frm, IntPtr.Zero, clCom, t);
                }
                finally
                {
                    SuperCom.ComLeaveCritSec();
                }
            }
            return o;
        }

        /// <summary>
        /// Same numbers as OnConnectActions in LocalDefs, so codes convert between the two enums.
        /// </summary>
        public enum SCOMOCX_CONNECT_INFO : int
        {
            SCOMM_CONNECT_INFO = 32,
            SCOMM_CONNECT_OK = 33,
            SCOMM_CONNECT_FAILED = 34,
            SCOMM_CONNECT_TAPI_RING = 38,
            SCOMM_CONNECT_INIT = 35,
            SCOMM_CONNECT_DIALING = 36,
            SCOMM_CONNECT_CONNECTING = 37
        }

        /// <summary>
        /// The first six members are single bits, 1 to 32. The SCOMM_ER_ members are plain codes
        /// from 1001 and the failure codes start at 2000.
        /// </summary>
        public enum SCOMOCX_ERRORS : int
        {
            RX_READY = 1,
            OVERRUN_ERROR = 2,
            PARITY_ERROR = 4,
            FRAMING_ERROR = 8,
            BREAK_DETECT = 16,
            TX_READY = 32,
            SCOMM_ER_BREAK = 1001,
            SCOMM_ER_CTSTO = 1002,
            SCOMM_ER_DSRTO = 1003,
            SCOMM_ER_FRAME = 1004,
            SCOMM_ER_OVERRUN = 1006,
            SCOMM_ER_CDTO = 1007,
            SCOMM_ER_RXOVER = 1008,
            SCOMM_ER_RXPARITY = 1009,
            SCOMM_ER_TXFULL = 1010,
            SCOMM_ER_DCB = 1011,
            SCOMM_ER_TXFAILED = 2000,
            SCOMM_ER_RXFAILED = 2001
        }

        public enum SCOMOCX_X_INFO : int
        {
            SCOM_TXING = 0,
            SCOM_RXING = 1,
            SCOM_BREAK = 2,
            /// <summary>
            /// SCOM_BREAK and SCOM_USERBREAK share the value 2, so a value of 2 cannot tell them
            /// apart.
            /// </summary>
            SCOM_USERBREAK = 2,
            SCOM_SYN = 3,
            SCOM_RETRY = 4,
            SCOM_RXFIN = 6,
            SCOM_TXFIN = 7,
            SCOM_QUEUEFIN = 10,
            SCOM_FILEDATA = 8,
            SCOM_FILENAME = 5
        }
    }
}
