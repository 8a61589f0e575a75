/*
 * Checks that FromCommandLineParameter fills each of the seven properties from its Name=Value
 * argument. Arguments that are malformed or unknown change nothing, so the properties they would
 * match stay null.
 */
using CyviNia.GamerGift.Communication;
using Xunit;

namespace CyviNia.GamerGift.Wpf.Updater.Tests
{
    public class UpdaterStartupParameterTests
    {
        [Fact]
        public void FromCommandLineParameterReadsAllSevenNames()
        {
            // The arguments are in a different order from the properties, which shows that
            // matching goes by name alone.
            var parameter = UpdaterStartupParameter.FromCommandLineParameter(new[]
            {
                @"GamerGiftPath=C:\Games\App",
                "StartUpBy=toolball",
                "GamerGiftUpdateLink=https://example.com/app.zip?token=a=b",
                "GameEngineUpdateLink=https://example.com/engine.zip",
                "GamerGiftVersion=2.1.0",
                "GameEngineVersion=1.4.2",
                "UpdateContent=修复若干问题"
            });

            Assert.Equal(@"C:\Games\App", parameter.GamerGiftPath);
            Assert.Equal("toolball", parameter.StartUpBy);
            // Splitting at the first '=' only keeps "token=a=b" whole inside the link.
            Assert.Equal("https://example.com/app.zip?token=a=b", parameter.GamerGiftUpdateLink);
            Assert.Equal("https://example.com/engine.zip", parameter.GameEngineUpdateLink);
            Assert.Equal("2.1.0", parameter.GamerGiftVersion);
            Assert.Equal("1.4.2", parameter.GameEngineVersion);
            // A non-ASCII value passes through unchanged.
            Assert.Equal("修复若干问题", parameter.UpdateContent);
        }

        [Fact]
        public void FromCommandLineParameterIgnoresUnknownAndMalformedArguments()
        {
            var parameter = UpdaterStartupParameter.FromCommandLineParameter(new[]
            {
                "GamerGiftPath",
                "Unknown=C:\\Other",
                "GamerGiftVersion=2.1.0"
            });

            // "GamerGiftPath" has no '=', so it is skipped rather than read as a name with an
            // empty value, and the property stays null.
            Assert.Null(parameter.GamerGiftPath);
            // A property named by no argument stays null, and the unknown name sets none of them.
            Assert.Null(parameter.GameEngineVersion);
            Assert.Equal("2.1.0", parameter.GamerGiftVersion);
        }
    }
}
