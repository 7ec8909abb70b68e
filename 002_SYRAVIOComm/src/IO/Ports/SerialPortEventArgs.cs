/*
 * Event argument classes that each carry one enum value, set by SerialPort just before it calls
 * the matching handler. SerialPort reuses one instance across several calls within a single comm
 * notification, so a handler that keeps the argument will see its EventType change. ToString
 * prints a fixed label followed by the member name from Enum.Format with "G".
 */
using System;

namespace SYRAVIO.Comm.IO.Ports
{
    public class SerialDataReceivedEventArgs : System.EventArgs
    {
        public override string ToString()
        {
            // With "G", an EventType that has no named member prints as its decimal number.
            return "Event DataReceived: " + Enum.Format(typeof(SerialData), EventType, "G");
        }

        private SerialData m_EventType;

        public SerialData EventType
        {
            get
            {
                return m_EventType;
            }

            set
            {
                m_EventType = value;
            }
        }
        
    } // class

    public class SerialPinChangedEventArgs : System.EventArgs
    {
        public override string ToString()
        {
            return "Event PinChange: " + Enum.Format(typeof(SerialPinChange), EventType, "G");
        }

        private SerialPinChange m_EventType;

        public SerialPinChange EventType
        {
            get
            {
                return m_EventType;
            }

            set
            {
                m_EventType = value;
            }
        }
    } // class

    public class SerialErrorReceivedEventArgs : System.EventArgs
    {
        public override string ToString()
        {
            return "Event SerialError: " + Enum.Format(typeof(SerialError), EventType, "G");
        }

        private SerialError m_EventType;

        public SerialError EventType
        {
            get
            {
                return m_EventType;
            }

            set
            {
                m_EventType = value;
            }
        }
    } // class

    public class FileTransferStatusEventHandlerArgs : System.EventArgs
    {
        public override string ToString()
        {
            // FileTransferStatus values come from a cast in glOnFile, so an Action with no
            // matching member prints here as a bare number.
            return "Event FileStatus: " + Enum.Format(typeof(FileTransferStatus), EventType, "G");
        }

        private FileTransferStatus m_EventType;

        public FileTransferStatus EventType
        {
            get
            {
                return m_EventType;
            }
            set
            {
                m_EventType = value;
            }
        }
    } // class

} // Namespace
