/*
 * Declares handler signatures for serial data, error and pin-change events and file transfer
 * status, each taking the sender and its own argument type.
 */
using System;
using SYRAVIO.Comm;

namespace SYRAVIO.Comm.IO.Ports
{
    public delegate void SerialDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e);
    public delegate void SerialErrorReceivedEventHandler(object sender, SerialErrorReceivedEventArgs e);
    public delegate void SerialPinChangedEventHandler(object sender, SerialPinChangedEventArgs e);
    public delegate void FileTransferStatusEventHandler(object sender, FileTransferStatusEventHandlerArgs e);
}
