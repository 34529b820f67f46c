namespace ORiN3.Configurator.Model.Packages
{
    /// <summary>
    /// The .NET runtime versions installed on the remote engine's machine, as last collected.
    /// </summary>
    internal class InstalledFrameworkVersionCollection : IInstalledFrameworkVersionCollection
    {
        private Version[] _versions = [];

        public int Count => _versions.Length;

        public void Set(Version[] versions)
        {
            _versions = [.. versions];
        }

        public IEnumerator<Version> GetEnumerator() => ((IEnumerable<Version>)_versions).GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
