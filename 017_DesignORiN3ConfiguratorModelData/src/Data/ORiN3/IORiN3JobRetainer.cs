namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// ジョブの登録インターフェイス
    /// </summary>
    public interface IORiN3JobRetainer : IORiN3ParentData, IORiN3ObjectData, IData
    {
        /// <summary>
        /// Internal add of a job that does not update the diff key, unlike the public
        /// AddORiN3JobData.
        /// </summary>
        internal void AddORiN3JobDataWithoutUpdatingDiffKey(IORiN3JobData data);

        /// <summary>
        /// 追加する
        /// </summary>
        /// <param name="data">追加するデータ</param>
        void AddORiN3JobData(IORiN3JobData data);

        /// <summary>
        /// 削除する
        /// </summary>
        /// <param name="id">削除するデータのID</param>
        void RemoveORiN3JobData(IId<IORiN3JobData> id);

        /// <summary>
        /// 指定位置に挿入する
        /// </summary>
        /// <param name="index">挿入位置</param>
        /// <param name="data">追加するデータ</param>
        void InsertORiN3JobData(int index, IORiN3JobData data);

        /// <summary>
        /// 移動する
        /// </summary>
        /// <param name="oldIndex">移動元位置</param>
        /// <param name="newIndex">移動先位置</param>
        void MoveORiN3JobData(int oldIndex, int newIndex);
    }
}
