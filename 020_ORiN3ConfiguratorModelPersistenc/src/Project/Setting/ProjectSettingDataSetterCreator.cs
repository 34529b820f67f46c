/*
 * Builds fresh setters for the three parts of project settings. Each call returns a new instance,
 * so callers never share partly filled setter state.
 */
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting
{
    internal class ProjectSettingDataSetterCreator : IProjectSettingDataSetterCreator
    {
        private ICryptoService _cryptoService;
        public ProjectSettingDataSetterCreator(ICryptoService cryptoService)
        {
            _cryptoService = cryptoService;
        }

        /// <summary>
        /// Only the ORiN3 objects data setter receives the injected crypto service; the tree and
        /// project setters take no dependencies.
        /// </summary>
        public IORiN3ObjectsDataElemSetter CreateORiN3ObjectsDataElemSetter() => new ORiN3.ORiN3ObjectsDataElemSetter(_cryptoService);

        public IORiN3ObjectsTreeElemSetter CreateORiN3ObjectsTreeElemSetter() => new ORiN3.ORiN3ObjectsTreeElemSetter();

        public IProjectElemSetter CreateProjectDataElemSetter() => new ProjectElemSetter();
    }
}
