/*
 * Declares what a setting view exposes so the extension methods can filter incoming notifications:
 * whether initialization has finished and the id of the object it displays.
 */
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels
{
    internal interface IORiN3SettingView<T> where T : IORiN3ObjectData, IDisplayData
    {
        /// <summary>
        /// 初期化が完了しているかを示すフラグ。
        /// </summary>
        public bool Initialized { get; }
        /// <summary>
        /// 表示対象の<see cref="IORiN3ObjectData"/>
        /// </summary>
        public IId<T> ORiN3ObjectId { get; }
    }
}
