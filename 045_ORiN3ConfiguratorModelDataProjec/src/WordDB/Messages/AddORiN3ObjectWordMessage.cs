using Design.ORiN3.Configurator.Model.Data.Project.WordDB;

namespace ORiN3.Configurator.Model.Data.Project.WordDB.Messages;

/// <summary>
/// <see cref="ORiN3ObjectWord"/>追加要求通知メッセージ
/// </summary>
/// <param name="Id">ID</param>
/// <param name="ParentId">親ID</param>
/// <param name="Name">名前</param>
/// <param name="Attribute">属性</param>
/// <param name="Comment">コメント</param>
internal record AddORiN3ObjectWordMessage(string Id, string ParentId, string Name, NodeAttributeType Attribute, string Comment);
