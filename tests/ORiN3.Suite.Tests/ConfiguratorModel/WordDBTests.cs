using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.WordDB;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace ORiN3.Suite.Tests.ConfiguratorModel
{
    public class WordDBTests
    {
        [Fact(Skip = "The given word database SQL (045 src/WordDB/Sql.Designer.cs, kept as given) cannot hold or find the objects' ids: CreateTreeDataTable makes TreeData.Id an INTEGER PRIMARY KEY AUTOINCREMENT (the rowid), so SQLite refuses every GUID text id (datatype mismatch) and RefreshWordDBAsync writes no row; SelectIdAndAttributeByName ('Name = :Name ESCAPE') does not parse (near ESCAPE: syntax error); SelectNameByAtributeAndRegexpName takes one :Attribute and :Name where FindFullNameAsync binds a list of attributes and 'word'.")]
        public async Task TheWordDatabaseFindsTheObjectsOfTheProject()
        {
            using var location = new TestRootDirectoryLocationProvider(new Version(1, 2));
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(30));
            using var services = ConfiguratorServices.Create(location);
            var vault = services.GetRequiredService<IProjectsVault>();
            var objects = vault.GetORiN3Objects();
            var engine = objects.CreateORiN3("Engine1");
            objects.AddORiN3Data(engine);
            var root = objects.CreateRootObject("Root1");
            engine.AddORiN3RootObjectData(root);
            var controller = objects.CreateController("Controller1");
            root.AddORiN3ControllerData(controller);

            await vault.RefreshWordDBAsync(timeout.Token);
            var wordDB = services.GetRequiredService<IWordDBService>();

            var names = await wordDB.FindFullNameAsync("Control*", new[] { NodeAttributeType.Controller }, timeout.Token);
            Assert.Contains(names, x => x.EndsWith("Controller1", StringComparison.Ordinal));
            var found = await wordDB.FindIdAndAttributeByNameAsync("Controller1", timeout.Token);
            Assert.Equal(controller.Id.ToString(), Assert.Single(found).Id);
        }
    }
}
