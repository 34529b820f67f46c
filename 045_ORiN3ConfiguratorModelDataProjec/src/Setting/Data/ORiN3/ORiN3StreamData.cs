/*
 * Editable model of a stream object. Each of its five text properties stores a new value only when
 * it differs from the current one. It then updates the diff key and sends two messages: a generic
 * property-changed message with the id, followed by a property-specific message carrying the old
 * and new values. The messenger, diff key and Id come from the base class, which receives an
 * ORiN3StreamId built from the given Guid.
 */
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

internal class ORiN3StreamData : ORiN3ObjectBase<IORiN3StreamData>, IORiN3StreamData
{
    /// <summary>
    /// Option text assigned to streams that are created from a name alone.
    /// </summary>
    private static readonly string _defaultOption = "{ \"@Version\": \"1.1.0-beta.0\" }";
    private string _name;
    private string _comment;
    private string _type;
    private string _option;
    private string _tag;

    /// <summary>
    /// Creates a new stream with a fresh Guid, the given name, the default option, and an empty
    /// comment, type and tag.
    /// </summary>
    public ORiN3StreamData(IMessenger messenger, IDiffKeyDataCreator diffKeyDataCreator, IDiffKeyDataUpdatable parentDiffKey, string name)
        : this(messenger, diffKeyDataCreator, parentDiffKey, Guid.NewGuid(), name, string.Empty, string.Empty, _defaultOption, string.Empty)
    {
    }

    /// <summary>
    /// The Guid passed as controllerId becomes this stream's own id, wrapped in ORiN3StreamId.
    /// </summary>
    public ORiN3StreamData(IMessenger messenger, IDiffKeyDataCreator diffKeyDataCreator, IDiffKeyDataUpdatable parentDiffKey, Guid controllerId, string name, string comment, string type, string option, string tag)
        : base(messenger, diffKeyDataCreator, parentDiffKey, new ORiN3StreamId(controllerId))
    {
        _name = name;
        _comment = comment;
        _type = type;
        _option = option;
        _tag = tag;
    }

    public string Name
    {
        get => _name;
        set
        {
            // String != is an ordinal comparison, so assigning the same text again sends nothing
            // and leaves the diff key untouched; a change of letter case does count.
            var oldValue = Name;
            if (oldValue != value)
            {
                // The field is assigned before the diff key update and the messages, so receivers
                // that read Name already see the new value.
                _name = value;
                _diffKey.Update();

                // 通知
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3StreamData>(Id));
                // The specific message goes out after the generic one and carries both values, so
                // a receiver can act on the old name.
                Messenger.Send(new StreamNameChangedMessage(this, Id, oldValue, value));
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
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3StreamData>(Id));
                Messenger.Send(new StreamCommentChangedMessage(this, Id, oldValue, value));
            }
        }
    }

    /// <summary>
    /// Type follows the same pattern as Name; it is free text and is not checked against any list
    /// here.
    /// </summary>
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
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3StreamData>(Id));
                Messenger.Send(new StreamTypeChangedMessage(this, Id, oldValue, value));
            }
        }
    }

    /// <summary>
    /// Option is stored as given, with no parsing or validation of its content.
    /// </summary>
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
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3StreamData>(Id));
                Messenger.Send(new StreamOptionChangedMessage(this, Id, oldValue, value));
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
                Messenger.Send(new ObjectPropertyChangedMessage<IORiN3StreamData>(Id));
                Messenger.Send(new StreamTagChangedMessage(this, Id, oldValue, value));
            }
        }
    }

    /// <summary>
    /// Always reports enabled and ignores assignments, so a stream cannot be disabled through this
    /// property.
    /// </summary>
    public bool IsEnabled { get => true; set { } }

    /// <summary>
    /// Mirrors Name, and setting it has no effect; renames must go through Name to update the diff
    /// key and send notifications.
    /// </summary>
    public string ORiN3ObjectName { get => Name; set { } }
}
