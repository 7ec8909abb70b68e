namespace FTP_FileExtractionTool
{
    #region Using Directives

    using System;
    using System.Management;
    using System.Security.Policy;
    using System.Security.Permissions;


    #endregion

    /// <summary>
    /// Provides the machine's MAC address and computes an activation code from a serial number.
    /// </summary>
    internal class Security
    {
        #region Public methods

        /// <summary>
        /// Gets the MAC address of the local machine to the calling assembly.
        /// </summary>
        /// <returns></returns>
        public string GetMacAddressWrapper()
        {
            string MacAddress = GetMacAddress();
            return MacAddress;
        }
 
        /// <summary>
        /// Returns an empty string when no adapter reports an address. Every management object is
        /// disposed, including those after the first match.
        /// </summary>
        private static string GetMacAddress() //find the hardware address of the first network adapter that reports one
        {
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration"); //using objects from System.management namespace
            ManagementObjectCollection moc = mc.GetInstances();
            string MACAddress = String.Empty;

            foreach (ManagementObject mo in moc)
            {
                if (MACAddress == String.Empty)  // only return MAC Address from first card
                {
                    if (mo["MacAddress"] != null)
                    {
                        MACAddress = mo["MacAddress"].ToString();
                    }
                }
                mo.Dispose();
            }
                    // Removes colon separators, leaving only hex digits.
                    MACAddress = MACAddress.Replace(":", "");  //get rid of the : character, want the code to be simple and small
                    return MACAddress;

        }


        /// <summary>
        /// Folds each character through the table below, starting from 65535. An empty serial
        /// returns 65535, and the result always stays within 0..65535. Serials longer than 1024
        /// characters throw IndexOutOfRangeException.
        /// </summary>
        public int getActivationCode(string serialnumber)
        {
            char[] datap = new char[1024];
            int datalength=serialnumber.Length;
            for (int i = 0; i < datalength; i++)
            {
                datap[i] = serialnumber[i];
            }
            int[] crcTable = BuildCRCTable();
            int crc = 65535; // arbitary starting value of 65535.
            int tabnum;

                for (int i = 0; i < datalength; i++)
                {
                    // perform a bit-wise exlusive or between the low bound for 255 and the character.
                    tabnum = ((crc ^ (int)datap[i]) & 255);

                    // shift bits on crc by one byte
                    crc >>= 8;
 
                    // return the position in the crc table of the result of the exlusive or done above 
                    // perform bit-wise xor on crc with the new crctable value.
                    crc ^= crcTable[tabnum];
                }

                return crc;

        }

        // used to generate a CRC table with one value for each byte value
        // each value at each position will be used for CRC generation in getActivationCode.
        private int[] BuildCRCTable()
        {
            // Builds 256 entries from 0xA001, examining bits 0 through 6 of each index. Changing
            // either alters every activation code.
            int j;
            int i;
            int[] crcTable = new int[256]; // one entry for every possible table index (0 to 255)
            int crc;
            int dividend;

            for (i = 0; i < 0x100; i++)
            {
                crc = 0;
                dividend = i;
                // The first pass of the loop undoes this shift, so it tests bit 0 of i.
                dividend <<= 1;

                for (j = 0; j < 0x07; j++)
                {
                    // performs bit-wise shift on the dividend to get the quotient i.e. Division works in reverse with bit shifting.
                    dividend >>= 1;

                    if (((dividend ^ crc) & 0x01) > 0)
                    {

                       crc >>= 0x01;  // performs bit-wise shift on the crc.

                       crc ^= 0xA001;

                    }
                      else
                    {

                       crc >>= 0x01; // performs bit-wise shift on the crc.
                    }
                }

                crcTable[i] = crc;  // stores the value in the crc table used for generating the code later.
            }

            return crcTable;


        }
        #endregion
    }
}
