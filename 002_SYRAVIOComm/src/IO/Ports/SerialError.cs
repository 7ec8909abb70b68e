/*
 * Error kinds raised by SerialPort.glOnComm; Overrun, RXParity and Frame are tested as bits of the
 * port's error-state byte.
 */
namespace SYRAVIO.Comm.IO.Ports
{
    public enum SerialError
    {
        /// <summary>受信バッファのバイトが既にSerialPort.ReadBufferSizeに達しており、SerialPort入力バッファに文字を入れる空き領域がない時に、発生する。</summary>
        RXOver = 1,
        Overrun = 2,
        RXParity = 4,
        Frame = 8,
        TXFull = 256
    }
}
