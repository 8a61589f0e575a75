/*
 * Returns the process's command line as Environment reports it, program path first.
 */
using System;

namespace CyviNia.GamerGift.Services
{
    public class EnvironmentService : IEnvironmentService
    {
        public string[] GetCommandLineArguments()
        {
            return Environment.GetCommandLineArgs();
        }
    }
}
