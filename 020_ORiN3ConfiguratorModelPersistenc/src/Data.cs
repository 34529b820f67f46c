/*
 * Adapts persistence data to and from the enum-keyed getter and setter interfaces the serializer
 * uses. The getters answer each requested element with a value, or with a nested getter for
 * ToolInformation, and throw for elements they do not support. The setters receive values element
 * by element, hand elements they do not handle to the base class, and supply defaults on request.
 * The data-information pair carries the header block: the hash calculator fills in its Hash field
 * after serialization, and the reader compares the stored value against one it recomputes.
 */
namespace ORiN3.Configurator.Model.Persistence;

using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions;
using Design.ORiN3.Configurator.Model.Persistence.V1;
using System;

/// <summary>
/// Supplies the header block for writing: creation time and file type come from the constructor,
/// the version is fixed at 1, and tool information comes from a fresh nested getter.
/// </summary>
public class DataInformationElemGetter : IDataGetter<DataInformationElem>
{
    private readonly DateTime _createdDateTime;
    private readonly string _fileType;

    internal DataInformationElemGetter(DateTime createdDateTime, string fileType)
    {
        _createdDateTime = createdDateTime;
        _fileType = fileType ?? throw new ArgumentNullException(nameof(fileType));
    }

    public object Get(DataInformationElem dataType)
    {
        // The Hash value is a 64-character placeholder that HashCalculator.Execute overwrites with
        // the real hex digest. Execute throws unless the field holds exactly 64 characters, so the
        // placeholder's length must not change.
        return dataType switch
        {
            DataInformationElem.CreatedDateTime => _createdDateTime,
            DataInformationElem.Hash => "0000000000000000000000000000000000000000000000000000000000000000",
            DataInformationElem.Version => (byte)1,
            DataInformationElem.FileType => _fileType,
            DataInformationElem.ToolInformation => new ToolInformationElemGetter(),
            _ => throw new DataSerializationException($"{nameof(DataInformationElemGetter)} does not support {dataType}."),
        };
    }
}

/// <summary>
/// エンティティIdを基にオブジェクトの差分管理となる情報の要素を取得するクラス。
/// </summary>
public class DiffKeyElemGetter : IDataGetter<DiffKeyElem>
{
    private readonly IDiffKeyData _diffKey;

    internal DiffKeyElemGetter(IDiffKeyData diffKey)
    {
        // A null diff key fails here rather than later inside Get.
        _diffKey = diffKey ?? throw new ArgumentNullException(nameof(diffKey));
    }

    public object Get(DiffKeyElem dataType)
    {
        return dataType switch
        {
            DiffKeyElem.Id => _diffKey.Id,
            DiffKeyElem.ModificationDateTime => _diffKey.ModificationDateTime,
            _ => throw new ProjectDataSerializationException($"{nameof(DiffKeyElemGetter)} does not support {dataType}."),
        };
    }
}

/// <summary>
/// Collects header values while a file is read; FileReader compares the Hash collected here with
/// the hash it recomputes from the file bytes.
/// </summary>
public class DataInformationElemSetter : ElemSetterBase<DataInformationElem>, IDataInformationElemSetter
{
    public DataInformationElemSetter(string fileType)
    {
        // These constructor values differ from those given by SetDefault. For example,
        // CreatedDateTime starts at DateTime.MinValue here but becomes the current UTC time when
        // defaulted.
        CreatedDateTime = DateTime.MinValue;
        Version = 0;
        Hash = string.Empty;
        FileType = fileType ?? throw new ArgumentNullException(nameof(fileType));
        ToolInformationSetter = new ToolInformationElemSetter();
    }

    public DateTime CreatedDateTime { get; private set; }

    public byte Version { get; private set; }

    public string Hash { get; private set; }

    public string FileType { get; private set; }

    public IToolInformationElemSetter ToolInformationSetter { get; private set; }

    public override IDataSetter<T> GetChildDataSetter<T>(DataInformationElem parentEnumElement)
    {
        // Returns the nested tool-information setter so its elements are filled directly. The cast
        // throws InvalidCastException if T does not match an IDataSetter interface the setter
        // implements.
        if (parentEnumElement is DataInformationElem.ToolInformation)
        {
            return (IDataSetter<T>)ToolInformationSetter;
        }

        return base.GetChildDataSetter<T>(parentEnumElement);
    }

    public override void Set(DataInformationElem dataType, object value)
    {
        switch (dataType)
        {
            case DataInformationElem.CreatedDateTime:
                CreatedDateTime = ToDateTime(value, dataType);
                break;
            case DataInformationElem.Version:
                Version = ToByte(value, dataType);
                break;
            case DataInformationElem.Hash:
                Hash = ToString(value, dataType);
                break;
            case DataInformationElem.FileType:
                FileType = ToString(value, dataType);
                break;
            default:
                // ToolInformation and any other element not handled here are passed to the base
                // class.
                base.Set(dataType, value);
                break;
        }
    }

    public override void SetDefault(DataInformationElem dataType)
    {
        switch (dataType)
        {
            case DataInformationElem.CreatedDateTime:
                CreatedDateTime = DateTime.UtcNow;
                break;
            case DataInformationElem.Hash:
                Hash = string.Empty;
                break;
            case DataInformationElem.ToolInformation:
                // Replaces any tool information collected so far with an empty setter.
                ToolInformationSetter = new ToolInformationElemSetter();
                break;
            default:
                // Version and FileType have no default here and go to the base class.
                base.SetDefault(dataType);
                break;
        }
    }
}

/// <summary>
/// <see cref="IDiffKeyData"/>相当の値を<see cref="IDataSetter{T}"/>経由で設定するためのクラス。
/// </summary>
public class DiffKeyElemSetter : ElemSetterBase<DiffKeyElem>, IDiffKeyElemSetter
{
    public Guid Id { get; private set; }

    public DateTime ModificationDateTime { get; private set; }

    public override IDataSetter<S> GetChildDataSetter<S>(DiffKeyElem parentEnumElement)
    {
        return base.GetChildDataSetter<S>(parentEnumElement);
    }

    public override void Set(DiffKeyElem dataType, object value)
    {
        switch (dataType)
        {
            case DiffKeyElem.Id:
                Id = ToGuid(value, dataType);
                break;
            case DiffKeyElem.ModificationDateTime:
                ModificationDateTime = ToDateTime(value, dataType);
                break;
            default:
                base.Set(dataType, value);
                break;
        }
    }

    public override void SetDefault(DiffKeyElem dataType)
    {
        switch (dataType)
        {
            case DiffKeyElem.Id:
                // A defaulted Id is a freshly generated Guid, so each defaulted key gets its own
                // Id.
                Id = Guid.NewGuid();
                break;
            case DiffKeyElem.ModificationDateTime:
                ModificationDateTime = DateTime.UtcNow;
                break;
            default:
                base.SetDefault(dataType);
                break;
        }
    }
}
