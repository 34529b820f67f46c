/*
 * Copies exactly the .ayconfig, .c2config and .reconfig files of a 1.1 directory into the work
 * directory, synchronously and through the source directory's file system. File.Copy is called
 * without overwrite, so a missing source file or an existing destination throws, and no other
 * files are carried over.
 */
using System.IO.Abstractions;
using System.Threading.Tasks;
using System.Threading;

namespace ORiN3.RemoteEngined.Migration.Ver1_1;

internal class CopyHelper : IDirectoryContentsCopyHelper
{
    public Task CopyAsync(IDirectoryInfo fromDir, IDirectoryInfo toDir, CancellationToken cancellationToken)
    {
        var fs = fromDir.FileSystem;
        fs.File.Copy(fs.Path.Combine(fromDir.FullName, ".ayconfig"), fs.Path.Combine(toDir.FullName, ".ayconfig"));
        fs.File.Copy(fs.Path.Combine(fromDir.FullName, ".c2config"), fs.Path.Combine(toDir.FullName, ".c2config"));
        fs.File.Copy(fs.Path.Combine(fromDir.FullName, ".reconfig"), fs.Path.Combine(toDir.FullName, ".reconfig"));

        return Task.CompletedTask;
    }
}
