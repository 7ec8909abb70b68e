/*
 * Holds a set of settings values in private fields, each reached through a plain Set/Get pair that
 * stores or returns the value unchanged with no checks. Callers must fill it before reading: unset
 * numbers read as zero and unset strings as empty.
 */
namespace DradeLin
{
    class CFGInformation
    {
        private int analogChannelCount;
        private int digitalChannelCount;
        /// <summary>
        /// Stored apart from the analog and digital counts. Nothing here sums them or checks that
        /// they agree, so callers must keep all three consistent.
        /// </summary>
        private int totalChannelCount;
        private string standardVersion = "";
        private int scanNumber;
        private int numberOfRates;
        /// <summary>
        /// Held as decimal, so a rate such as 0.1 is stored exactly rather than binary-rounded.
        /// </summary>
        private decimal sampleRate;
        private string datFileType = "";


        public void SetAnalogChannelCount(int count)
        {
            analogChannelCount = count;
        }

        public int GetAnalogChannelCount()
        {
            return this.analogChannelCount;
        }

        public void SetDigitalChannelCount(int count)
        {
            digitalChannelCount = count;
        }

        public int GetDigitalChannelCount()
        {
            return digitalChannelCount;
        }

        public void SetTotalChannelCount(int count)
        {
            totalChannelCount = count;
        }

        public int GetTotalChannelCount()
        {
            return totalChannelCount;
        }

        /// <summary>
        /// Any string is stored as given; it is not parsed as a year.
        /// </summary>
        public void SetStandardRevision(string year)
        {
            standardVersion = year;
        }

        public string GetStandardRevision()
        {
            return standardVersion;
        }

        public void SetScanNumber(int number)
        {
            scanNumber = number;
        }

        public int GetScanNumber()
        {
            return scanNumber;
        }

        public void SetSampleRate(decimal number)
        {
            sampleRate = number;
        }

        public decimal GetSampleRate()
        {
            return sampleRate;
        }

        public void SetFileType(string type)
        {
            datFileType = type;
        }

        public string GetFileType()
        {
            return datFileType;
        }

        /// <summary>
        /// Nothing here ties this count to the single sampleRate field.
        /// </summary>
        public void SetNumberOfRates(int number)
        {
            numberOfRates = number;
        }

        public int GetNumberOfRates()
        {
            return numberOfRates;
        }
    }
}
