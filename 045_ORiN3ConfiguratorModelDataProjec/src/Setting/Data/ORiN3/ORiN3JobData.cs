/*
 * Holds one editable job entry of the configurator model, together with its identifier type.
 * ORiN3JobId wraps a Guid and compares equal only to another ORiN3JobId. ORiN3JobData stores five
 * strings behind setters. Each real change updates the inherited diff key and then publishes a
 * generic change message and a job-specific one with old and new values.
 */
using System;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

public readonly struct ORiN3JobId : IId<IORiN3JobData>
{
	private readonly Guid _guid;

	public static readonly ORiN3JobId Empty = new ORiN3JobId(Guid.Empty);

	public ORiN3JobId(Guid id) { _guid = id; }
	/// <summary>
	/// C# runs this constructor for new ORiN3JobId(), giving a fresh Guid. default(ORiN3JobId) and
	/// uninitialized fields keep Guid.Empty instead, which equals Empty.
	/// </summary>
	public ORiN3JobId() : this(Guid.NewGuid()) { }

	public bool Equals(IId<IORiN3JobData>? other)
	{
		if (other is null || GetType() != other.GetType())
		{
			return false;
		}

		// The cast unboxes the interface value. It is reached only after the exact-type check, so
		// it cannot throw.
		var id = (ORiN3JobId)other;
		return _guid == id._guid;
	}

	public override string ToString() => _guid.ToString();
}

internal class ORiN3JobData
	: ORiN3ObjectBase<IORiN3JobData>, IORiN3JobData
{
	private static readonly string _defaultOption = "{ \"@Version\": \"1.1.0-beta.0\" }";

	private string _name;
	private string _comment;
	private string _type;
	private string _option;
	private string _tag;

	public ORiN3JobData(IMessenger messenger, IDiffKeyDataCreator diffKeyDataCreator, IDiffKeyDataUpdatable parentDiffKey, string name)
		: this(messenger, diffKeyDataCreator, parentDiffKey, Guid.NewGuid(), name, string.Empty, string.Empty, _defaultOption, string.Empty) { }

	/// <summary>
	/// Used when the Guid and all strings are supplied. The Guid is wrapped into an ORiN3JobId and
	/// handed to the base class as Id.
	/// </summary>
	public ORiN3JobData(
		IMessenger messenger, IDiffKeyDataCreator diffKeyDataCreator, IDiffKeyDataUpdatable parentDiffKey,
		Guid jobId, string name, string comment, string type, string option, string tag
	) : base(messenger, diffKeyDataCreator, parentDiffKey, new ORiN3JobId(jobId))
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
			// Example: with Name "A", setting "A" returns here and nothing is sent. Setting "B"
			// writes the field, updates the diff key, then sends the generic message and
			// JobNameChangedMessage(this, Id, "A", "B").
			var oldValue = Name;
			if (oldValue == value) { return; }

			_name = value;
			_diffKey.Update();
			Messenger.Send(new ObjectPropertyChangedMessage<IORiN3JobData>(Id));
			Messenger.Send(new JobNameChangedMessage(this, Id, oldValue, value));
		}
	}

	public string Comment
	{
		get => _comment;
		set
		{
			var oldValue = Comment;
			if (oldValue == value) { return; }

			_comment = value;
			_diffKey.Update();
			Messenger.Send(new ObjectPropertyChangedMessage<IORiN3JobData>(Id));
			Messenger.Send(new JobCommentChangedMessage(this, Id, oldValue, value));
		}
	}

	public string Type
	{
		get => _type;
		set
		{
			var oldValue = Type;
			if (oldValue == value) { return; }

			_type = value;
			_diffKey.Update();
			Messenger.Send(new ObjectPropertyChangedMessage<IORiN3JobData>(Id));
			Messenger.Send(new JobTypeChangedMessage(this, Id, oldValue, value));
		}
	}

	public string Option
	{
		get => _option;
		set
		{
			var oldValue = Option;
			if (oldValue == value) { return; }

			_option = value;
			_diffKey.Update();
			Messenger.Send(new ObjectPropertyChangedMessage<IORiN3JobData>(Id));
			Messenger.Send(new JobOptionChangedMessage(this, Id, oldValue, value));
		}
	}

	public string Tag
	{
		get => _tag;
		set
		{
			var oldValue = Tag;
			if (oldValue == value) { return; }

			_tag = value;
			_diffKey.Update();
			Messenger.Send(new ObjectPropertyChangedMessage<IORiN3JobData>(Id));
			Messenger.Send(new JobTagChangedMessage(this, Id, oldValue, value));
		}
	}

	/// <summary>
	/// Jobs cannot be disabled here: the getter is fixed at true and the setter discards its value.
	/// </summary>
	public bool IsEnabled
	{
		get => true;
		set { }
	}

	/// <summary>
	/// Mirrors Name, so a rename must go through Name to be recorded.
	/// </summary>
	public string ORiN3ObjectName
	{
		get => Name;
		set { }
	}
}
