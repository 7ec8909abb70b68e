/*
 * Wraps an SCom port object (MYSCOM, a TSCom subclass) behind members shaped like the .NET serial
 * port class. Property reads and writes map onto SCom, and reads and writes of data go through
 * SuperCom helper calls. A constructor builds SCom through init from the trailing digits of the
 * port name, and settings can be made before or after Open. Open switches the port on, ORs pin,
 * ring and error bits into SCom's event mask, and hooks glOnComm and glOnFile. Those two translate
 * each SCom notification into the public DataReceived, PinChanged, ErrorReceived and
 * FileTransferStatus events. Reads and writes wait up to ReadTimeout or WriteTimeout milliseconds
 * and throw TimeoutException when nothing arrives or too little is sent.
 */
using System;
using System.Text;
using SYRAVIO.Comm;
using System.Windows.Forms;

namespace SYRAVIO.Comm.IO.Ports
{
    public class SerialPort
    {
        public const int InfiniteTimeout = -1;

        #region Private Variables
        /// <summary>
        /// Event-mask bit that Open adds to SCom.EventMask and that glOnComm tests before reading
        /// the port's error state; OnCommEventCode has no member for it.
        /// </summary>
        private const int ErrorEventMask = 128;
        /// <summary>
        /// Buffer selectors passed to SuperCom.ComBufCount and ComBufSize: 0 picks the receive
        /// buffer and 1 the transmit buffer.
        /// </summary>
        private const int RxBuffer = 0;
        private const int TxBuffer = 1;

        /// <summary>
        /// Last file-event arguments captured by glOnFile and exposed as FileTransferStatusData.
        /// </summary>
        private OnFileEventArgs m_FileData;
        /// <summary>
        /// Null selects SuperCom's own byte/string conversion in ReadExisting and Write(string).
        /// ReadChar, ReadTo and ReadLine never use it and turn each byte straight into a char.
        /// </summary>
        private System.Text.Encoding m_encoding;

        /// <summary>
        /// Terminator appended by WriteLine and searched for by ReadLine.
        /// </summary>
        private string m_NewLine = "\r";
        /// <summary>
        /// Kept here as well as in SCom so Open can push it again after the port opens;
        /// ReceivedBytesThreshold writes both places.
        /// </summary>
        private int m_RThreshold = 1;
        /// <summary>
        /// Timeouts in milliseconds, passed on each call by Read/ReadByte and Write; they are not
        /// stored in SCom.
        /// </summary>
        private int m_ReadTimeOut = 100;
        private int m_WriteTimeOut = 100;
        #endregion

        #region Events
        /// <summary>
        /// して ポート上のデータを受信するときに発生する。
        /// </summary>
        private SerialDataReceivedEventHandler m_DataReceived;
        /// <summary>
        /// The custom accessors keep handlers in private delegate fields so glOnComm and glOnFile
        /// can null-check and invoke them. When a field has no subscriber, that kind of translation
        /// is skipped.
        /// </summary>
        public event SerialDataReceivedEventHandler DataReceived
        {
            add
            {
                m_DataReceived += value;
            }
            remove
            {
                m_DataReceived -= value;
            }
        }

        /// <summary>
        /// ありし 制御ピンの状態が変化した時に発生する。
        /// </summary>
        private SerialPinChangedEventHandler m_PinChanged;
        public event SerialPinChangedEventHandler PinChanged
        {
            add
            {
                m_PinChanged += value;
            }
            remove
            {
                m_PinChanged -= value;
            }
        }
        /// <summary>
        /// したら ポート上でエラーが発生した時に起こる。
        /// </summary>
        private SerialErrorReceivedEventHandler m_ErrorReceived;
        public event SerialErrorReceivedEventHandler ErrorReceived
        {
            add
            {
                m_ErrorReceived += value;
            }
            remove
            {
                m_ErrorReceived -= value;
            }
        }
        /// <summary>
        /// ファイル転送の状態が変化した時に起こる。
        /// </summary>
        private FileTransferStatusEventHandler m_FileTransferStatus;
        /// <summary>
        /// All four events fire only after Open has assigned glOnComm and glOnFile to SCom.
        /// Subscribing before Open still works, because the handler fields are read when a
        /// notification arrives.
        /// </summary>
        public event FileTransferStatusEventHandler FileTransferStatus
        {
            add
            {
                m_FileTransferStatus += value;
            }
            remove
            {
                m_FileTransferStatus -= value;
            }
        }



