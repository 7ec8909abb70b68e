/*
 * Reads the event count from a relay's RS reply: the reply, split at carriage returns, counts only
 * if its first line contains "BE1", and the first "TOTAL RECORDS" line holding a positive number
 * gives the result; otherwise 0 is returned.
 */
using System;
using System.Linq;
using SYRAVIO.Comm;

namespace FTP_FileExtractionTool
{
    class SCXMODOperations : CommonFileOperations
    {
        public static int GetNumberOfEvents(string rsResponce)
        {
            int numberOfEvents = 0;

            bool validResponce = false;

            String[] rfResponceLines = rsResponce.Split('\r');


            if (rfResponceLines[0].Contains("BE1"))
            {
                validResponce = true;
            }

            if (validResponce)
            {
                foreach (String currentLine in rfResponceLines)
                {
                    String line = currentLine.Substring(1, currentLine.Length - 1);

                    if (line.Contains("TOTAL RECORDS"))
                    {
                        // Keeps the text between the first ':' and the next '(': "TOTAL RECORDS :
                        // 25 (...)" gives " 25 ", trimmed to "25".
                        String integerString = line.Substring(line.IndexOf(':') + 1);
                        integerString = integerString.Substring(0, integerString.IndexOf('('));
                        integerString = integerString.Trim();


                        int noEvents = 0;
                        if (Int32.TryParse(integerString, out noEvents) && noEvents > 0)
                        {
                            numberOfEvents = noEvents;
                            break;
                        }
                    }
                }
            }

            return numberOfEvents;

        }
    }
}
