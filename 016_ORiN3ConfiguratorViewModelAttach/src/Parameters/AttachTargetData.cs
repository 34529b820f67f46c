/*
 * Plain record implementation of IAttachTargetData, with value equality on both strings.
 */
namespace ORiN3.Configurator.ViewModel.Attach.Parameters
{
    internal record AttachTargetData(string EndPoint, string CreatedTime) : IAttachTargetData;
}
