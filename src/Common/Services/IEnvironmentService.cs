namespace CyviNia.GamerGift.Services
{
    public interface IEnvironmentService
    {
        /// <summary>
        /// The program's own path comes first, before the arguments it was started with.
        /// </summary>
        string[] GetCommandLineArguments();
    }
}
