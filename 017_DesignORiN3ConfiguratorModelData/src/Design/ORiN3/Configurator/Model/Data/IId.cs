using System;

namespace Design.ORiN3.Configurator.Model.Data
{
    /// <summary>
    /// Typed id of a data of kind <typeparamref name="T"/>.
    /// </summary>
    public interface IId<T> : IEquatable<IId<T>>
    {
    }
}