        #endregion



        /// <summary>
        /// Port object created by init in every constructor; most members use it directly, so it
        /// must exist before any of them is called.
        /// </summary>
        public SerialPort.MYSCOM SCom;
        #region MY Events Handling


        /// <summary>
        /// Subclass that forwards the base class's OnComm and OnFile notifications to one delegate
        /// each, which SerialPort sets through OnCommEvent and OnFileEvent.
        /// </summary>
        public class MYSCOM : TSCom
        {
            #region Events



            public MYSCOM(int CommId, System.IntPtr FormHandle, ComType nComType) : base(CommId, FormHandle, nComType)
            {
            }

            public MYSCOM(int CommId, Form xForm) : base(CommId, xForm)
            {
            }

            public MYSCOM(int CommId, Form xForm, ComType nComType) : base(CommId, xForm, nComType)
            {
            }

            public delegate void OnCommEventHandler(MYSCOM SCom, OnCommEventArgs e);
            private event OnCommEventHandler m_OnCommEvent;
            /// <summary>
            /// Setting this property replaces any earlier handler instead of adding to it, so
            /// Open's assignment leaves glOnComm as the only receiver.
            /// </summary>
            public OnCommEventHandler OnCommEvent
            {
                get
                {
                    return m_OnCommEvent;
                }
                set
                {
                    this.m_OnCommEvent = value;
                }
            }
            public delegate void OnFileStatusEventHandler(MYSCOM SCom, OnFileEventArgs e);
            private event OnFileStatusEventHandler m_OnFileEvent;
            /// <summary>
            /// Follows the same replace-on-set rule as OnCommEvent; Open assigns glOnFile here.
            /// </summary>
            public OnFileStatusEventHandler OnFileEvent
            {
                get
                {
                    return m_OnFileEvent;
                }
                set
                {
                    this.m_OnFileEvent = value;
                }
            }


            /// <summary>
            /// The base handler runs first, then the forwarded delegate, which in SerialPort sets
            /// e.RetCode to 0 before returning; the delegate is skipped while none is assigned.
            /// </summary>
            protected override void OnComm(OnCommEventArgs e)
            {
                base.OnComm(e);
                if (m_OnCommEvent != null)
                {
                    m_OnCommEvent(this, e);
                }
            }
            /// <summary>
            /// Runs the base handler, then the forwarded file delegate if one is set.
            /// </summary>
            protected override void OnFile(OnFileEventArgs e)
            {
                base.OnFile(e);
                if (m_OnFileEvent != null)
                {
                    m_OnFileEvent(this, e);
                }
            }

            #endregion

        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Converts a file notification into a FileTransferStatus event by casting e.Action to the
        /// enum. e is stored for FileTransferStatusData only while someone is subscribed, so
        /// without subscribers the stored data keeps its earlier value.
        /// </summary>
        private void glOnFile(MYSCOM SCom, OnFileEventArgs e)
        {
            if (m_FileTransferStatus != null)
            {
                m_FileData = e;
                FileTransferStatusEventHandlerArgs args = new FileTransferStatusEventHandlerArgs();
                args.EventType = (SYRAVIO.Comm.IO.Ports.FileTransferStatus)e.Action;
                m_FileTransferStatus(this, args);
            }
        }

