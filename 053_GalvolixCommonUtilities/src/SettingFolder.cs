namespace Galvolix.CommonUtilities
{
    /// <summary>
    /// The machine-wide setting folder of an application: the <see cref="CommonApplicationDataFolder"/>
    /// of the given ids.
    /// </summary>
    public class SettingFolder : CommonApplicationDataFolder
    {
        public SettingFolder(string globalScopeId, string groupScopeId, string applicationId)
            : base(globalScopeId, groupScopeId, applicationId)
        {
        }
    }
}
