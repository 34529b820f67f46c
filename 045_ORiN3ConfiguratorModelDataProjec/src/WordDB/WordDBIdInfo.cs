using Design.ORiN3.Configurator.Model.Data.Project.WordDB;

namespace ORiN3.Configurator.Model.Data.Project.WordDB;

/// <summary>
/// ノードの親Idと属性
/// </summary>
/// <param name="Id">ID</param>
/// <param name="ParentId">親ID</param>
/// <param name="Attribute">属性名</param>
internal record WordDBIdInfo
(
    string Id,
    string ParentId,
    string Attribute
) : IWordDBIdInfo;
