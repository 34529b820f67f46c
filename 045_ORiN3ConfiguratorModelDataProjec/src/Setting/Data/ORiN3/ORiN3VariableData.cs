/*
 * Editable model of a variable object. It has five text properties plus a value-type enum. Every
 * setter follows one pattern: if the value differs, store it, update the diff key, send a generic
 * property-changed message with the id, then send a property-specific message with the old and new
 * values. The messenger, diff key and Id come from the base class, which receives an
 * ORiN3VariableId built from the given Guid.
 */
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

internal class ORiN3VariableData : ORiN3ObjectBase<IORiN3VariableData>, IORiN3VariableData
{
    /// <summary>
    /// Option text given to variables that are created from a name alone.
    /// </summary>
    private static readonly string _defaultOption = "{ \"@Version\": \"1.1.0-beta.0\" }";
    private string _name;
    private string _comment;
    private string _type;
    private string _option = "{ \"@Version\": \"1.1.0-beta.0\" }";
    private ORiN3VariableValueType _valueType;
    private string _tag;

    /// <summary>
    /// Creates a new variable with a fresh Guid, the given name, the default option, VT_EMPTY as
    /// its value type, and an empty comment, type and tag.
    /// </summary>
    public ORiN3VariableData(IMessenger messenger, IDiffKeyDataCreator diffKeyDataCreator, IDiffKeyDataUpdatable parentDiffKey, string name)
        : this(messenger, diffKeyDataCreator, parentDiffKey, Guid.NewGuid(), name, string.Empty, string.Empty, _defaultOption, ORiN3VariableValueType.VT_EMPTY, string.Empty)
    {
    }

    /// <summary>
    /// Every value is stored as given, so a caller restoring saved data controls each property,
    /// including the id.
    /// </summary>
    public ORiN3VariableData(IMessenger messenger, IDiffKeyDataCreator diffKeyDataCreator, IDiffKeyDataUpdatable parentDiffKey, Guid variableId, string name, string comment, string type, string option, ORiN3VariableValueType valueType, string tag)
        : base(messenger, diffKeyDataCreator, parentDiffKey, new ORiN3VariableId(variableId))
    {
        _name = name;
        _comment = comment;
        _type = type;
        _option = option;
        _valueType = valueType;
        _tag = tag;
    }

    public string Name
    {
        get => _name;
        set
        {
            // Ordinal comparison: re-assigning identical text triggers no diff key update and no
            // messages.
            var oldValue = Name;
            if (oldValue != value)
            {
                // The field is set before the notifications, so a receiver reading Name during the
                // messages sees the new value.
                _name = value;
                _diffKey.Update();

                // 通知
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3VariableData>(Id));
                // The specific rename message follows the generic one and carries both names, so
                // receivers can locate references by the old name.
                Messenger.Send(new VariableNameChangedMessage(this, Id, oldValue, value));
            }
        }
    }

    public string Comment
    {
        get => _comment;
        set
        {
            var oldValue = Comment;
            if (oldValue != value)
            {
                _comment = value;
                _diffKey.Update();

                // 通知
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3VariableData>(Id));
                Messenger.Send(new VariableCommentChangedMessage(this, Id, oldValue, value));
            }
        }
    }

    public string Type
    {
        get => _type;
        set
        {
            var oldValue = Type;
            if (oldValue != value)
            {
                _type = value;
                _diffKey.Update();

                // 通知
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3VariableData>(Id));
                Messenger.Send(new VariableTypeChangedMessage(this, Id, oldValue, value));
            }
        }
    }

    public ORiN3VariableValueType ValueType
    {
        get => _valueType;
        set
        {
            // This is an enum comparison, so only a real change of value type triggers the update
            // and both messages.
            var oldValue = ValueType;
            if (oldValue != value)
            {
                _valueType = value;
                _diffKey.Update();

                // 通知
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3VariableData>(Id));
                // The specific message carries the previous and new enum values, letting receivers
                // see which value type the variable switched from.
                Messenger.Send(new VariableValueTypeChangedMessage(this, Id, oldValue, value));
            }
        }
    }

    public string Option
    {
        get => _option;
        set
        {
            var oldValue = Option;
            if (oldValue != value)
            {
                _option = value;
                _diffKey.Update();

                // 通知
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3VariableData>(Id));
                Messenger.Send(new VariableOptionChangedMessage(this, Id, oldValue, value));
            }
        }
    }

    public string Tag
    {
        get => _tag;
        set
        {
            var oldValue = Tag;
            if (oldValue != value)
            {
                _tag = value;
                _diffKey.Update();

                // 通知
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3VariableData>(Id));
                Messenger.Send(new VariableTagChangedMessage(this, Id, oldValue, value));
            }
        }
    }

    /// <summary>
    /// Always reports enabled and ignores assignments, so a variable cannot be disabled through
    /// this property.
    /// </summary>
    public bool IsEnabled { get => true; set { } }

    /// <summary>
    /// Returns Name, and setting it does nothing; renaming must go through Name so the diff key and
    /// messages are handled.
    /// </summary>
    public string ORiN3ObjectName { get => Name; set { } }
}
