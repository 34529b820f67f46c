using System;

namespace Design.ORiN3.Configurator.Model.Data
{
    /// <summary>
    /// Id of a data of any kind (a tree node's new child is announced by it).
    /// </summary>
    public interface IId
    {
    }

    /// <summary>
    /// Typed id of a data of kind <typeparamref name="T"/>.
    /// </summary>
    public interface IId<T> : IId, IEquatable<IId<T>>
    {
    }
}
