/*
 * Design-time IProcessService that ViewModelLocator registers in design mode, so the designer
 * never kills or starts real processes.
 */
using CyviNia.GamerGift.Wpf.Updater.Services;

namespace CyviNia.GamerGift.Wpf.Updater.Design
{
    public class ProcessService : IProcessService
    {
        /// <summary>
        /// Both methods are no-ops and ignore their argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Kill(string processName)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Start(string fileName)
        {
            
        }
    }
}
