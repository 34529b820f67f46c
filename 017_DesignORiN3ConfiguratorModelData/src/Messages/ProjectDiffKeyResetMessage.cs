namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages
{
    /// <summary>
    /// プロジェクト・ファイル間の差分箇所をあらわすメッセージ
    /// </summary>
    public class ProjectDiffKeyResetMessage
    {
    }
}
