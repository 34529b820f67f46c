/*
 * Two overloads check whether a password exists, one with a System.CommandLine console; the third
 * checks a given password.
 */
using System.CommandLine;
using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngine
{
    internal interface IPasswordChecker
    {
        Task<bool> CheckPasswordExistsAsync(CancellationToken token);

        Task<bool> CheckPasswordExistsAsync(IConsole console, CancellationToken token);

        Task<bool> CheckPasswordAsync(string password, IConsole console, CancellationToken token);
    }
}
