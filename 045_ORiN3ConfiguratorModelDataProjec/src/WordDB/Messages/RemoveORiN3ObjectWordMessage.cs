using Design.ORiN3.Configurator.Model.Data.Project.WordDB;

namespace ORiN3.Configurator.Model.Data.Project.WordDB.Messages;

/// <summary>
/// <see cref="ORiN3ObjectWord"/>削除要求通知メッセージ
/// </summary>
/// <param name="Id">ID</param>
internal record RemoveORiN3ObjectWordMessage(string Id);
