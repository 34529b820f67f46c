namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// イベントの登録インターフェイス
    /// </summary>
    public interface IORiN3EventRetainer : IORiN3ParentData, IORiN3ObjectData, IData
    {
        /// <summary>
        /// Internal add of an event that does not update the diff key, unlike the public
        /// AddORiN3EventData.
        /// </summary>
        internal void AddORiN3EventDataWithoutUpdatingDiffKey(IORiN3EventData data);

        /// <summary>
        /// 追加する
        /// </summary>
        /// <param name="data">追加するデータ</param>
        void AddORiN3EventData(IORiN3EventData data);

        /// <summary>
        /// 削除する
        /// </summary>
        /// <param name="id">削除するデータのID</param>
        void RemoveORiN3EventData(IId<IORiN3EventData> id);

        /// <summary>
        /// 指定位置に挿入する
        /// </summary>
        /// <param name="index">挿入位置</param>
        /// <param name="data">追加するデータ</param>
        void InsertORiN3EventData(int index, IORiN3EventData data);

        /// <summary>
        /// 移動する
        /// </summary>
        /// <param name="oldIndex">移動元位置</param>
        /// <param name="newIndex">移動先位置</param>
        void MoveORiN3EventData(int oldIndex, int newIndex);
    }
}
