using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    // Runs pdrinstall and pdruninstall under Mono against the stand-in service manager,
    // with a service table of their own in a temp folder.
    public class PacketDriverServiceTests : IDisposable
    {
        readonly string services = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public PacketDriverServiceTests() => Directory.CreateDirectory(services);

        public void Dispose() => Directory.Delete(services, true);

        string Table => Path.Combine(services, "services.txt");

        string Run(string program)
        {
            var info = new ProcessStartInfo("mono", program + ".exe")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            info.EnvironmentVariables["PDR_SERVICES_DIR"] = services;
            using (var process = Process.Start(info))
            {
                process.StandardInput.WriteLine();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        [Fact]
        public void InstallsOnceAndUninstallsOnce()
        {
            string installed = Run("pdrinstall");
            Assert.Contains("Now Installing the Packet Driver", installed);
            Assert.Contains("Pdr was created.", installed);
            Assert.Equal("Pdr\tLanvolor Packet Driver\t1\t3\t1\tc:\\windows\\system32\\drivers\\Pdr.sys\n", File.ReadAllText(Table));
            Assert.Contains("Packet Driver is already Installed", Run("pdrinstall"));

            string removed = Run("pdruninstall");
            Assert.Contains("Now opening the Packet Driver", removed);
            Assert.Contains("Now Uninstalling the Packet Driver", removed);
            Assert.Contains("Service Deleted.", removed);
            Assert.Equal("", File.ReadAllText(Table));

            string missing = Run("pdruninstall");
            Assert.Contains("ERROR_SERVICE_DOES_NOT_EXIST: The specified service does not exist as an installed service.", missing);
            Assert.Contains("Uninstall failed! Pdr", missing);
        }

        [Fact]
        public void UninstallStopsRunningServiceBeforeDeleting()
        {
            File.WriteAllText(Table, "Pdr\tLanvolor Packet Driver\t1\t3\t4\tc:\\windows\\system32\\drivers\\Pdr.sys\n");
            string output = Run("pdruninstall");
            int stopping = output.IndexOf("Packet Driver is running, Now stopping the Packet Driver");
            Assert.True(stopping >= 0);
            Assert.DoesNotContain("Service Stop Failed.", output);
            Assert.True(output.IndexOf("Service Deleted.") > stopping);
            Assert.Equal("", File.ReadAllText(Table));
        }
    }
}
