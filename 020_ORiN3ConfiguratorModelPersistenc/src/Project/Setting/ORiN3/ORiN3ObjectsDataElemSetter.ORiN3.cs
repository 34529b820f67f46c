/*
 * Collects data being read back into an ORiN3 objects record, acting as a setter for each element
 * of ORiN3ObjectsDataElem. The reader asks GetChildDataSetter for a child setter whenever it meets
 * a nested element, while Set and SetDefault fill in plain values or reset elements. Repeating
 * object kinds get a new child setter on each request, and that setter is appended to its list, so
 * each list ends up holding the children in the order they were requested. Element kinds not
 * handled here are passed to ElemSetterBase. The crypto service is shared only with the remote
 * engine and root object child setters.
 */
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;
using System;
using System.Collections.Generic;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3;

/// <summary>
/// <see cref="ORiN3ObjectsDataElem"/>を操作できます。
/// </summary>
public class ORiN3ObjectsDataElemSetter : ElemSetterBase<ORiN3ObjectsDataElem>, IORiN3ObjectsDataElemSetter
{
    /// <summary>
    /// Kept so that it can be handed to the child setters created in GetChildDataSetter. Only the
    /// remote engine and root object setters take it.
    /// </summary>
    private ICryptoService cryptoService;

    public ORiN3ObjectsDataElemSetter(ICryptoService cryptoService)
    {
        this.cryptoService = cryptoService;

        // Every member starts as an empty object rather than null, so a record whose data lacks an
        // element still exposes usable setters and empty lists.
        DataInformationElemSetter = new DataInformationElemSetter(nameof(ORiN3ObjectsDataElem));
        DiffKeyElemSetter = new DiffKeyElemSetter();
        // The constructor leaves Id as Guid.Empty. A fresh Guid is produced only when SetDefault
        // is called for Id.
        Id = Guid.Empty;
        ORiN3RemoteEngineElemSetters = new List<IORiN3RemoteEngineElemSetter>();
        ORiN3RootObjectElemSetters = new List<IORiN3RootObjectElemSetter>();
        ORiN3ControllerElemSetters = new List<IORiN3ControllerElemSetter>();
        ORiN3ModuleElemSetters = new List<IORiN3ModuleElemSetter>();
        ORiN3VariableElemSetters = new List<IORiN3VariableElemSetter>();
        ORiN3EventElemSetters = new List<IORiN3EventElemSetter>();
        ORiN3FileElemSetters = new List<IORiN3FileElemSetter>();
        ORiN3JobElemSetters = new List<IORiN3JobElemSetter>();
        ORiN3StreamElemSetters = new List<IORiN3StreamElemSetter>();
    }

    /// <summary>
    /// DataInformation要素です。<br/>
    /// </summary>
    public IDataInformationElemSetter DataInformationElemSetter { get; private set; } = null!;

    /// <summary>
    /// データを判別するキー要素です。<br/>
    /// </summary>
    public IDiffKeyElemSetter DiffKeyElemSetter { get; private set; } = null!;

    /// <summary>
    /// 固有ID<br/>
    /// </summary>
    public Guid Id { get; private set; } = Guid.Empty;

    public IList<IORiN3RemoteEngineElemSetter> ORiN3RemoteEngineElemSetters { get; private set; } = null!;

    public IList<IORiN3RootObjectElemSetter> ORiN3RootObjectElemSetters { get; private set; } = null!;

    public IList<IORiN3ControllerElemSetter> ORiN3ControllerElemSetters { get; private set; } = null!;

    public IList<IORiN3ModuleElemSetter> ORiN3ModuleElemSetters { get; private set; } = null!;

    public IList<IORiN3VariableElemSetter> ORiN3VariableElemSetters { get; private set; } = null!;

    public IList<IORiN3EventElemSetter> ORiN3EventElemSetters { get; private set; } = null!;

    public IList<IORiN3FileElemSetter> ORiN3FileElemSetters { get; private set; } = null!;

    public IList<IORiN3JobElemSetter> ORiN3JobElemSetters { get; private set; } = null!;

    public IList<IORiN3StreamElemSetter> ORiN3StreamElemSetters { get; private set; } = null!;

