/*
 * Receives the fields of one ORiN3 stream as they are loaded. Set converts each raw value with the
 * base class's ToGuid, ToString or ToBool helper and stores it in a property with a private
 * setter, while SetDefault fills an element the stored data did not supply. The results are read
 * back through IORiN3StreamElemSetter. Elements with no case here go to ElemSetterBase in both
 * methods, and that is where Name's default is handled.
 */
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;
using Galvolix.CommonUtilities.IO.Persistence;
using System;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3
{
    public class ORiN3StreamElemSetter
        : ElemSetterBase<ORiN3StreamElem>,
        IORiN3StreamElemSetter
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
        public String Tag
        {
            get; private set;
        }
        /// <summary>
        /// Strings start empty and Id starts as Guid.Empty, so an element that is neither set nor
        /// defaulted still holds a non-null value; IsEnabled stays false, the default for bool.
        /// </summary>
        public ORiN3StreamElemSetter()
        {
            Id = Guid.Empty;
            Name = string.Empty;
            Comment = string.Empty;
            Type = string.Empty;
            Option = string.Empty;
            ORiN3ObjectName = string.Empty;
            Tag = string.Empty;
        }
        /// <summary>
        /// Each call overwrites the earlier value for that element, so a repeated element keeps the
        /// last value.
        /// </summary>
        public override void Set(ORiN3StreamElem dataType, object value)
        {
            switch (dataType)
            {
                case ORiN3StreamElem.RequestId:
                    this.Id = ToGuid(value, dataType);
                    break;
                case ORiN3StreamElem.Name:
                    this.Name = ToString(value, dataType);
                    break;
                case ORiN3StreamElem.IsEnabled:
                    this.IsEnabled = ToBool(value, dataType);
                    break;
                case ORiN3StreamElem.Comment:
                    this.Comment = ToString(value, dataType);
                    break;
                case ORiN3StreamElem.ORiN3ObjectName:
                    this.ORiN3ObjectName = ToString(value, dataType);
                    break;
                case ORiN3StreamElem.Type:
                    this.Type = ToString(value, dataType);
                    break;
                case ORiN3StreamElem.Option:
                    this.Option = ToString(value, dataType);
                    break;
                case ORiN3StreamElem.Tag:
                    this.Tag = ToString(value, dataType);
                    break;
                default:
                    base.Set(dataType, value);
                    break;
            }
        }
        public override void SetDefault(ORiN3StreamElem dataType)
        {
            switch (dataType)
            {
                case ORiN3StreamElem.RequestId:
                    // A fresh Guid is made on every call, so two streams that lack an id each get
                    // a distinct one.
                    this.Id = Guid.NewGuid();
                    break;
                case ORiN3StreamElem.IsEnabled:
                    this.IsEnabled = true;
                    break;
                case ORiN3StreamElem.Comment:
                    this.Comment = string.Empty;
                    break;
                case ORiN3StreamElem.ORiN3ObjectName:
                    // Copies the Name held at this moment. With Name already set to "Pump", the
                    // object name becomes "Pump". If Name has not been set yet, it gets the empty
                    // string from the constructor, and a later Set of Name does not update it.
                    this.ORiN3ObjectName = this.Name;
                    break;
                case ORiN3StreamElem.Type:
                    this.Type = string.Empty;
                    break;
                case ORiN3StreamElem.Option:
                    this.Option = string.Empty;
                    break;
                case ORiN3StreamElem.Tag:
                    this.Tag = string.Empty;
                    break;
                default:
                    base.SetDefault(dataType);
                    break;
            }
        }
    }
}
