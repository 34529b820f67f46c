/*
 * Reads a confirmation answer, or a password the user may cancel.
 */
namespace ORiN3.RemoteEngine
{
    internal interface IInputHelper
    {
        string GetConfirmResult();

        (bool isCanceled, string inputResult) GetPassword(string message);
    }
}
