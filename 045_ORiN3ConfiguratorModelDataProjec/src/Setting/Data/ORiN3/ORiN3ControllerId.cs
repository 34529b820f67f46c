/*
 * Wraps a Guid as a typed identifier for controller data. The parameterless constructor generates
 * a new Guid, and Empty wraps Guid.Empty. Equality requires the same runtime type and the same
 * Guid.
 */
using System;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public readonly struct ORiN3ControllerId : IId<IORiN3ControllerData>
    {
        private readonly Guid _guid;

        public static readonly ORiN3ControllerId Empty = new ORiN3ControllerId(Guid.Empty);

        public ORiN3ControllerId(Guid id)
        {
            _guid = id;
        }

        /// <summary>
        /// default(ORiN3ControllerId) skips this constructor and holds Guid.Empty.
        /// </summary>
        public ORiN3ControllerId() : this(Guid.NewGuid()) { }

        public bool Equals(IId<IORiN3ControllerData>? other)
        {
            if (other is null || GetType() != other.GetType()) { return false; }
            var other_ = (ORiN3ControllerId)other;
            return _guid == other_._guid;
        }

        public override string ToString() => _guid.ToString();
    }
}
