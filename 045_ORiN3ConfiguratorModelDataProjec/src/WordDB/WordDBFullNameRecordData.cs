using Design.ORiN3.Configurator.Model.Data.Project.WordDB;

namespace ORiN3.Configurator.Model.Data.Project.WordDB;

/// <summary>
/// WordDBのフルネーム属性を含む <see cref="NodeAttributeType"/>-Name 情報
/// </summary>
/// <param name="Id">ID</param>
/// <param name="FullName">フルネーム</param>
/// <param name="Name">名前</param>
/// <param name="Attribute">属性</param>
/// <param name="Comment">コメント</param>
internal record WordDBFullNameRecordData
(
    string Id,
    string FullName,
    string Name,
    string Attribute,
    string Comment
) : IWordDBFullNameRecordData;
