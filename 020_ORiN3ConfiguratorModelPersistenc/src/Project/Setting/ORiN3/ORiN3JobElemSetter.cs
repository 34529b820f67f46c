/*
 * Collects the fields of an ORiN3 job one element at a time as they are read back, and fills in
 * fallback values for elements that are absent. Set turns each raw object into the property's type
 * with a base-class helper (Guid, bool or string) and stores it behind a private setter, so
 * callers see only finished values through IORiN3JobElemSetter. Elements without a case here in
 * Set or SetDefault go to the base class. Order matters for defaults, because the ORiN3ObjectName
 * default copies whatever Name holds at that moment.
 */
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;
using System;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3;

public class ORiN3JobElemSetter : ElemSetterBase<ORiN3JobElem>, IORiN3JobElemSetter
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
    /// Strings start empty and Id starts as Guid.Empty, so no string property is null before any
    /// Set. IsEnabled keeps the bool default of false until it is set or defaulted to true.
    /// </summary>
    public ORiN3JobElemSetter()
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
    /// Each converter also receives the element being converted, alongside the value.
    /// </summary>
    public override void Set(ORiN3JobElem dataType, object value)
    {
        switch (dataType)
        {
            case ORiN3JobElem.Id:
                Id = ToGuid(value, dataType);
                break;
            case ORiN3JobElem.Name:
                Name = ToString(value, dataType);
                break;
            case ORiN3JobElem.IsEnabled:
                IsEnabled = ToBool(value, dataType);
                break;
            case ORiN3JobElem.Comment:
                Comment = ToString(value, dataType);
                break;
            case ORiN3JobElem.ORiN3ObjectName:
                ORiN3ObjectName = ToString(value, dataType);
                break;
            case ORiN3JobElem.Type:
                Type = ToString(value, dataType);
                break;
            case ORiN3JobElem.Option:
                Option = ToString(value, dataType);
                break;
            case ORiN3JobElem.Tag:
                Tag = ToString(value, dataType);
                break;
            default:
                base.Set(dataType, value);
                break;
        }
    }

    public override void SetDefault(ORiN3JobElem dataType)
    {
        switch (dataType)
        {
            case ORiN3JobElem.Id:
                // A new Guid is made on each call, so two jobs defaulted this way get different
                // ids.
                Id = Guid.NewGuid();
                break;
            case ORiN3JobElem.IsEnabled:
                IsEnabled = true;
                break;
            case ORiN3JobElem.Comment:
                Comment = string.Empty;
                break;
            case ORiN3JobElem.ORiN3ObjectName:
                // This copies the current Name. If Name has not been set yet, the result is the
                // empty string from the constructor, so Set Name before defaulting this element.
                ORiN3ObjectName = Name;
                break;
            case ORiN3JobElem.Type:
                Type = string.Empty;
                break;
            case ORiN3JobElem.Option:
                Option = string.Empty;
                break;
            case ORiN3JobElem.Tag:
                Tag = string.Empty;
                break;
            default:
                base.SetDefault(dataType);
                break;
        }
    }
}
