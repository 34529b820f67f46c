/*
 * Read-only shape of one attach target, with its endpoint and creation time as text.
 */
namespace ORiN3.Configurator.ViewModel.Attach
{
    /// <summary>
    /// Attach 対象データのインターフェイス
    /// </summary>
    internal interface IAttachTargetData
    {
        string CreatedTime { get; }

        string EndPoint { get; }
    }
}
