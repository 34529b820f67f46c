/*
 * Declares the COM-visible string-keyed bag that every V1 Execute returns and most Execute methods
 * take as their argument. Values are typed as object, which COM marshals as VARIANT.
 */
namespace Message.Client.ORiN3.Provider.ForCOM
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    [System.Runtime.InteropServices.Guid("2B6EAEA3-05DE-4F34-8046-2F63C156A088")]
    public interface IORiN3KeyAndValues
    {
        string[] GetKeys();
        void Add(string key, object value);
        object GetValue(string key);
        void Remove(string key);
    }
}
