/*
 * Persists a single project reference as its file path. The getter writes ProjectFilePath under
 * the FilePath element, and the setter stores it back into ProjectFilePath, starting from an empty
 * string.
 */
using System;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;

namespace ORiN3.Configurator.Model.Persistence.App.AppState;

public class ProjectInformationElemGetter : IDataGetter<ProjectInformationElem>
{
    private readonly IProjectInformation _projectInformation;

    public ProjectInformationElemGetter(IProjectInformation projectInformation)
    {
        _projectInformation = projectInformation ?? throw new ArgumentNullException(nameof(projectInformation));
    }

    /// <summary>
    /// FilePath is the only element supported; any other element throws DataSerializationException.
    /// </summary>
    public object Get(ProjectInformationElem dataType) =>
        dataType switch
        {
            ProjectInformationElem.FilePath => _projectInformation.ProjectFilePath,
            _ => throw new DataSerializationException($"{nameof(ProjectInformationElemGetter)} does not support {dataType}.")
        };
}

public class ProjectInformationElemSetter : ElemSetterBase<ProjectInformationElem>, IProjectInformationElemSetter
{
    /// <summary>
    /// Stays empty until a FilePath element is set, since there is no SetDefault override here to
    /// reset it.
    /// </summary>
    public string ProjectFilePath { get; private set; } = string.Empty;

    /// <summary>
    /// Only delegates to the base, so this element adds no nested child setters of its own.
    /// </summary>
    public override IDataSetter<T>? GetChildDataSetter<T>(ProjectInformationElem parentEnumElement) => base.GetChildDataSetter<T>(parentEnumElement);

    public override void Set(ProjectInformationElem dataType, object value)
    {
        switch (dataType)
        {
            case ProjectInformationElem.FilePath: ProjectFilePath = ToString(value, dataType); break;
            default: base.Set(dataType, value); break;
        }
    }
}
