using System.Linq;
using System.Threading.Tasks;

namespace ORiN3.Configurator.Model.Data.Project.Monitoring.Data;

public partial class MonitoringTarget
{
    /// <summary>
    /// Rebuilds the id dictionary from the dotted name: every leading part of it ("a", "a.b", "a.b.c")
    /// is looked up in the word database, and each object found is recorded with that part (before)
    /// and its own name, the last segment of the part (after).
    /// </summary>
    private async Task UpdateIdDict(string name)
    {
        _idDict.Clear();
        foreach (var part in GetAllNameParts(name))
        {
            var found = await _wordDBService.FindIdAndAttributeByNameAsync(part).ConfigureAwait(false);
            var ownName = part.Split('.').Last();
            foreach (var item in found)
            {
                _idDict[item.Id] = (part, ownName);
            }
        }
    }
}
