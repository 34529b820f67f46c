/*
 * Rebuilds an ORiN3 controller's settings while a project is loaded. Set converts each stored
 * element to its property's type, and SetDefault fills an element with a fallback value. Until one
 * of them runs, the constructor leaves every string empty, Id at Guid.Empty and IsEnabled at
 * false. The ORiN3ObjectName default copies Name, so Name must be set before that default is
 * applied.
 */
using System;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3
{
    public class ORiN3ControllerElemSetter : ElemSetterBase<ORiN3ControllerElem>, IORiN3ControllerElemSetter
    {
        public Guid Id { get; private set; }
        public string Name { get; private set; }
        public bool IsEnabled { get; private set; }
        public string Comment { get; private set; }
        public string ORiN3ObjectName { get; private set; }
        public string Type { get; private set; }
        public string Option { get; private set; }
        public string Tag { get; private set; }

        /// <summary>
        /// Strings start empty rather than null, so a property that neither Set nor SetDefault
        /// reaches reads as an empty string.
        /// </summary>
        public ORiN3ControllerElemSetter() : base()
        {
            Id = Guid.Empty;
            Name = string.Empty;
            Comment = string.Empty;
            ORiN3ObjectName = string.Empty;
            Type = string.Empty;
            Option = string.Empty;
            Tag = string.Empty;
        }

        /// <summary>
        /// Each case converts the raw value with the base helper that matches the property type,
        /// passing the identifier along: ToGuid for Id, ToBool for IsEnabled and ToString for the
        /// rest.
        /// </summary>
        public override void Set(ORiN3ControllerElem dataType, object value)
        {
            switch (dataType)
            {
                case ORiN3ControllerElem.Id:
                    Id = ToGuid(value, dataType);
                    break;
                case ORiN3ControllerElem.Name:
                    Name = ToString(value, dataType);
                    break;
                case ORiN3ControllerElem.IsEnabled:
                    IsEnabled = ToBool(value, dataType);
                    break;
                case ORiN3ControllerElem.Comment:
                    Comment = ToString(value, dataType);
                    break;
                case ORiN3ControllerElem.ORiN3ObjectName:
                    ORiN3ObjectName = ToString(value, dataType);
                    break;
                case ORiN3ControllerElem.Type:
                    Type = ToString(value, dataType);
                    break;
                case ORiN3ControllerElem.Option:
                    Option = ToString(value, dataType);
                    break;
                case ORiN3ControllerElem.Tag:
                    Tag = ToString(value, dataType);
                    break;
                default:
                    base.Set(dataType, value);
                    break;
            }
        }

        public override void SetDefault(ORiN3ControllerElem dataType)
        {
            switch (dataType)
            {
                // A missing Id gets a new random GUID. Two controllers loaded without ids
                // therefore still get distinct ids, and the id differs on each load.
                case ORiN3ControllerElem.Id:
                    Id = Guid.NewGuid();
                    break;
                // A missing IsEnabled means enabled, unlike the constructor's initial false.
                case ORiN3ControllerElem.IsEnabled:
                    IsEnabled = true;
                    break;
                case ORiN3ControllerElem.Comment:
                    Comment = string.Empty;
                    break;
                // Copies Name as it stands at this call. If Name was already set to "Arm1",
                // ORiN3ObjectName becomes "Arm1"; if not, it gets the constructor's empty string.
                case ORiN3ControllerElem.ORiN3ObjectName:
                    ORiN3ObjectName = Name;
                    break;
                case ORiN3ControllerElem.Type:
                    Type = string.Empty;
                    break;
                case ORiN3ControllerElem.Option:
                    Option = string.Empty;
                    break;
                case ORiN3ControllerElem.Tag:
                    Tag = string.Empty;
                    break;
                // Name has no case here, so a default request for it goes to the base class.
                default:
                    base.SetDefault(dataType);
                    break;
            }
        }

    }
}
