/*
 * Edits the top-level list of ORiN3 entries: each edit changes _orin3s and updates _diffKey before
 * it sends its messages, so receivers see the list already changed. Removal and insertion also
 * tell the word database to drop or add the entry's word, while a move sends no word message.
 */
using System;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using ORiN3.Configurator.Model.Data.Project.WordDB;
using ORiN3.Configurator.Model.Data.Project.WordDB.Messages;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// Removing, inserting and moving the top-level ORiN3 entries (user edits: they update the diff key).
    /// </summary>
    internal partial class ORiN3ObjectsVault
    {
        public void RemoveORiN3Data(IId<IORiN3Data> id)
        {
            // Single throws if no entry, or more than one, has this id.
            var data = _orin3s.Single(it => it.Id.Equals(id));
            // The descendants go first, each with its own notices.
            foreach (var item in data.GetORiN3RootObjects().ToArray())
            {
                // The child list was copied with ToArray, since each removal here changes the
                // collection being walked.
                data.RemoveORiN3RootObjectData(item.Id);
            }

            _orin3s.Remove(data);
            _diffKey.Update();

            Messenger.Send<ObjectsCollectionChangedMessage>();
            Messenger.Send(new ChildrenRemovedMessage<IORiN3Data>(id));
            Messenger.Send(new RemoveORiN3ObjectWordMessage(id.ToString()!));
        }

        public void InsertORiN3Data(int index, IORiN3Data data)
        {
            // A duplicate id is refused before anything changes, so the list stays untouched and
            // no message is sent.
            if (_orin3s.Any(it => it.Id.Equals(data.Id)))
            {
                throw new ArgumentException("Multiple IDs have been detected.");
            }

            _orin3s.Insert(index, data);
            _diffKey.Update();

            Messenger.Send<ObjectsCollectionChangedMessage>();
            Messenger.Send(new ChildrenInsertedMessage<IORiN3Data>(data.Id, index));

            // The switcher fills RetValue according to the entry's concrete type; its id, name,
            // attribute and comment become the new word root.
            var x = new ORiN3ObjectToWordDBParameterBranch();
            ORiN3ObjectTypeSwitcher.Execute(x, data);
            var param = x.RetValue;
            Messenger.Send(new AddWordRootMessage(param.Id, param.Name, param.Attribute, param.Comment));
        }

        public void MoveORiN3Data(int oldIndex, int newIndex)
        {
            // newIndex counts in the list after the removal: moving 0 to 2 in [A, B, C] gives [B,
            // C, A].
            var data = _orin3s[oldIndex];
            _orin3s.RemoveAt(oldIndex);
            _orin3s.Insert(newIndex, data);
            _diffKey.Update();

            Messenger.Send<ObjectsCollectionChangedMessage>();
            Messenger.Send(new ChildrenMovedMessage<IORiN3Data>(data.Id, oldIndex, newIndex));
        }
    }
}
