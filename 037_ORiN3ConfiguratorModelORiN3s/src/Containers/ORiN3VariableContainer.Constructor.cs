using System;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Provider.V1.Base;
using Design.ORiN3.Provider.V1.Characteristic;

namespace ORiN3.Configurator.Model.ORiN3s.Containers;

internal partial class ORiN3VariableContainer
{
    /// <summary>
    /// The public constructors pass the parent's object lazily: the child creator and the parent are
    /// read when needed, so a re-attached parent is picked up.
    /// </summary>
    private ORiN3VariableContainer(
        IMessenger messenger,
        IORiN3Containers orin3Containers,
        IORiN3Container parent,
        Func<IChildCreator> createChild,
        Func<IParent> getParent,
        IORiN3VariableData data,
        IValueSerializer valueSerializer,
        IValueDeserializer valueDeserializer,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer)
        : base(messenger, orin3Containers, data.Id, data, objectValueSerializer, objectValueDeserializer)
    {
        _hwContainer = parent;
        _createChild = createChild;
        _getParent = getParent;
        _valueSerializer = valueSerializer;
        _valueDeserializer = valueDeserializer;
    }
}
