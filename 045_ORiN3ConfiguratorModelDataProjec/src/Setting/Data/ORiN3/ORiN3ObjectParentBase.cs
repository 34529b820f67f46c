/*
 * Keeps an ordered collection of child ORiN3 objects under a parent and reports each change to it
 * over the messenger. Insert, move and remove each update the parent's diff key (insertion can
 * skip this) and then send, in this order, a general collection-changed message, one typed by the
 * parent, and a child message typed with and without the parent. Insertion also sends a word entry
 * built from the child. Removal sends the entry's withdrawal, after first emptying any child that
 * is itself a parent.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    internal abstract class ORiN3ObjectParentBase<T> : ORiN3ObjectBase<T>
        where T : IORiN3ObjectData
    {
        #region 変数

        /// <summary>
        /// Children of every type share this one list; the typed methods filter with
        /// OfType&lt;S&gt;, but index arguments count positions across all types.
        /// </summary>
        protected readonly ObservableCollection<IORiN3ObjectData> _children = new();

        #endregion 変数

        #region コンストラクタ

        protected ORiN3ObjectParentBase(
            IMessenger messenger,
            IDiffKeyDataCreator diffKeyDataCreator,
            IDiffKeyDataUpdatable parentDiffKey,
            IId<T> id)
            : base(messenger, diffKeyDataCreator, parentDiffKey, id)
        { }

        #endregion コンストラクタ

        #region メソッド

        protected void AddData<S>(S data, Func<S, IId<S>> idGetter)
            where S : IORiN3ObjectData
            => InsertData<S>(_children.Count, data, idGetter, true);

        protected internal void AddDataWithoutUpdatingDiffKey<S>(S data, Func<S, IId<S>> idGetter)
            where S : IORiN3ObjectData
            => InsertData<S>(_children.Count, data, idGetter, false);

        protected void InsertData<S>(int index, S data, Func<S, IId<S>> idGetter)
            where S : IORiN3ObjectData
            => InsertData<S>(index, data, idGetter, true);

        #region privateメソッド

        private void InsertData<S>(int index, S data, Func<S, IId<S>> idGetter, bool isUpdateDiffKey)
            where S : IORiN3ObjectData
        {
            var childId = idGetter(data);
            // Only children of the same type S are compared, so a duplicate id throws before
            // anything changes.
            if (_children.OfType<S>().Any(it => idGetter(it).Equals(childId)))
            {
                throw new System.ArgumentException("Multiple IDs have been detected.");
            }

            // index must be in 0..Count, and AddData passes Count to append. An index outside that
            // range throws here, before the diff key or any message is touched.
            _children.Insert(index, data);
            // AddDataWithoutUpdatingDiffKey passes false, leaving the key as it is while still
            // sending every message.
            if (isUpdateDiffKey)
            {
                _diffKey.Update();
            }

            Messenger.Send<ObjectsCollectionChangedMessage>();
            Messenger.Send<ObjectCollectionChangedMessage<T>>(new(Id));
            Messenger.Send<ChildrenInsertedMessage<T, S>>(new(Id, childId, index));
            Messenger.Send<ChildrenInsertedMessage<S>>(new(childId, index));

            // The switcher dispatches on the child's concrete type to fill the branch, whose
            // result supplies the word entry's id, name, attribute and comment, sent together with
            // this parent's id text.
            var parameterBranch = new WordDB.ORiN3ObjectToWordDBParameterBranch();
            ORiN3ObjectTypeSwitcher.Execute(parameterBranch, data);
            var wordDBParameter = parameterBranch.RetValue;
            Messenger.Send<WordDB.Messages.AddORiN3ObjectWordMessage>(
                new(
                    wordDBParameter.Id,
                    Id.ToString()!,
                    wordDBParameter.Name,
                    wordDBParameter.Attribute,
                    wordDBParameter.Comment));
        }

        #endregion privateメソッド

        protected void MoveData<S>(int oldIndex, int newIndex, Func<S, IId<S>> idGetter)
            where S : IORiN3ObjectData
        {
            S data;
            // A child at oldIndex that is not an S throws before the collection changes; an
            // out-of-range oldIndex throws from the indexer.
            if (_children[oldIndex] is S x)
            {
                data = x;
            }
            else
            {
                throw new System.ArgumentException("It is not a " + typeof(S).Name + ". [type=" + _children[oldIndex].GetType().Name + "]");
            }

            // Both indexes refer to positions in the list as it was before the move; for example,
            // with A,B,C, Move(0,2) gives B,C,A.
            _children.Move(oldIndex, newIndex);
            _diffKey.Update();

            Messenger.Send<ObjectsCollectionChangedMessage>();
            Messenger.Send<ObjectCollectionChangedMessage<T>>(new(Id));
            Messenger.Send<ChildrenMovedMessage<T, S>>(new(Id, idGetter(data), oldIndex, newIndex));
            Messenger.Send<ChildrenMovedMessage<S>>(new(idGetter(data), oldIndex, newIndex));
        }

        protected void RemoveData<S>(IId<S> id, Func<S, IId<S>> idGetter)
            where S : IORiN3ObjectData
        {
            // Single throws if no child of type S has this id, or if more than one has it.
            var data = _children.OfType<S>().Single(it => idGetter(it).Equals(id));
            if (data is IORiN3ParentData parent)
            {
                // A copy is iterated because each removal changes the grandchild's own collection.
                // Children matching no case are left in place.
                foreach (var child in parent.GetChildren().ToArray())
                {
                    switch (child)
                    {
                        case IORiN3RootObjectData rootObject:
                            ((IORiN3RootObjectRetainer)parent).RemoveORiN3RootObjectData(rootObject.Id);
                            break;

                        case IORiN3ControllerData controller:
                            ((IORiN3ControllerRetainer)parent).RemoveORiN3ControllerData(controller.Id);
                            break;

                        case IORiN3ModuleData module:
                            ((IORiN3ModuleRetainer)parent).RemoveORiN3ModuleData(module.Id);
                            break;

                        case IORiN3EventData data_:
                            ((IORiN3EventRetainer)parent).RemoveORiN3EventData(data_.Id);
                            break;

                        case IORiN3FileData data_:
                            ((IORiN3FileRetainer)parent).RemoveORiN3FileData(data_.Id);
                            break;

                        case IORiN3JobData data_:
                            ((IORiN3JobRetainer)parent).RemoveORiN3JobData(data_.Id);
                            break;

                        case IORiN3StreamData data_:
                            ((IORiN3StreamRetainer)parent).RemoveORiN3StreamData(data_.Id);
                            break;

                        case IORiN3VariableData data_:
                            ((IORiN3VariableRetainer)parent).RemoveORiN3VariableData(data_.Id);
                            break;
                    }
                }
            }

            // The child is removed only after its descendants are gone, so their messages are sent
            // before this one's.
            _children.Remove(data);
            _diffKey.Update();

            Messenger.Send<ObjectsCollectionChangedMessage>();
            Messenger.Send<ObjectCollectionChangedMessage<T>>(new(Id));
            Messenger.Send<ChildrenRemovedMessage<T, S>>(new(Id, id));
            Messenger.Send<ChildrenRemovedMessage<S>>(new(id));

            Messenger.Send<WordDB.Messages.RemoveORiN3ObjectWordMessage>(new(id.ToString()!));
        }

        #endregion メソッド
    }
}
