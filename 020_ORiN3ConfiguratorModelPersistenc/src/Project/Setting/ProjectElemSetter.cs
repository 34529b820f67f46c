/*
 * Collects the project id, name and comment, plus nested data-information and diff-key setters, as
 * values arrive keyed by ProjectElem. Scalar elements go through Set, nested ones are reached
 * through GetChildDataSetter, and anything else falls through to ElemSetterBase.
 */
using System;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using System.Diagnostics.CodeAnalysis;
using Design.ORiN3.Configurator.Model.Persistence.V1;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting
{
    /// <summary>
    /// Sets Project-related metadata such as the Project id, name and comment.
    /// </summary>
    internal class ProjectElemSetter : ElemSetterBase<ProjectElem>, IProjectElemSetter, IFileDataSetter<ProjectElem>
    {
        /// <summary>
        /// Tagged with the name "ProjectElem" via nameof, matching the tag ProjectElemGetter passes
        /// to its DataInformationElemGetter.
        /// </summary>
        public IDataInformationElemSetter DataInformationElemSetter { get; private set; } = new DataInformationElemSetter(nameof(ProjectElem));

        public IDiffKeyElemSetter DiffKeyElemSetter { get; private set; } = new DiffKeyElemSetter();

        /// <summary>
        /// Id, Name and Comment keep these empty defaults if their elements are never set.
        /// </summary>
        public Guid Id { get; private set; } = Guid.Empty;

        public string Name { get; private set; } = string.Empty;

        public string Comment { get; private set; } = string.Empty;

        /// <summary>
        /// The cast throws InvalidCastException when the chosen child setter does not implement
        /// IDataSetter&lt;T&gt; for the requested T.
        /// </summary>
        public override IDataSetter<T> GetChildDataSetter<T>(ProjectElem parentEnumElement)
        {
            return parentEnumElement switch
            {
                ProjectElem.DataInformationElem => (IDataSetter<T>)DataInformationElemSetter,
                ProjectElem.Diffkey => (IDataSetter<T>)DiffKeyElemSetter,
                _ => base.GetChildDataSetter<T>(parentEnumElement),
            };
        }

        public override void Set(ProjectElem dataType, object value)
        {
            switch (dataType)
            {
                case ProjectElem.Id:
                    Id = ToGuid(value, dataType);
                    break;

                case ProjectElem.Name:
                    Name = ToString(value, dataType);
                    break;

                case ProjectElem.Comment:
                    Comment = ToString(value, dataType);
                    break;

                default:
                    // Elements not handled by this switch, including the nested
                    // DataInformationElem and Diffkey, are left to ElemSetterBase.Set.
                    base.Set(dataType, value);
                    break;
            }
        }
    }
}
