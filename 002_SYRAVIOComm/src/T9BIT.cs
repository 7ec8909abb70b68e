/*
 * Handles 9-bit transmit on one port, keeping the data and stop bits (8 and 1 by default) that are
 * sent along when the parity is set. WaitTXBuffer busy-waits until the software and hardware
 * transmit buffers are empty and a minimum time based on the byte count has passed. The transmit
 * methods pass their arguments to SuperCom and return its result code unchanged.
 */
namespace SYRAVIO.Comm
{
    public class T9BIT
    {
        private int m_Com;
        public byte m_DataBits = 8;
        public byte m_StopBits = 1;

        public T9BIT(int Com)
        {
            m_Com = Com;
        }

        public T9BIT(int Com, byte nDataBits, byte nStopBits)
        {
            m_DataBits = nDataBits;
            m_StopBits = nStopBits;
            m_Com = Com;
        }

        private void WaitBufferClear(int dwCount)
        {
            if (dwCount == 0)
                return;

            // Integer division truncates: a char time of 1042 and 11 bytes gives 1042*11/10000 =
            // 1.
            int MilliSecondsToWait = SuperCom.ComGetCharTime(m_Com) * dwCount / 10000;
            int dwStartTime = SuperCom.ComGetSysTime();
            // The loop spins without sleeping and holds the calling thread until both buffer
            // counts reach zero and the elapsed time is greater than the computed wait.
            do
                ; while ((SuperCom.ComBufCount(m_Com, 1) > 0) ||
                    (SuperCom.ComHWBufCount(m_Com, 1) > 0) ||
                    (SuperCom.ComGetElapsedTime(dwStartTime) <= MilliSecondsToWait));
            return;
        }

        /// <summary>
        /// Wait Tx buffer is empty
        /// </summary>
        /// <returns>How long (in msec) takes</returns>
        public int WaitTXBuffer()
        {
            int dwStartTime = SuperCom.ComGetSysTime();
            // The +1 keeps the count above zero, so WaitBufferClear runs its wait even when the
            // buffer is already empty.
            WaitBufferClear(SuperCom.ComBufCount(m_Com, 1) + 1);
            return SuperCom.ComGetElapsedTime(dwStartTime);
        }

        /// <summary>
        /// Set parity bit
        /// </summary>
        /// <param name="cParity">Reference <b>S3BOARD_PARITY_XXX</b></param>
        private void SetParity(byte cParity)
        {
            // The stored m_DataBits and m_StopBits are sent together with the parity, so set them
            // first.
            SuperCom.ComSetDataStopParity(m_Com, m_DataBits, m_StopBits, cParity);
        }

        public int TXPacket9Bit(byte[] pBuffer, int dwAmount, int OneChTimeOut)
        {
            int retCode = SuperCom.RS_TXPacket9Bit(m_Com, pBuffer, dwAmount, OneChTimeOut);

            return retCode;
        }

        public int TXPacket9BitCond(byte[] pBuffer, int dwAmount, int OneChTimeOut, int nPosOfModeByte)
        {
            int retCode = SuperCom.RS_TXPacket9BitCond(m_Com, pBuffer, dwAmount, OneChTimeOut, nPosOfModeByte);

            return retCode;
        }
    }
}
