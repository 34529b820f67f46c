/*
 * Names the config, state, option and package feed files and returns an IFileInfo for each. The
 * package feed lookup also has an overload taking a string env.
 */
using System.IO.Abstractions;

namespace Design.ORiN3.Configurator.Model.Persistence
{
    public interface IApplicationSetting
    {
        string AppConfigFileName { get; }
        string AppStateFileName { get; }
        string AppOptionFileName { get; }
        string AppPackageFeedsFileName { get; }

        IFileInfo GetConfigFileInfo();
        IFileInfo GetStateFileInfo();
        IFileInfo GetOptionFileInfo();
        IFileInfo GetPackageFeedFileInfo();

        IFileInfo GetPackageFeedFileInfo(string env);
    }
}
