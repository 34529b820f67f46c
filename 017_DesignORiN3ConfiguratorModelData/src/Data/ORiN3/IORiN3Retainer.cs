namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    public interface IORiN3Retainer : IORiN3ParentData
    {
        /// <summary>
        /// This is an internal method used by the verification loading process, where the data is painstakingly assembled and then registered as (read-only/non-editable) values.
        /// However, it is unlikely to be used outside during normal use.
        /// Cyclic checking of the graph structure, data duplication, and order consistency may be omitted.
        /// The DiffKey will not be updated when executed.
        /// </summary>
        internal void AddORiN3DataWithoutUpdatingDiffKey(IORiN3Data data);

        /// <summary>
        /// Adds ORiN3 data; unlike the internal variant above, this path updates the DiffKey.
        /// </summary>
        void AddORiN3Data(IORiN3Data data);

        void RemoveORiN3Data(IId<IORiN3Data> id);

        /// <summary>
        /// Positions are indexes into the current child order.
        /// </summary>
        void InsertORiN3Data(int index, IORiN3Data data);

        /// <summary>
        /// Moves a child from one position to another, which changes the order that is tracked.
        /// </summary>
        void MoveORiN3Data(int oldIndex, int newIndex);
    }
}
