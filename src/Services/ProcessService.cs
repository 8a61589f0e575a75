/*
 * Ends every running process with a given name and launches a file, wrapping
 * System.Diagnostics.Process.
 */
using System;
using System.Diagnostics;

namespace CyviNia.GamerGift.Wpf.Updater.Services
{
    public class ProcessService : IProcessService
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Kill(string processName)
        {
            // The name is matched without the ".exe" extension; no match yields an empty array and
            // nothing happens.
            var processes = Process.GetProcessesByName(processName);
            foreach (var process in processes)
            {
                try
                {
                    // Each kill is attempted separately and its exception swallowed, so a process
                    // that already exited or is denied does not stop the rest.
                    process.Kill();
                }
                catch (Exception)
                {
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Start(string fileName)
        {
            // Launches the file and returns without waiting for it to exit.
            Process.Start(fileName);
        }
    }
}
