/*
 * Manages one ORiN3 variable under a root object, controller or module container. It creates,
 * finds (attaches), detaches or deletes the remote variable, and it reads and writes the
 * variable's value as a string. The stored setting data fixes the value type, and CreateWrapper
 * turns that type into a typed _Wrapper<T>. The wrapper holds the remote IVariable<T> and the
 * matching serializer and deserializer. All value access goes through the Wrapper property, so
 * create, attach or CreateWrapperWithInnerObject must run first, and detaching drops the wrapper
 * again. Attaching looks the variable up by name and option in the parent container's children
 * cache, which TryAttachAsync refreshes before the lookup.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Provider.V1;
using Design.ORiN3.Provider.V1.Base;
using Design.ORiN3.Provider.V1.Characteristic;

namespace ORiN3.Configurator.Model.ORiN3s.Containers;

internal partial class ORiN3VariableContainer
    : ORiN3Container<IORiN3VariableData, IVariable>, IORiN3VariableContainer
{
    /// <summary>
    /// The parent container. Its Attached state gates CanCreate, and its children cache is where
    /// attaching looks for the variable.
    /// </summary>
    private IORiN3Container _hwContainer;
    /// <summary>
    /// Called anew for each wrapper CreateWrapper builds, so it reads the parent's object at that
    /// moment rather than at construction.
    /// </summary>
    private Func<IChildCreator> _createChild;
    private Func<IParent> _getParent;
    /// <summary>
    /// Used by CreateWrapper to pick the per-type conversions for every value type except
    /// JsonObject.
    /// </summary>
    private IValueSerializer _valueSerializer;
    private IValueDeserializer _valueDeserializer;
    /// <summary>
    /// Null until create, attach or CreateWrapperWithInnerObject runs, and reset to null on detach.
    /// The Wrapper property throws while it is null.
    /// </summary>
    private IWrapper? _wrapper;

    #region 初期化
    /// <summary>
    /// Constructor for a variable directly under a root object. The parent's Object is passed
    /// inside lambdas, so it is read only when a delegate runs, after the parent may have been
    /// created or attached.
    /// </summary>
    public ORiN3VariableContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container<IRootObject> parent,
        IORiN3VariableData data,
        IValueSerializer valueSerializer,
        IValueDeserializer valueDeserializer,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer)
        : this(
            messenger,
            orin3Containers,
            parent,
            () => parent.Object,
            () => parent.Object,
            data,
            valueSerializer,
            valueDeserializer,
            objectValueSerializer,
            objectValueDeserializer)
    {
    }

    /// <summary>
    /// Same as the root-object constructor, but for a variable under a controller; only the
    /// parent's static type differs.
    /// </summary>
    public ORiN3VariableContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container<IController> parent,
        IORiN3VariableData data,
        IValueSerializer valueSerializer,
        IValueDeserializer valueDeserializer,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer)
        : this(
            messenger,
            orin3Containers,
            parent,
            () => parent.Object,
            () => parent.Object,
            data,
            valueSerializer,
            valueDeserializer,
            objectValueSerializer,
            objectValueDeserializer)
    {
    }

    /// <summary>
    /// Same again, for a variable under a module.
    /// </summary>
    public ORiN3VariableContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container<IModule> parent,
        IORiN3VariableData data,
        IValueSerializer valueSerializer,
        IValueDeserializer valueDeserializer,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer)
        : this(
            messenger,
            orin3Containers,
            parent,
            () => parent.Object,
            () => parent.Object,
            data,
            valueSerializer,
            valueDeserializer,
            objectValueSerializer,
            objectValueDeserializer)
    {
    }
    #endregion

    #region プロパティ
    /// <summary>
    /// True only when the parent is attached and this variable is not; e.g. parent attached and
    /// this attached gives false.
    /// </summary>
    public override bool CanCreate => _hwContainer.Attached && !Attached;

    /// <summary>
    /// Returns the current wrapper, or throws InvalidOperationException "Not created." when there
    /// is none. This makes value and Id access fail before create or attach and after detach.
    /// </summary>
    [MemberNotNull(nameof(_wrapper))]
    private IWrapper Wrapper => _wrapper ?? throw new InvalidOperationException("Not created.");
    #endregion

    #region メソッド
    /// <inheritdoc/>
    public async Task<string> GetValueAsync(CancellationToken token)
    {
        // The wrapper reads the typed value and turns it into a string with the serializer chosen
        // for the value type.
        return await Wrapper.GetValueAsync(token).ConfigureAwait(false);
    }

    /// <inheritdoc/>
    public async Task SetValueAsync(string value, CancellationToken token)
    {
        // The wrapper parses the string into the typed value before the remote write.
        await Wrapper.SetValueAsync(value, token).ConfigureAwait(false);
    }
    #endregion

    #region API
    /// <summary>
    /// Goes through the wrapper's inner variable, so it throws when there is no wrapper or the
    /// wrapper holds no variable.
    /// </summary>
    public Guid VariableId => Wrapper.Variable.Id;
    #endregion

    /// <summary>
    /// Builds a fresh wrapper for the configured value type and has it create the remote variable.
    /// The wrapper is stored before the await, so if creation throws, _wrapper holds a wrapper
    /// without a variable and value access throws "Not attached.".
    /// </summary>
    protected override async Task<IVariable> CreateCoreAsync(CancellationToken token)
    {
        _wrapper = CreateWrapper();
        await _wrapper.CreateAsync(token).ConfigureAwait(false);
        return _wrapper.Variable;
    }

    protected override async Task DeleteCoreAsync(CancellationToken token)
    {
        // Deletes the remote variable through Object.
        await Object.DeleteAsync(token).ConfigureAwait(false);
    }

    /// <summary>
    /// Builds a fresh wrapper that finds an existing variable in the parent's children cache
    /// instead of creating one. The cache is not refreshed here; TryAttachAsync refreshes it first.
    /// </summary>
    protected override async Task<IVariable> AttachCoreAsync(CancellationToken token)
    {
        _wrapper = CreateWrapper();
        await _wrapper.AttachAsync(token).ConfigureAwait(false);
        return _wrapper.Variable;
    }

    protected override async Task DetachCoreAsync(CancellationToken token)
    {
        // Detaching with nothing created or attached does nothing.
        if (_wrapper is null)
        {
            return;
        }
        await _wrapper.DetachAsync(token).ConfigureAwait(false);
        // Dropping the wrapper makes later GetValueAsync, SetValueAsync and VariableId throw "Not
        // created.".
        _wrapper = null;
    }

    /// <summary>
    /// Refreshes the parent's children cache before attaching, so the name-and-option lookup sees
    /// the variables that exist remotely now. A missing match makes First throw
    /// InvalidOperationException rather than returning null.
    /// </summary>
    protected override async Task<IVariable?> TryAttachAsync(CancellationToken token)
    {
        // Already attached: the current object is reused without any remote call.
        if (Attached)
        {
            return Object;
        }

        // リモートのフォルダーツリー情報を最新に更新させる。
        await _hwContainer.RefreshCacheAsync(token).ConfigureAwait(false);

        // IORiN3Objectをオブジェクトツリーから検索して、取得を試みる
        return await AttachCoreAsync(token).ConfigureAwait(false);
    }

    /// <summary>
    /// Wraps a variable obtained elsewhere without any remote call. If the variable is not an
    /// IVariable&lt;T&gt; for the configured value type, the as-cast yields null and later value
    /// access throws "Not attached.".
    /// </summary>
    public void CreateWrapperWithInnerObject(IVariable variable)
    {
        _wrapper = CreateWrapper();
        _wrapper.SetInnerObject(variable);
    }

    /// <summary>
    /// The tag comes straight from the stored setting data.
    /// </summary>
    protected override string? GetTagData()
    {
        return _data.Tag;
    }

    /// <summary>
    /// Maps the stored value type to a typed wrapper and its serializer and deserializer pair; e.g.
    /// Int16Array gives _Wrapper&lt;Int16[]&gt; with FromInt16Array and ToInt16Array. Plain values,
    /// arrays, nullable values and arrays of nullable elements each have their own case, and each
    /// case calls _createChild() once.
    /// </summary>
    private IWrapper CreateWrapper()
    {
        switch (_data.ValueType)
        {
            case ORiN3VariableValueType.Bool:
                return new _Wrapper<bool>(this, _createChild(), _data, _valueSerializer.FromBoolean, _valueDeserializer.ToBoolean);
            case ORiN3VariableValueType.Int8:
                return new _Wrapper<sbyte>(this, _createChild(), _data, _valueSerializer.FromInt8, _valueDeserializer.ToInt8);
            case ORiN3VariableValueType.UInt8:
                return new _Wrapper<byte>(this, _createChild(), _data, _valueSerializer.FromUInt8, _valueDeserializer.ToUInt8);
            case ORiN3VariableValueType.Int16:
                return new _Wrapper<Int16>(this, _createChild(), _data, _valueSerializer.FromInt16, _valueDeserializer.ToInt16);
            case ORiN3VariableValueType.UInt16:
                return new _Wrapper<UInt16>(this, _createChild(), _data, _valueSerializer.FromUInt16, _valueDeserializer.ToUInt16);
            case ORiN3VariableValueType.Int32:
                return new _Wrapper<Int32>(this, _createChild(), _data, _valueSerializer.FromInt32, _valueDeserializer.ToInt32);
            case ORiN3VariableValueType.UInt32:
                return new _Wrapper<UInt32>(this, _createChild(), _data, _valueSerializer.FromUInt32, _valueDeserializer.ToUInt32);
            case ORiN3VariableValueType.Int64:
                return new _Wrapper<Int64>(this, _createChild(), _data, _valueSerializer.FromInt64, _valueDeserializer.ToInt64);
            case ORiN3VariableValueType.UInt64:
                return new _Wrapper<UInt64>(this, _createChild(), _data, _valueSerializer.FromUInt64, _valueDeserializer.ToUInt64);
            case ORiN3VariableValueType.Float:
                return new _Wrapper<Single>(this, _createChild(), _data, _valueSerializer.FromSingle, _valueDeserializer.ToSingle);
            case ORiN3VariableValueType.Double:
                return new _Wrapper<Double>(this, _createChild(), _data, _valueSerializer.FromDouble, _valueDeserializer.ToDouble);
            case ORiN3VariableValueType.DateTime:
                return new _Wrapper<DateTime>(this, _createChild(), _data, _valueSerializer.FromDateTime, _valueDeserializer.ToDateTime);
            case ORiN3VariableValueType.String:
                return new _Wrapper<string>(this, _createChild(), _data, _valueSerializer.FromString, _valueDeserializer.ToString);
            case ORiN3VariableValueType.BoolArray:
                return new _Wrapper<bool[]>(this, _createChild(), _data, _valueSerializer.FromBooleanArray, _valueDeserializer.ToBooleanArray);
            case ORiN3VariableValueType.Int8Array:
                return new _Wrapper<sbyte[]>(this, _createChild(), _data, _valueSerializer.FromInt8Array, _valueDeserializer.ToInt8Array);
            case ORiN3VariableValueType.UInt8Array:
                return new _Wrapper<byte[]>(this, _createChild(), _data, _valueSerializer.FromUInt8Array, _valueDeserializer.ToUInt8Array);
            case ORiN3VariableValueType.Int16Array:
                return new _Wrapper<Int16[]>(this, _createChild(), _data, _valueSerializer.FromInt16Array, _valueDeserializer.ToInt16Array);
            case ORiN3VariableValueType.UInt16Array:
                return new _Wrapper<UInt16[]>(this, _createChild(), _data, _valueSerializer.FromUInt16Array, _valueDeserializer.ToUInt16Array);
            case ORiN3VariableValueType.Int32Array:
                return new _Wrapper<Int32[]>(this, _createChild(), _data, _valueSerializer.FromInt32Array, _valueDeserializer.ToInt32Array);
            case ORiN3VariableValueType.UInt32Array:
                return new _Wrapper<UInt32[]>(this, _createChild(), _data, _valueSerializer.FromUInt32Array, _valueDeserializer.ToUInt32Array);
            case ORiN3VariableValueType.Int64Array:
                return new _Wrapper<Int64[]>(this, _createChild(), _data, _valueSerializer.FromInt64Array, _valueDeserializer.ToInt64Array);
            case ORiN3VariableValueType.UInt64Array:
                return new _Wrapper<UInt64[]>(this, _createChild(), _data, _valueSerializer.FromUInt64Array, _valueDeserializer.ToUInt64Array);
            case ORiN3VariableValueType.FloatArray:
                return new _Wrapper<Single[]>(this, _createChild(), _data, _valueSerializer.FromSingleArray, _valueDeserializer.ToSingleArray);
            case ORiN3VariableValueType.DoubleArray:
                return new _Wrapper<Double[]>(this, _createChild(), _data, _valueSerializer.FromDoubleArray, _valueDeserializer.ToDoubleArray);
            case ORiN3VariableValueType.DateTimeArray:
                return new _Wrapper<DateTime[]>(this, _createChild(), _data, _valueSerializer.FromDateTimeArray, _valueDeserializer.ToDateTimeArray);
            case ORiN3VariableValueType.StringArray:
                return new _Wrapper<string[]>(this, _createChild(), _data, _valueSerializer.FromStringArray, _valueDeserializer.ToStringArray);
            case ORiN3VariableValueType.NullableBool:
                return new _Wrapper<bool?>(this, _createChild(), _data, _valueSerializer.FromNullableBoolean, _valueDeserializer.ToNullableBoolean);
            case ORiN3VariableValueType.NullableInt8:
                return new _Wrapper<sbyte?>(this, _createChild(), _data, _valueSerializer.FromNullableInt8, _valueDeserializer.ToNullableInt8);
            case ORiN3VariableValueType.NullableUInt8:
                return new _Wrapper<byte?>(this, _createChild(), _data, _valueSerializer.FromNullableUInt8, _valueDeserializer.ToNullableUInt8);
            case ORiN3VariableValueType.NullableInt16:
                return new _Wrapper<Int16?>(this, _createChild(), _data, _valueSerializer.FromNullableInt16, _valueDeserializer.ToNullableInt16);
            case ORiN3VariableValueType.NullableUInt16:
                return new _Wrapper<UInt16?>(this, _createChild(), _data, _valueSerializer.FromNullableUInt16, _valueDeserializer.ToNullableUInt16);
            case ORiN3VariableValueType.NullableInt32:
                return new _Wrapper<Int32?>(this, _createChild(), _data, _valueSerializer.FromNullableInt32, _valueDeserializer.ToNullableInt32);
            case ORiN3VariableValueType.NullableUInt32:
                return new _Wrapper<UInt32?>(this, _createChild(), _data, _valueSerializer.FromNullableUInt32, _valueDeserializer.ToNullableUInt32);
            case ORiN3VariableValueType.NullableInt64:
                return new _Wrapper<Int64?>(this, _createChild(), _data, _valueSerializer.FromNullableInt64, _valueDeserializer.ToNullableInt64);
            case ORiN3VariableValueType.NullableUInt64:
                return new _Wrapper<UInt64?>(this, _createChild(), _data, _valueSerializer.FromNullableUInt64, _valueDeserializer.ToNullableUInt64);
            case ORiN3VariableValueType.NullableFloat:
                return new _Wrapper<Single?>(this, _createChild(), _data, _valueSerializer.FromNullableSingle, _valueDeserializer.ToNullableSingle);
            case ORiN3VariableValueType.NullableDouble:
                return new _Wrapper<Double?>(this, _createChild(), _data, _valueSerializer.FromNullableDouble, _valueDeserializer.ToNullableDouble);
            case ORiN3VariableValueType.NullableDateTime:
                return new _Wrapper<DateTime?>(this, _createChild(), _data, _valueSerializer.FromNullableDateTime, _valueDeserializer.ToNullableDateTime);
            case ORiN3VariableValueType.NullableBoolArray:
                return new _Wrapper<bool?[]>(this, _createChild(), _data, _valueSerializer.FromNullableBooleanArray, _valueDeserializer.ToNullableBooleanArray);
            case ORiN3VariableValueType.NullableInt8Array:
                return new _Wrapper<sbyte?[]>(this, _createChild(), _data, _valueSerializer.FromNullableInt8Array, _valueDeserializer.ToNullableInt8Array);
            case ORiN3VariableValueType.NullableUInt8Array:
                return new _Wrapper<byte?[]>(this, _createChild(), _data, _valueSerializer.FromNullableUInt8Array, _valueDeserializer.ToNullableUInt8Array);
            case ORiN3VariableValueType.NullableInt16Array:
                return new _Wrapper<Int16?[]>(this, _createChild(), _data, _valueSerializer.FromNullableInt16Array, _valueDeserializer.ToNullableInt16Array);
            case ORiN3VariableValueType.NullableUInt16Array:
                return new _Wrapper<UInt16?[]>(this, _createChild(), _data, _valueSerializer.FromNullableUInt16Array, _valueDeserializer.ToNullableUInt16Array);
            case ORiN3VariableValueType.NullableInt32Array:
                return new _Wrapper<Int32?[]>(this, _createChild(), _data, _valueSerializer.FromNullableInt32Array, _valueDeserializer.ToNullableInt32Array);
            case ORiN3VariableValueType.NullableUInt32Array:
                return new _Wrapper<UInt32?[]>(this, _createChild(), _data, _valueSerializer.FromNullableUInt32Array, _valueDeserializer.ToNullableUInt32Array);
            case ORiN3VariableValueType.NullableInt64Array:
                return new _Wrapper<Int64?[]>(this, _createChild(), _data, _valueSerializer.FromNullableInt64Array, _valueDeserializer.ToNullableInt64Array);
            case ORiN3VariableValueType.NullableUInt64Array:
                return new _Wrapper<UInt64?[]>(this, _createChild(), _data, _valueSerializer.FromNullableUInt64Array, _valueDeserializer.ToNullableUInt64Array);
            case ORiN3VariableValueType.NullableFloatArray:
                return new _Wrapper<Single?[]>(this, _createChild(), _data, _valueSerializer.FromNullableSingleArray, _valueDeserializer.ToNullableSingleArray);
            case ORiN3VariableValueType.NullableDoubleArray:
                return new _Wrapper<Double?[]>(this, _createChild(), _data, _valueSerializer.FromNullableDoubleArray, _valueDeserializer.ToNullableDoubleArray);
            case ORiN3VariableValueType.NullableDateTimeArray:
                return new _Wrapper<DateTime?[]>(this, _createChild(), _data, _valueSerializer.FromNullableDateTimeArray, _valueDeserializer.ToNullableDateTimeArray);
            // JsonObject values are held as object?. On read, the remote value is turned into a
            // string through FromObject(...).Value; on write, the string is parsed as
            // ORiN3ValueType.ObjectArray.
            case ORiN3VariableValueType.JsonObject:
                return new _Wrapper<object?>(this, _createChild(), _data,
                    value => _objectValueSerializer.FromObject(value).Value,
                    value => _objectValueDeserializer.ToObject(ORiN3ValueType.ObjectArray, value));
            default:
                // A value type without a case throws here, so create and attach fail for it before
                // any remote call.
                throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Variables are leaves, so refreshing their cache always throws.
    /// </summary>
    public override Task RefreshCacheAsync(CancellationToken token)
    {
        throw new InvalidOperationException("Variables do not have children.");
    }

    /// <summary>
    /// Lets the nested wrapper reach the parent's children cache for the attach lookup.
    /// </summary>
    internal IChild[] ParentChildrenCache => _hwContainer.ChildrenCache;

    #region 変数ラッパー
    /// <summary>
    /// Holds the remote variable with element type T, plus the two conversions between T and the
    /// string form used by the container's public value methods.
    /// </summary>
    private class _Wrapper<T>
        : IWrapper
    {
        private ORiN3VariableContainer _owner;
        private IChildCreator _childCreator;
        private IORiN3VariableData _data;
        /// <summary>
        /// Turns a value read from the remote variable into its string form.
        /// </summary>
        private Func<T, string> _serializedValue;
        /// <summary>
        /// Parses a string into T before writing; its result type is T?.
        /// </summary>
        private Func<string, T?> _deserializedValue;
        /// <summary>
        /// Set by create, attach or SetInnerObject, and cleared on detach.
        /// </summary>
        private IVariable<T>? _variableInner;

        public _Wrapper(
            ORiN3VariableContainer owner,
            IChildCreator childCreator,
            IORiN3VariableData data,
            Func<T, string> serializedValue,
            Func<string, T?> deserializedValue)
        {
            _owner = owner;
            _childCreator = childCreator;
            _data = data;
            _serializedValue = serializedValue;
            _deserializedValue = deserializedValue;
        }

        /// <summary>
        /// Throws "Not attached." while no variable is held, e.g. after detach or after a failed
        /// cast in SetInnerObject.
        /// </summary>
        [MemberNotNull(nameof(_variableInner))]
        public IVariable<T> VariableInner => _variableInner ?? throw new InvalidOperationException("Not attached.");
        /// <summary>
        /// Exposes the variable without T, so the container can return it as IVariable.
        /// </summary>
        public IVariable Variable => VariableInner;

        public async Task CreateAsync(CancellationToken token)
        {
            // The element type T comes from the wrapper's type argument; name, type and option
            // come from the stored data.
            var result = await _childCreator.CreateVariableAsync<T>(_data.Name, _data.Type, _data.Option, token).ConfigureAwait(false);
            _variableInner = result;
        }

        public async Task AttachAsync(CancellationToken token)
        {
            // Yields so the method completes asynchronously, and the caller gets the task back
            // before the lookup runs.
            await Task.Yield();
            // Takes the first cached child that is an IVariable<T> with an equal name and option;
            // Type is not compared. First throws InvalidOperationException when nothing matches,
            // which leaves _variableInner unchanged.
            _variableInner = _owner.ParentChildrenCache.OfType<IVariable<T>>().First(it => it.Name == _data.Name && it.Option == _data.Option);
        }

        public void SetInnerObject(IVariable variable)
        {
            _variableInner = variable as IVariable<T>;
        }

        public Task DetachAsync(CancellationToken _)
        {
            // Only forgets the variable locally; nothing is sent to the remote side.
            _variableInner = null;
            return Task.CompletedTask;
        }

        public async Task<string> GetValueAsync(CancellationToken token)
        {
            var value = await VariableInner.GetValueAsync(token).ConfigureAwait(false);
            // E.g. for an Int32 variable, the int that was read is passed to FromInt32.
            return _serializedValue(value);
        }

        public async Task SetValueAsync(string value, CancellationToken token)
        {
            var deserializedValue = _deserializedValue(value);
            // The null-forgiving operator lets a null result from the deserializer pass on to the
            // variable as is.
            await VariableInner.SetValueAsync(deserializedValue!, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Throws "Not attached." while no variable is held.
        /// </summary>
        public Guid Id => VariableInner.Id;
    }

    /// <summary>
    /// Hides T, so the container can keep any typed wrapper in one field and call it without
    /// knowing the value type.
    /// </summary>
    private interface IWrapper
    {
        IVariable Variable { get; }

        Task CreateAsync(CancellationToken token);

        Task AttachAsync(CancellationToken token);

        Task DetachAsync(CancellationToken token);

        Task<string> GetValueAsync(CancellationToken token);

        Task SetValueAsync(string value, CancellationToken token);

        /// <summary>
        /// Accepts any IVariable; if its element type differs from the wrapper's T, the wrapper
        /// ends up holding no variable.
        /// </summary>
        void SetInnerObject(IVariable variable);
    }
    #endregion
}
