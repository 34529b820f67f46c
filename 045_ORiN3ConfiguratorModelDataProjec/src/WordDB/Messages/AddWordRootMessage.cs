using Design.ORiN3.Configurator.Model.Data.Project.WordDB;

namespace ORiN3.Configurator.Model.Data.Project.WordDB.Messages;

/// <summary>
/// <see cref="WordRoot"/>追加要求通知メッセージ
/// </summary>
/// <param name="Id">ID</param>
/// <param name="Name">名前</param>
/// <param name="Attribute">属性</param>
/// <param name="Comment">コメント</param>
internal record AddWordRootMessage(string Id, string Name, NodeAttributeType Attribute, string Comment);
