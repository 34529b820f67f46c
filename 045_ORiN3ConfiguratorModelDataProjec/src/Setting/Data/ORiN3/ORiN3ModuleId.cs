/*
 * Identifies an IORiN3ModuleData by wrapping one Guid in a read-only value type. Two ids are equal
 * only when both are ORiN3ModuleId and hold the same Guid. The parameterless constructor draws a
 * fresh Guid, while the Guid constructor restores a known one. default(ORiN3ModuleId) skips both
 * and holds Guid.Empty.
 */
using System;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    /// <summary>
    /// IORiN3ModuleDataのID
    /// </summary>
    public readonly struct ORiN3ModuleId : IId<IORiN3ModuleData>
    {
        /// <summary>
        /// Empty is the ORiN3ModuleId built from Guid.Empty, so a module id holding Guid.Empty
        /// compares equal to it through Equals.
        /// </summary>
        public static readonly ORiN3ModuleId Empty = new(Guid.Empty);

        private readonly Guid _guid;

        public ORiN3ModuleId(Guid id)
        {
            _guid = id;
        }

        public ORiN3ModuleId()
            : this(Guid.NewGuid())
        { }

        #region オーバーライドメソッド

        #region IEquatable<IId<IORiN3ModuleData>> の実装

        public bool Equals(IId<IORiN3ModuleData>? other)
        {
            // The runtime type check rejects any other IId<IORiN3ModuleData> implementation before
            // the unboxing cast below, so that cast cannot throw.
            if (other == null || GetType() != other.GetType())
            {
                return false;
            }

            var d = (ORiN3ModuleId)other;
            return _guid == d._guid;
        }

        #endregion IEquatable<IId<IORiN3ModuleData>> の実装

        public override string ToString()
        {
            return _guid.ToString();
        }

        #endregion オーバーライドメソッド
    }
}
