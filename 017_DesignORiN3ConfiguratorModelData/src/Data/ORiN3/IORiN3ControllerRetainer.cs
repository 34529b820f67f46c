namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// コントローラの登録インターフェイス
    /// </summary>
    public interface IORiN3ControllerRetainer : IORiN3ParentData, IORiN3ObjectData, IData
    {
        /// <summary>
        /// Internal add that leaves the diff key untouched, unlike AddORiN3ControllerData; only
        /// callable from inside this assembly.
        /// </summary>
        internal void AddORiN3ControllerDataWithoutUpdatingDiffKey(IORiN3ControllerData data);

        /// <summary>
        /// 追加する
        /// </summary>
        /// <param name="data">追加するデータ</param>
        void AddORiN3ControllerData(IORiN3ControllerData data);

        /// <summary>
        /// 削除する
        /// </summary>
        /// <param name="id">削除するデータのID</param>
        void RemoveORiN3ControllerData(IId<IORiN3ControllerData> id);

        /// <summary>
        /// 指定位置に挿入する
        /// </summary>
        /// <param name="index">挿入位置</param>
        /// <param name="data">追加するデータ</param>
        void InsertORiN3ControllerData(int index, IORiN3ControllerData data);

        /// <summary>
        /// 移動する
        /// </summary>
        /// <param name="oldIndex">移動元位置</param>
        /// <param name="newIndex">移動先位置</param>
        void MoveORiN3ControllerData(int oldIndex, int newIndex);
    }
}
