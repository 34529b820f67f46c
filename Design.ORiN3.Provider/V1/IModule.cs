using Design.ORiN3.Provider.V1.Base;
using Design.ORiN3.Provider.V1.Characteristic;

namespace Design.ORiN3.Provider.V1
{
    /// <summary>
    /// A module: a child that groups further children.
    /// </summary>
    public interface IModule : IParent, IChild, IChildCreator, IExecutable
    {
    }
}