    /// <summary>
    /// Returns the setter that should receive the contents of the nested element named by
    /// parentEnumElement. DataInformation and DiffKey hand back the single existing instance, so
    /// repeated requests fill the same object. Each ORiN3 object kind builds a new setter, adds it
    /// to the matching list and returns it. For example, three ORiN3Variable requests leave three
    /// setters in ORiN3VariableElemSetters, in the order they were requested. The cast to
    /// IDataSetter&lt;T&gt; throws InvalidCastException when T does not match the setter's element
    /// type.
    /// </summary>
    public override Galvolix.CommonUtilities.IO.Persistence.IDataSetter<T> GetChildDataSetter<T>(ORiN3ObjectsDataElem parentEnumElement)
        where T : default
    {
        switch (parentEnumElement)
        {
            case ORiN3ObjectsDataElem.DataInformation:
                return (Galvolix.CommonUtilities.IO.Persistence.IDataSetter<T>)this.DataInformationElemSetter;
            case ORiN3ObjectsDataElem.DiffKey:
                return (Galvolix.CommonUtilities.IO.Persistence.IDataSetter<T>)this.DiffKeyElemSetter;
            case ORiN3ObjectsDataElem.ORiN3RemoteEngine:
                // The remote engine and root object setters are built with the shared crypto
                // service. The remaining kinds below are built without one.
                var elem0 = new ORiN3RemoteEngineElemSetter(cryptoService);
                this.ORiN3RemoteEngineElemSetters.Add(elem0);
                return (Galvolix.CommonUtilities.IO.Persistence.IDataSetter<T>)elem0;
            case ORiN3ObjectsDataElem.ORiN3RootObject:
                var elem1 = new ORiN3RootObjectElemSetter(cryptoService);
                ORiN3RootObjectElemSetters.Add(elem1);
                return (Galvolix.CommonUtilities.IO.Persistence.IDataSetter<T>)elem1;
            case ORiN3ObjectsDataElem.ORiN3Controller:
                var elem2 = new ORiN3ControllerElemSetter();
                ORiN3ControllerElemSetters.Add(elem2);
                return (Galvolix.CommonUtilities.IO.Persistence.IDataSetter<T>)elem2;
            case ORiN3ObjectsDataElem.ORiN3Module:
                var elem3 = new ORiN3ModuleElemSetter();
                ORiN3ModuleElemSetters.Add(elem3);
                return (Galvolix.CommonUtilities.IO.Persistence.IDataSetter<T>)elem3;
            case ORiN3ObjectsDataElem.ORiN3Variable:
                var elem4 = new ORiN3VariableElemSetter();
                ORiN3VariableElemSetters.Add(elem4);
                return (Galvolix.CommonUtilities.IO.Persistence.IDataSetter<T>)elem4;
            case ORiN3ObjectsDataElem.ORiN3Event:
                var elem5 = new ORiN3EventElemSetter();
                ORiN3EventElemSetters.Add(elem5);
                return (Galvolix.CommonUtilities.IO.Persistence.IDataSetter<T>)elem5;
            case ORiN3ObjectsDataElem.ORiN3File:
                var elem6 = new ORiN3FileElemSetter();
                ORiN3FileElemSetters.Add(elem6);
                return (Galvolix.CommonUtilities.IO.Persistence.IDataSetter<T>)elem6;
            case ORiN3ObjectsDataElem.ORiN3Job:
                var elem7 = new ORiN3JobElemSetter();
                ORiN3JobElemSetters.Add(elem7);
                return (Galvolix.CommonUtilities.IO.Persistence.IDataSetter<T>)elem7;
            case ORiN3ObjectsDataElem.ORiN3Stream:
                var elem8 = new ORiN3StreamElemSetter();
                ORiN3StreamElemSetters.Add(elem8);
                return (Galvolix.CommonUtilities.IO.Persistence.IDataSetter<T>)elem8;
            // Other element values are left to ElemSetterBase to handle.
            default:
                return base.GetChildDataSetter<T>(parentEnumElement);
        }
    }

    /// <summary>
    /// Id is the only value set directly here. It is converted by ToGuid together with its element
    /// kind, and every other kind is passed to the base class.
    /// </summary>
    public override void Set(ORiN3ObjectsDataElem dataType, object? value)
    {
        switch (dataType)
        {
            case ORiN3ObjectsDataElem.Id:
                this.Id = ToGuid(value, dataType);
                return;
            default:
                base.Set(dataType, value);
                return;
        }
    }

    /// <summary>
    /// Resets one element to its default. A list element is replaced by a new empty list, which
    /// drops any child setters gathered for it so far. Setters already handed out stay unchanged
    /// but are no longer reachable from this object.
    /// </summary>
    public override void SetDefault(ORiN3ObjectsDataElem dataType)
    {
        switch (dataType)
        {
            case ORiN3ObjectsDataElem.DataInformation:
                this.DataInformationElemSetter = new DataInformationElemSetter(nameof(ORiN3ObjectsDataElem));
                return;
            case ORiN3ObjectsDataElem.DiffKey:
                this.DiffKeyElemSetter = new DiffKeyElemSetter();
                return;
            case ORiN3ObjectsDataElem.Id:
                // Unlike the constructor's Guid.Empty, the default Id is a newly generated Guid.
                // It therefore differs on every call.
                Id = Guid.NewGuid();
                return;
            case ORiN3ObjectsDataElem.ORiN3RemoteEngine:
                ORiN3RemoteEngineElemSetters = new List<IORiN3RemoteEngineElemSetter>();
                return;
            case ORiN3ObjectsDataElem.ORiN3RootObject:
                ORiN3RootObjectElemSetters = new List<IORiN3RootObjectElemSetter>();
                return;
            case ORiN3ObjectsDataElem.ORiN3Controller:
                ORiN3ControllerElemSetters = new List<IORiN3ControllerElemSetter>();
                return;
            case ORiN3ObjectsDataElem.ORiN3Module:
                ORiN3ModuleElemSetters = new List<IORiN3ModuleElemSetter>();
                return;
            case ORiN3ObjectsDataElem.ORiN3Variable:
                ORiN3VariableElemSetters = new List<IORiN3VariableElemSetter>();
                return;
            case ORiN3ObjectsDataElem.ORiN3Event:
                ORiN3EventElemSetters = new List<IORiN3EventElemSetter>();
                return;
            case ORiN3ObjectsDataElem.ORiN3File:
                ORiN3FileElemSetters = new List<IORiN3FileElemSetter>();
                return;
            case ORiN3ObjectsDataElem.ORiN3Job:
                ORiN3JobElemSetters = new List<IORiN3JobElemSetter>();
                return;
            case ORiN3ObjectsDataElem.ORiN3Stream:
                ORiN3StreamElemSetters = new List<IORiN3StreamElemSetter>();
                return;
            default:
                base.SetDefault(dataType);
                return;
        }
    }
}