        /// <summary>
        /// Turns one SCom notification into zero or more public events by testing bits of
        /// e.EventCode. A single notification can raise several events, in the order errors, then
        /// data, then pins.
        /// </summary>
        private void glOnComm(MYSCOM SCom, OnCommEventArgs e)
        {

            int EventMask;

            EventMask = (int)e.EventCode;

            // Error reporting needs both a subscriber and the ErrorEventMask bit. The status byte
            // is read once, and each of its Overrun (2), RXParity (4) and Frame (8) bits raises
            // its own event: a status of 6 raises Overrun, then RXParity.
            if (m_ErrorReceived != null && SuperCom.BitsSet(EventMask, ErrorEventMask))
            {
                //Error occurred
                byte iStatus;
                iStatus = SuperCom.RS_ErrorState(SCom.CommId);
                // One args object is reused for every error event of this notification, with
                // EventType overwritten before each call.
                SerialErrorReceivedEventArgs ErrArgs = new SerialErrorReceivedEventArgs();
                if ((iStatus & (int)SerialError.Overrun) == (int)SerialError.Overrun)
                {
                    ErrArgs.EventType = SYRAVIO.Comm.IO.Ports.SerialError.Overrun;
                    m_ErrorReceived(this, ErrArgs);
                }
                if ((iStatus & (int)SerialError.RXParity) == (int)SerialError.RXParity)
                {
                    ErrArgs.EventType = SYRAVIO.Comm.IO.Ports.SerialError.RXParity;
                    m_ErrorReceived(this, ErrArgs);
                }
                if ((iStatus & (int)SerialError.Frame) == (int)SerialError.Frame)
                {
                    ErrArgs.EventType = SYRAVIO.Comm.IO.Ports.SerialError.Frame;
                    m_ErrorReceived(this, ErrArgs);
                }
                // TXFull and RXOver come from buffer fill rather than the status byte: they fire
                // when a buffer's count equals its size, e.g. 4096 of 4096.
                if (SuperCom.ComBufCount(SCom.CommId, TxBuffer) == SuperCom.ComBufSize(SCom.CommId, TxBuffer))
                {
                    ErrArgs.EventType = SYRAVIO.Comm.IO.Ports.SerialError.TXFull;
                    m_ErrorReceived(this, ErrArgs);
                }
                if (SuperCom.ComBufCount(SCom.CommId, RxBuffer) == SuperCom.ComBufSize(SCom.CommId, RxBuffer))
                {
                    ErrArgs.EventType = SYRAVIO.Comm.IO.Ports.SerialError.RXOver;
                    m_ErrorReceived(this, ErrArgs);
                }
            }



            if (m_DataReceived != null)
            {
                SerialDataReceivedEventArgs arg = null;
                // SCOMM_EV_RXCOUNT and SCOMM_EV_RECEIVE each raise Chars when bytes are waiting,
                // so a code with both bits raises Chars twice. With an empty input buffer neither
                // one fires.
                if (SuperCom.BitsSet(EventMask, (int)OnCommEventCode.SCOMM_EV_RXCOUNT) && SCom.InBufferCount > 0)
                {
                    if (arg == null) arg = new SerialDataReceivedEventArgs();
                    arg.EventType = SYRAVIO.Comm.IO.Ports.SerialData.Chars;
                    m_DataReceived(this, arg);
                }
                if (SuperCom.BitsSet(EventMask, (int)OnCommEventCode.SCOMM_EV_RECEIVE) && SCom.InBufferCount > 0)
                {
                    if (arg == null) arg = new SerialDataReceivedEventArgs();
                    arg.EventType = SYRAVIO.Comm.IO.Ports.SerialData.Chars;
                    m_DataReceived(this, arg);
                }
                // SCOMM_EV_CHAR is reported as Eof whatever the buffer count.
                if (SuperCom.BitsSet(EventMask, (int)OnCommEventCode.SCOMM_EV_CHAR))
                {
                    if (arg == null) arg = new SerialDataReceivedEventArgs();
                    arg.EventType = SYRAVIO.Comm.IO.Ports.SerialData.Eof;
                    m_DataReceived(this, arg);
                }
            }


            if (m_PinChanged != null)
            {
                SerialPinChangedEventArgs arg = new SerialPinChangedEventArgs();
                // SCOMM_EV_RLSD shares bit 32 with SCOMM_EV_CD, so either one yields CDChanged.
                // The pin events share one args object, like the error events.
                if (SuperCom.BitsSet(EventMask, (int)OnCommEventCode.SCOMM_EV_RLSD))
                {
                    arg.EventType = SYRAVIO.Comm.IO.Ports.SerialPinChange.CDChanged;
                    m_PinChanged(this, arg);
                }
                if (SuperCom.BitsSet(EventMask, (int)OnCommEventCode.SCOMM_EV_RING))
                {
                    arg.EventType = SYRAVIO.Comm.IO.Ports.SerialPinChange.Ring;
                    m_PinChanged(this, arg);
                }
                if (SuperCom.BitsSet(EventMask, (int)OnCommEventCode.SCOMM_EV_CTS))
                {
                    arg.EventType = SYRAVIO.Comm.IO.Ports.SerialPinChange.CtsChanged;
                    m_PinChanged(this, arg);
                }
                if (SuperCom.BitsSet(EventMask, (int)OnCommEventCode.SCOMM_EV_DSR))
                {
                    arg.EventType = SYRAVIO.Comm.IO.Ports.SerialPinChange.DsrChanged;
                    m_PinChanged(this, arg);
                }
                if (SuperCom.BitsSet(EventMask, (int)OnCommEventCode.SCOMM_EV_BREAK))
                {
                    arg.EventType = SYRAVIO.Comm.IO.Ports.SerialPinChange.Break;
                    m_PinChanged(this, arg);
                }

            }
            // Reached whether or not any event was raised, so every notification gets return code
            // 0.
            e.RetCode = 0;
        }




