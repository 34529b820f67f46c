/*
 * Bool values pass through the base null check and are stored and set unchanged.
 */
namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    public class BoolValueAttribute : PersistenceBaseAttribute
    {
        
    }
}
