namespace Galvolix.LogReceiver
{
    /// <summary>
    /// Names one subscription of a <see cref="IGalvolixLogReceiver"/>; ids compare equal only to themselves.
    /// </summary>
    public interface ISubscriptionId
    {
    }
}
