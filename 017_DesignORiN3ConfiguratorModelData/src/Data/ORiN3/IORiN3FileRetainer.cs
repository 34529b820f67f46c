namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// ファイルの登録インターフェイス
    /// </summary>
    public interface IORiN3FileRetainer : IORiN3ParentData, IORiN3ObjectData, IData
    {
        /// <summary>
        /// Internal add of a file that does not update the diff key, unlike the public
        /// AddORiN3FileData.
        /// </summary>
        internal void AddORiN3FileDataWithoutUpdatingDiffKey(IORiN3FileData data);

        /// <summary>
        /// 追加する
        /// </summary>
        /// <param name="data">追加するデータ</param>
        void AddORiN3FileData(IORiN3FileData data);

        /// <summary>
        /// 削除する
        /// </summary>
        /// <param name="id">削除するデータのID</param>
        void RemoveORiN3FileData(IId<IORiN3FileData> id);

        /// <summary>
        /// 指定位置に挿入する
        /// </summary>
        /// <param name="index">挿入位置</param>
        /// <param name="data">追加するデータ</param>
        void InsertORiN3FileData(int index, IORiN3FileData data);

        /// <summary>
        /// 移動する
        /// </summary>
        /// <param name="oldIndex">移動元位置</param>
        /// <param name="newIndex">移動先位置</param>
        void MoveORiN3FileData(int oldIndex, int newIndex);
    }
}
