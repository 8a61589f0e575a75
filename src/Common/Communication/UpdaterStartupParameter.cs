namespace CyviNia.GamerGift.Communication
{
    /// <summary>
    /// What the updated program hands the updater on its command line, one Name=Value argument
    /// for each property.
    /// </summary>
    public class UpdaterStartupParameter
    {
        public string GameEngineUpdateLink { get; set; }

        public string GameEngineVersion { get; set; }

        public string GamerGiftPath { get; set; }

        public string GamerGiftUpdateLink { get; set; }

        public string GamerGiftVersion { get; set; }

        public string StartUpBy { get; set; }

        public string UpdateContent { get; set; }

        public static UpdaterStartupParameter FromCommandLineParameter(string[] args)
        {
            var parameter = new UpdaterStartupParameter();
            foreach (var arg in args)
            {
                // The name ends at the first '=', so a value may hold '=' itself; an argument
                // without one, or with an unknown name, is ignored.
                var index = arg.IndexOf('=');
                if (index < 0)
                {
                    continue;
                }

                var value = arg.Substring(index + 1);
                switch (arg.Substring(0, index))
                {
                    case nameof(GameEngineUpdateLink):
                        parameter.GameEngineUpdateLink = value;
                        break;
                    case nameof(GameEngineVersion):
                        parameter.GameEngineVersion = value;
                        break;
                    case nameof(GamerGiftPath):
                        parameter.GamerGiftPath = value;
                        break;
                    case nameof(GamerGiftUpdateLink):
                        parameter.GamerGiftUpdateLink = value;
                        break;
                    case nameof(GamerGiftVersion):
                        parameter.GamerGiftVersion = value;
                        break;
                    case nameof(StartUpBy):
                        parameter.StartUpBy = value;
                        break;
                    case nameof(UpdateContent):
                        parameter.UpdateContent = value;
                        break;
                }
            }

            return parameter;
        }
    }
}
