using System;
using System.Collections.Generic;
using Design.ORiN3.Configurator.Model.Data;

namespace ORiN3.Configurator.Model.Data.DiffKey
{
    /// <summary>
    /// A difference key: every update gives it a new id and modification time, and it counts as updated
    /// while its id differs from the one last recorded. An update also updates the keys it is linked to
    /// (its parents); recording also records the keys linked to it (its children).
    /// </summary>
    internal sealed class DiffKeyData : IDiffKeyDataUpdatable
    {
        private readonly List<DiffKeyData> _parents = new();
        private readonly List<WeakReference<DiffKeyData>> _children = new();
        private Guid _recordedId;

        internal DiffKeyData(Guid id, DateTime modificationDateTime)
        {
            Id = id;
            ModificationDateTime = modificationDateTime;
            _recordedId = id;
        }

        public Guid Id { get; private set; }

        public DateTime ModificationDateTime { get; private set; }

        public bool IsUpdated => Id != _recordedId;

        public void Update()
        {
            Id = Guid.NewGuid();
            ModificationDateTime = DateTime.UtcNow;
            foreach (var parent in _parents)
            {
                parent.Update();
            }
        }

        public void Record()
        {
            _recordedId = Id;
            _children.RemoveAll(it => !it.TryGetTarget(out _));
            foreach (var child in _children)
            {
                if (child.TryGetTarget(out var target))
                {
                    target.Record();
                }
            }
        }

        internal void LinkTo(DiffKeyData parent)
        {
            _parents.Add(parent);
            parent._children.Add(new WeakReference<DiffKeyData>(this));
        }
    }
}
