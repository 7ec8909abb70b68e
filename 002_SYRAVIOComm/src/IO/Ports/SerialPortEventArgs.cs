using System;
using SYRAVIO.Comm;

namespace SYRAVIO.Comm.IO.Ports
{
    /// <summary>
    /// Event args hold only an EventType, with no payload data.
    /// </summary>
    public class SerialDataReceivedEventArgs : EventArgs
    {
        public SYRAVIO.Comm.IO.Ports.SerialData EventType
        {
            get;
            set;
        }
    }

    public class SerialPinChangedEventArgs : EventArgs
    {
        public SYRAVIO.Comm.IO.Ports.SerialPinChange EventType
        {
            get;
            set;
        }
    }

    public class SerialErrorReceivedEventArgs : EventArgs
    {
        public SYRAVIO.Comm.IO.Ports.SerialError EventType
        {
            get;
            set;
        }
    }

    public class FileTransferStatusEventHandlerArgs : EventArgs
    {
        public SYRAVIO.Comm.IO.Ports.FileTransferStatus EventType
        {
            get;
            set;
        }
            

    }


    /// <summary>
    /// The sender passed to these delegates is the SerialPort wrapper, not the TSCom instance below
    /// it.
    /// </summary>
    public delegate void SerialDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e);
    public delegate void SerialErrorReceivedEventHandler(object sender, SerialErrorReceivedEventArgs e);
    public delegate void SerialPinChangedEventHandler(object sender, SerialPinChangedEventArgs e);
    public delegate void FileTransferStatusEventHandler(object sender, FileTransferStatusEventHandlerArgs e);
}
