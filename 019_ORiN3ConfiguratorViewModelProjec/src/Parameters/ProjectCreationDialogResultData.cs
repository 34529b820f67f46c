namespace ORiN3.Configurator.ViewModel.Project.Parameters
{
    /// <summary>
    /// 新規作成ダイアログを表す ViewModel の結果を表すデータ
    /// </summary>
    public class ProjectCreationDialogResultData
    {
        /// <summary>
        /// プロジェクト名を取得する。
        /// </summary>
        public string ProjectName { get; }

        /// <summary>
        /// プロジェクトファイル保存ディレクトリを取得する。
        /// </summary>
        public string Location { get; }

        /// <summary>
        /// プロジェクトの設定値を指定して、<see cref="ProjectCreationDialogResultData"/>のインスタンスを初期化する。
        /// </summary>
        /// <param name="projectName">プロジェクト名</param>
        /// <param name="location">プロジェクトの保存場所</param>
        public ProjectCreationDialogResultData(string projectName, string location)
        {
            // Values are stored as given; checking them is left to the project validators.
            ProjectName = projectName;
            Location = location;
        }
    }
}