        #endregion

        #region private functions
        /// <summary>
        /// Builds a zero-based id from the digits at the end of the name, so "COM12" gives 11. The
        /// scan stops at the first non-digit from the right, so "COM1A" has no digits and gives
        /// 255, as do "COM0" (id -1) and "COM256" (id 255). A digit run too large for an int makes
        /// Convert.ToInt32 throw OverflowException.
        /// </summary>
        private int CommIdFromName(string strCOMName)
        {
            string strPort = "";
            int pos = strCOMName.Length;
            int id = 255;
            while (pos > 0)
            {
                pos--;
                if (!char.IsDigit(strCOMName[pos]))
                {
                    break;
                }
                strPort = strCOMName[pos] + strPort;
            }
            if (strPort.Length > 0)
            {
                id = Convert.ToInt32(strPort) - 1;
            }
            if (id >= 0 && id <= 254)
                return (id);
            return 255;
        }
        /// <summary>
        /// Creates SCom as an RS232 port. An empty name keeps id 0, and a null frm passes
        /// IntPtr.Zero as the window handle. Any other frm must be a Form, or the cast throws
        /// InvalidCastException.
        /// </summary>
        private void init(string portName, object frm)
        {
            int id = 0;
            if (portName.Length > 0)
            {
                id = CommIdFromName(portName);
            }
            if (frm == null)
            {
                SCom = new MYSCOM(id, IntPtr.Zero, ComType.COMTYPE_RS232);
            }
            else
            {
                SCom = new MYSCOM(id, (System.Windows.Forms.Form)frm, ComType.COMTYPE_RS232);
            }


        }
        #endregion

        #region Constructors
        /// <summary>
        /// Each constructor creates SCom first, then applies only the settings it takes, through
        /// the property setters; settings it omits keep SCom's own values. Overloads without xForm
        /// pass no form.
        /// </summary>
        public SerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            init(portName, null);
            this.BaudRate = baudRate;
            this.Parity = parity;
            this.DataBits = dataBits;
            this.StopBits = stopBits;
        }
        public SerialPort(string portName, int baudRate, Parity parity, int dataBits)
        {
            init(portName, null);
            this.BaudRate = baudRate;
            this.Parity = parity;
            this.DataBits = dataBits;

        }
        public SerialPort(string portName, int baudRate, Parity parity)
        {
            init(portName, null);
            this.BaudRate = baudRate;
            this.Parity = parity;
        }
        public SerialPort(string portName, int baudRate)
        {
            init(portName, null);
            this.BaudRate = baudRate;
        }
        public SerialPort(string portName)
        {
            init(portName, null);
        }
        /// <summary>
        /// Defaults to COM1, which is id 0.
        /// </summary>
        public SerialPort()
        {
            init("COM1", null);
        }

