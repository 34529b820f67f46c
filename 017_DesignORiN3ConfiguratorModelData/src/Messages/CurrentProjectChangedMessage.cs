namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages
{
    /// <summary>
    /// カレントプロジェクト変更時に送信されるメッセージ
    /// </summary>
    public class CurrentProjectChangedMessage
    {
    }
}
