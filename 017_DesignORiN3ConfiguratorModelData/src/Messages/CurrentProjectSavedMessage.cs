namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages
{
    /// <summary>
    /// カレントプロジェクト保存時に送信されるメッセージ
    /// </summary>
    public class CurrentProjectSavedMessage
    {
    }
}