        /// <summary>
        /// The xForm overloads hand the object to init, which casts it to Form when it is not null.
        /// </summary>
        public SerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits, Object xForm)
        {
            init(portName, xForm);
            this.BaudRate = baudRate;
            this.Parity = parity;
            this.DataBits = dataBits;
            this.StopBits = stopBits;

        }
        public SerialPort(string portName, int baudRate, Parity parity, int dataBits, Object xForm)
        {
            init(portName, xForm);
            this.BaudRate = baudRate;
            this.Parity = parity;
            this.DataBits = dataBits;

        }
        public SerialPort(string portName, int baudRate, Parity parity, Object xForm)
        {
            init(portName, xForm);
            this.BaudRate = baudRate;
            this.Parity = parity;
        }
        public SerialPort(string portName, int baudRate, Object xForm)
        {
            init(portName, xForm);
            this.BaudRate = baudRate;
        }
        public SerialPort(string portName, Object xForm)
        {
            init(portName, xForm);
        }
        public SerialPort(Object xForm)
        {
            init("COM1", xForm);
        }






        #endregion

        /// <summary>
        /// Returns false when SCom does not exist; otherwise it mirrors SCom.PortOpen, so a failed
        /// Open leaves it false without throwing.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                if (SCom == null)
                    return false;
                return SCom.PortOpen;
            }
        }
        /// <summary>
        /// The finalizer sets SCom.PortOpen to false, just as Close does.
        /// </summary>
        ~SerialPort()
        {
            this.Close();
        }
        /// <summary>
        ///     COM ポートを開く* </summary>
        public void Open()
        {
            // Opening a port that is already open returns at once, so the event mask and callbacks
            // are not applied twice.
            if (IsOpen)
                return;


            // Setting properties         
            if (PortName.Length > 0)
                SCom.CommPort = CommIdFromName(PortName) + 1;
            // The one-based CommPort set just above (id + 1, e.g. 12 for "COM12") must be in place
            // before PortOpen is set. If PortOpen stays false afterwards, none of the setup below
            // runs.
            SCom.PortOpen = true;
            // Opening Port


            if (SCom.PortOpen)
            {
                // RThreshold is pushed again from m_RThreshold, so a value set before Open stays
                // in force.
                SCom.InputLen = 0;
                SCom.RThreshold = m_RThreshold;
                #region Set Event Masks
                {
                    // The bits are ORed into the existing mask, so bits already set in SCom are
                    // kept; receive bits are not added here.
                    SCom.EventMask |= (int)OnCommEventCode.SCOMM_EV_CTS |
                                   (int)OnCommEventCode.SCOMM_EV_DSR |
                                   (int)OnCommEventCode.SCOMM_EV_RLSD |
                                   (int)OnCommEventCode.SCOMM_EV_BREAK |
                                   ErrorEventMask |
                                   (int)OnCommEventCode.SCOMM_EV_RING;  //Error occured.. Overrun,parity,frame errors,TX buffer full,RX buffer overrun
                }

                #endregion
                // Callbacks are attached last; before this point no public event can fire.
                SCom.OnCommEvent = new SerialPort.MYSCOM.OnCommEventHandler(this.glOnComm);
                SCom.OnFileEvent = new SerialPort.MYSCOM.OnFileStatusEventHandler(this.glOnFile);

            }
        }
        /// <summary>
        ///      COM ポートを閉じる。
        /// </summary>
        public void Close()
        {
            // Only clears PortOpen; SCom, its callbacks and its event mask remain, so a later Open
            // reuses the same object.
            if (SCom != null)
                SCom.PortOpen = false;
        }
        /// <summary>
        /// Both Dispose forms only close the port, and SCom is kept.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Close();
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Reads and writes SCom.COMName; Open derives SCom.CommPort from this name each time it
        /// opens.
        /// </summary>
        public String PortName
        {
            get
            {
                return SCom.COMName;
            }
            set
            {
                SCom.COMName = value;
            }
        }
        /// <summary>
        /// Both discard methods clear a buffer by assigning zero to SCom's count property.
        /// </summary>
        public void DiscardInBuffer()
        {
            SCom.InBufferCount = 0;
        }
        public void DiscardOutBuffer()
        {
            SCom.OutBufferCount = 0;
        }
        public int ReadBufferSize
        {
            get
            {
                return SCom.InBufferSize;
            }
            set
            {
                SCom.InBufferSize = value;
            }

        }
        public int WriteBufferSize
        {
            get
            {
                return SCom.OutBufferSize;
            }
            set
            {
                SCom.OutBufferSize = value;
            }
        }
        /// <summary>
        /// Checks the arguments and the open state, then has SuperCom.ReadBuffer fill buffer from
        /// offset with up to count bytes within ReadTimeout ms. A result of 0 becomes
        /// TimeoutException; any other result is returned unchanged as the byte count.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }
            if (!SCom.PortOpen)
            {
                throw new InvalidOperationException();
            }
            // For example, offset 8 with count 4 on a 10-byte buffer gives 12 > 10 and throws
            // ArgumentOutOfRangeException.
            if (offset < 0 || count < 0 || (offset + count) > buffer.Length)
            {
                throw new ArgumentOutOfRangeException();
            }
            if ((offset + count) > buffer.Length)
            {
                throw new ArgumentException();
            }
            int result = SuperCom.ReadBuffer(SCom.CommId, buffer, offset, m_ReadTimeOut, count);
            if (result == 0)
            {
                throw new TimeoutException();
            }
            return result;

        }
        /// <summary>
        /// Waits up to ReadTimeout ms for one byte through RS_RXInTime. Only a return of 1 counts
        /// as success, and the byte comes back as 0 to 255.
        /// </summary>
        public int ReadByte()
        {
            if (!SCom.PortOpen)
            {
                throw new InvalidOperationException();
            }
            Byte abyte = 0;
            if (1 == SuperCom.RS_RXInTime(SCom.CommId, ref abyte, m_ReadTimeOut))
            {
                return abyte;
            }
            else
            {
                throw new TimeoutException();
            }
        }
        /// <summary>
        /// No encoding is applied, so byte 0xC4 becomes char U+00C4.
        /// </summary>
        public char ReadChar()
        {
            return (char)ReadByte();
        }
        /// <summary>
        /// Reads one char at a time until the gathered text contains value, then removes it.
        /// Because the check runs after every char, value can appear only once, at the end: with
        /// "\r" and input "OK\r" the result is "OK". Each char gets its own ReadTimeout, and a
        /// timeout throws and loses the text read so far.
        /// </summary>
        public string ReadTo(string value)
        {
            string retstr = "";
            do
            {
                char ch;
                ch = ReadChar();
                retstr = retstr + ch;
            } while (!retstr.Contains(value));
            return retstr.Replace(value, "");
        }
        /// <summary>
        /// Uses NewLine, "\r" unless changed, as the terminator.
        /// </summary>
        public string ReadLine()
        {
            return ReadTo(m_NewLine);
        }
        /// <summary>
        /// Decodes whatever SCom.Input returns with Encoding, or with SuperCom.ByteArrayToString
        /// when Encoding is null.
        /// </summary>
        public string ReadExisting()
        {
            if (!SCom.PortOpen)
            {
                throw new InvalidOperationException();
            }
            byte[] Buffer = SCom.Input;
            if (m_encoding == null)
            {
                return SuperCom.ByteArrayToString(Buffer);
            }
            else
            {
                return this.Encoding.GetString(Buffer, 0, Buffer.Length);
            }
        }
        /// <summary>
        /// Runs the same argument checks as Read, then gives SuperCom.WriteBuffer WriteTimeout ms.
        /// A return below count, e.g. 3 of 5 bytes, throws TimeoutException.
        /// </summary>
        public void Write(byte[] buffer, int offset, int count)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException();
            }
            if (!SCom.PortOpen)
            {
                throw new InvalidOperationException();
            }
            if (offset < 0 || count < 0 || (offset + count) > buffer.Length)
            {
                throw new ArgumentOutOfRangeException();
            }
            if ((offset + count) > buffer.Length)
            {
                throw new ArgumentException();
            }
            int result = SuperCom.WriteBuffer(SCom.CommId, buffer, offset, m_WriteTimeOut, count);
            if (result < count)
            {
                throw new TimeoutException();
            }
        }

        /// <summary>
        /// Uses SuperCom.StringToByteArray when Encoding is null and Encoding.GetBytes otherwise,
        /// then writes every resulting byte.
        /// </summary>
        public void Write(string text)
        {
            byte[] bytes;
            //Convert buffer to bytes
            if (m_encoding == null)
            {
                bytes = SuperCom.StringToByteArray(text);
            }
            else
            {
                bytes = this.Encoding.GetBytes(text);
            }
            Write(bytes, 0, bytes.Length);
        }
        /// <summary>
        /// With the default NewLine, WriteLine("AT") sends "AT\r".
        /// </summary>
        public void WriteLine(String text)
        {
            Write(text + this.m_NewLine);
        }

        /// <summary>
        /// Discards pending input, then polls every 10 ms until the output count reaches zero; that
        /// wait has no time limit. A missing SCom or a closed port returns at once.
        /// </summary>
        public void Flush()
        {
            if (SCom == null)
                return;
            if (SCom.PortOpen)
            {
                SCom.InBufferCount = 0;
                while (SCom.OutBufferCount > 0)
                {
                    SuperCom.RS_Delay(10);
                }
            }
        }
        public String NewLine
        {
            get
            {
                return m_NewLine;
            }
            set
            {
                m_NewLine = value;
            }
        }
        /// <summary>
        /// The setter casts to byte, so only 0 to 255 pass unchanged; 264 would arrive as 8.
        /// </summary>
        public int DataBits
        {
            get
            {
                return SCom.DataBits;
            }
            set
            {
                SCom.DataBits = (byte)value;
            }
        }
        public Parity Parity
        {
            get
            {
                return SCom.Parity;

            }
            set
            {
                SCom.Parity = value;
            }
        }
        public int BaudRate
        {
            get
            {
                return SCom.BaudRate;
            }
            set
            {
                SCom.BaudRate = value;
            }
        }
        public StopBits StopBits
        {
            get
            {
                return SCom.StopBits;
            }
            set
            {
                // Any value above Two is stored as OnePointFive, which has the same number 2 as
                // Two, so (StopBits)5 becomes 2.
                if (value > SYRAVIO.Comm.StopBits.Two)
                    value = SYRAVIO.Comm.StopBits.OnePointFive;

                SCom.StopBits = value;
            }
        }
        public bool BreakState
        {
            get
            {
                return SCom.Break;
            }
            set
            {
                SCom.Break = value;
            }
        }
        public int BytesToRead
        {
            get
            {
                return SCom.InBufferCount;
            }
        }
        public int BytesToWrite
        {
            get
            {
                return SCom.OutBufferCount;
            }
        }
        public bool CDHolding
        {
            get
            {
                return SCom.CDHolding;
            }
        }
        public bool DsrHolding
        {
            get
            {
                return SCom.DSRHolding;
            }
        }
        /// <summary>
        /// Always reports false and ignores assignments; this class does not filter null bytes
        /// itself.
        /// </summary>
        public bool DiscardNull
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        public bool DtrEnable
        {
            set
            {
                SCom.DTREnable = value;
            }
            get
            {
                return SCom.DTREnable;
            }
        }
        public bool RtsEnable
        {
            get
            {
                return SCom.RTSEnable;
            }
            set
            {
                SCom.RTSEnable = value;
            }
        }

        /// <summary>
        /// Handshake and Handshaking share numbers, so the casts keep the value. A Handshaking
        /// value with no Handshake member, such as 32, comes back as an unnamed Handshake.
        /// </summary>
        public Handshake Handshake
        {
            get
            {
                return (Handshake)SCom.Handshaking;
            }
            set
            {
                SCom.Handshaking = (Handshaking)value;
            }
        }
        //
        // 概略:
        //     読み取り操作のタイムアウトを、ミリ秒単位で表す整数値を取得または設定します。
        //
        // 戻り値:
        //     読み取り操作が完了するまでの待機時間を、ミリ秒単位で表す整数値。既定値は 100 です。
        public int ReadTimeout
        {
            get
            {
                return m_ReadTimeOut;
            }
            set
            {
                // Takes effect on the next read, since the value is passed to SuperCom per call
                // rather than stored in SCom.
                m_ReadTimeOut = value;

            }
        }
        //
        // 概略:
        //     書き込み操作のタイムアウトを、ミリ秒単位で表す整数値を取得または設定します。
        //
        // 戻り値:
        //     書き込み操作が完了するまでの待機時間を、ミリ秒単位で表す整数値。既定値は 100 です。
        public int WriteTimeout
        {
            get
            {
                return m_WriteTimeOut;
            }
            set
            {
                // As with ReadTimeout, the new value is used by the next Write call.
                m_WriteTimeOut = value;

            }
        }
        //
        // 概略:
        //     現在のコンピューターの利用可能な COM ポートを検出できる名前の完全な配列を取得します。
        //
        // 戻り値:
        //     現在のコンピューターの COM ポート名の完全な配列。
        public string[] GetPortNames()
        {
            // Probes ids 0 to 254 in order and lists only ports reported as
            // SCOMM_PORT_AVAILABLE_READY, so busy ports are left out; id 2 is listed as "COM3".
            // The array grows by one per hit and stays empty when no port is ready.
            string[] names = new string[] { };
            for (int COM = 0; COM < 255; COM++)
            {
                if ((int)PortPresent.SCOMM_PORT_AVAILABLE_READY == SuperCom.ComPortPresent(COM))
                {
                    System.Array.Resize<string>(ref names, names.Length + 1);
                    names[names.Length - 1] = "COM" + (COM + 1).ToString();
                }

            }
            return names;
        }


        //
        // 概略:
        //     SerialPort オブジェクトの System.IO.Ports.SerialPort.DataReceived イベント呼び出しが発生する前に必要な入力バッファー内の文字数を、ゼロ以上の値で取得または設定します。
        //
        // 戻り値:
        //     SerialPort.DataReceived イベントが発生するまでに、入力バッファー内に必要な文字数。値にゼロ以下の値を設定すると、ドライバーの既定値が設定されます。既定値は
        //     1 です。
        public int ReceivedBytesThreshold
        {
            get
            {
                return m_RThreshold;
            }
            set
            {
                // The chained assignment writes the same value to SCom and to m_RThreshold.
                SCom.RThreshold = m_RThreshold = value;
            }
        }
        //
        // 概略:
        //     テキストを SerialPort オブジェクトと、文字エンコードで指定した SerialPort オブジェクトの間でエンコーディングするために使われるバイトエンコーディングを取得または設定します。
        //
        // 戻り値:
        //     テキストに使われるバイトエンコーディングを表す System.Text.Encoding オブジェクト。
        public Encoding Encoding
        {
            get
            {
                return m_encoding;
            }
            set
            {
                // Setting null returns ReadExisting and Write(string) to SuperCom's conversion.
                m_encoding = value;
            }
        }

        /// <summary>
        /// Passed straight to SCom; Protocol has aliases such as PROTOCOL_XMODEM_1K and
        /// PROTOCOL_EXMODEM_1K, so a value read back may show either name.
        /// </summary>
        public Protocol Protocol
        {
            get
            {
                return SCom.Protocol;
            }
            set
            {
                SCom.Protocol = value;
            }
        }

        public string FileName
        {
            get
            {
                return SCom.FileName;
            }
            set
            {
                SCom.FileName = value;
            }
        }
        /// <summary>
        /// Passed straight to SCom; transfer progress reaches FileTransferStatus only once Open has
        /// attached glOnFile.
        /// </summary>
        public bool FileTransmit
        {
            get
            {
                return SCom.FileTransmit;
            }
            set
            {
                SCom.FileTransmit = value;
            }
        }
        /// <summary>
        /// Holds the OnFileEventArgs stored by glOnFile; setting it overwrites only this copy, not
        /// SCom's state.
        /// </summary>
        public OnFileEventArgs FileTransferStatusData
        {
            get
            {
                return this.m_FileData;
            }
            set
            {
                m_FileData = value;
            }
        }
        public int EventChar
        {
            get
            {
                return SCom.EventChar;
            }
            set
            {
                SCom.EventChar = value;
            }
        }


    }
}
