/*
 * Tests ProcessService on a Unix-like system, using a shell script and a renamed copy of
 * /bin/sleep, each made executable with chmod. Start is checked through a marker file that the
 * script creates, and Kill is checked by the process exiting.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using CyviNia.GamerGift.Wpf.Updater.Services;
using Xunit;

namespace CyviNia.GamerGift.Wpf.Updater.Tests
{
    public class ProcessServiceTests
    {
        private static string NewFolder()
        {
            // A GUID name gives each test its own folder under the temp path.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void StartRunsTheFile()
        {
            var folder = NewFolder();
            var marker = Path.Combine(folder, "started");
            var script = Path.Combine(folder, "launch.sh");
            File.WriteAllText(script, $"#!/bin/sh\ntouch '{marker}'\n");
            Process.Start("chmod", $"+x \"{script}\"").WaitForExit();

            new ProcessService().Start(script);

            // Polls up to 100 times, 100 ms apart, about 10 seconds in all, because the started
            // process runs on its own.
            for (var i = 0; i < 100 && !File.Exists(marker); i++)
            {
                Thread.Sleep(100);
            }

            Assert.True(File.Exists(marker));
        }

        [Fact]
        public void KillStopsTheProcessesOfThatName()
        {
            // A copy of sleep under a name no other process has, at most 15 characters.
            var name = "upd" + Guid.NewGuid().ToString("N").Substring(0, 12);
            // Linux keeps only the first 15 characters of a process name, so a longer name could
            // not be matched.
            var copy = Path.Combine(NewFolder(), name);
            File.Copy("/bin/sleep", copy);
            Process.Start("chmod", $"+x \"{copy}\"").WaitForExit();
            // With UseShellExecute off the copy starts directly, and 60 seconds keeps it alive
            // well past the kill.
            var process = Process.Start(new ProcessStartInfo(copy, "60") { UseShellExecute = false });

            new ProcessService().Kill(name);

            // Passes only if the process ends within 10 seconds of Kill.
            Assert.True(process.WaitForExit(10000));
        }
    }
}
