/*
 * Checks the activation gate. Security derives a fixed code from a serial and reads this machine's
 * MAC as twelve hex digits. BaseClass.Start refuses a task file whose activation code is absent,
 * -1 or not a number.
 */
using System.IO;
using FTP_FileExtractionTool;
using Xunit;

namespace Tests.Engine
{
    public class StartTests
    {
        [Fact]
        public void Activation_code_is_the_crc_of_the_serial()
        {
            var security = new Security();
            // A pinned value; changing one digit of the serial must change the code.
            Assert.Equal(10174, security.getActivationCode("0A1B2C3D4E5F"));
            Assert.NotEqual(security.getActivationCode("0A1B2C3D4E5E"), security.getActivationCode("0A1B2C3D4E5F"));
            Assert.Matches("^[0-9A-F]{12}$", security.GetMacAddressWrapper());
        }

        [Theory]
        [InlineData("")]
        [InlineData("ActivationCode=-1\n")]
        [InlineData("ActivationCode=not-a-code\n")]
        public void Start_refuses_without_the_machines_code_and_polls_nothing(string header)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string taskFile = Path.Combine(dir, "task.txt");
            string task = header + "OutputPath=" + dir + "\nFTP,127.0.0.1,1,,,RELAY1,,,/,1/1/2020 12:00:00 AM,*,IEEE,TRIG,u,p,None\n";
            File.WriteAllText(taskFile, task);
            string cwd = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(dir);
            try
            {
                // Start returns 1 when it refuses.
                Assert.Equal(1, BaseClass.Start(taskFile, 0));
            }
            finally { Directory.SetCurrentDirectory(cwd); }
            // A refusal leaves the task file exactly as written.
            Assert.Equal(task, File.ReadAllText(taskFile));
            // A refusal creates no other file in the folder, not even a log.
            Assert.Single(Directory.GetFiles(dir));
        }
    }
}
