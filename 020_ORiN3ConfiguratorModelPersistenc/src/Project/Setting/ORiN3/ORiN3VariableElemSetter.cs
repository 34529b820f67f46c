/*
 * Receives the fields of one ORiN3 variable as they are loaded, like the stream setter but with an
 * extra ValueType. Set converts each raw value with the base class's helpers and stores it,
 * SetDefault supplies values for elements missing from the stored data, and the results are read
 * through IORiN3VariableElemSetter. Unhandled elements, including Name in SetDefault, fall through
 * to ElemSetterBase.
 */
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;
using Galvolix.CommonUtilities.IO.Persistence;
using System;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3
{
    public class ORiN3VariableElemSetter
        : ElemSetterBase<ORiN3VariableElem>,
        IORiN3VariableElemSetter
    {
        public Guid Id
        {
            get; private set;
        }
        public String Name
        {
            get; private set;
        }
        public Boolean IsEnabled
        {
            get; private set;
        }
        public String Comment
        {
            get; private set;
        }
        public String ORiN3ObjectName
        {
            get; private set;
        }
        public String Type
        {
            get; private set;
        }
        public String Option
        {
            get; private set;
        }
        public ORiN3VariableValueType ValueType
        {
            get; private set;
        }
        public String Tag
        {
            get; private set;
        }
        /// <summary>
        /// Every property except IsEnabled gets a non-null starting value. ValueType starts as
        /// String, which matches its default below, and IsEnabled stays false until it is set or
        /// defaulted.
        /// </summary>
        public ORiN3VariableElemSetter()
        {
            Id = Guid.Empty;
            Name = string.Empty;
            Comment = string.Empty;
            ORiN3ObjectName = string.Empty;
            Type = string.Empty;
            Option = string.Empty;
            ValueType = ORiN3VariableValueType.String;
            Tag = string.Empty;
        }
        /// <summary>
        /// A later Set for the same element replaces the earlier value.
        /// </summary>
        public override void Set(ORiN3VariableElem dataType, object value)
        {
            switch (dataType)
            {
                case ORiN3VariableElem.RequestId:
                    this.Id = ToGuid(value, dataType);
                    break;
                case ORiN3VariableElem.Name:
                    this.Name = ToString(value, dataType);
                    break;
                case ORiN3VariableElem.IsEnabled:
                    this.IsEnabled = ToBool(value, dataType);
                    break;
                case ORiN3VariableElem.Comment:
                    this.Comment = ToString(value, dataType);
                    break;
                case ORiN3VariableElem.ORiN3ObjectName:
                    this.ORiN3ObjectName = ToString(value, dataType);
                    break;
                case ORiN3VariableElem.Type:
                    this.Type = ToString(value, dataType);
                    break;
                case ORiN3VariableElem.Option:
                    this.Option = ToString(value, dataType);
                    break;
                case ORiN3VariableElem.ValueType:
                    // ToInt converts the stored number and the result is cast to the enum, so the
                    // file holds the enum's numeric values rather than its names.
                    this.ValueType = (ORiN3VariableValueType)ToInt(value, dataType);
                    break;
                case ORiN3VariableElem.Tag:
                    this.Tag = ToString(value, dataType);
                    break;
                default:
                    base.Set(dataType, value);
                    break;
            }
        }
        public override void SetDefault(ORiN3VariableElem dataType)
        {
            switch (dataType)
            {
                case ORiN3VariableElem.RequestId:
                    // Generates a new Guid on each call, so variables without a stored id each
                    // receive a distinct one.
                    this.Id = Guid.NewGuid();
                    break;
                case ORiN3VariableElem.IsEnabled:
                    this.IsEnabled = true;
                    break;
                case ORiN3VariableElem.Comment:
                    this.Comment = string.Empty;
                    break;
                case ORiN3VariableElem.ORiN3ObjectName:
                    // Takes the current Name: after Set(Name, "Speed") the object name defaults to
                    // "Speed". Before any Name is set it becomes the empty string, and changing
                    // Name later does not update it.
                    this.ORiN3ObjectName = this.Name;
                    break;
                case ORiN3VariableElem.Option:
                    this.Option = string.Empty;
                    break;
                case ORiN3VariableElem.Type:
                    this.Type = string.Empty;
                    break;
                case ORiN3VariableElem.ValueType:
                    // Uses the same value the constructor assigns, so a defaulted ValueType and an
                    // untouched one agree.
                    this.ValueType = ORiN3VariableValueType.String;
                    break;
                case ORiN3VariableElem.Tag:
                    this.Tag = string.Empty;
                    break;
                default:
                    base.SetDefault(dataType);
                    break;
            }
        }
    }
}
