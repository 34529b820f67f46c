namespace Galvolix.CommonUtilities.IO.Abstractions
{
    /// <summary>
    /// Outcome of <see cref="LockFileUtil.LockFile"/>.
    /// </summary>
    public enum LockFileResultType
    {
        /// <summary>The file is now locked by this process.</summary>
        Success,
        /// <summary>Another live process holds the lock.</summary>
        AlreadyLocked,
        /// <summary>This process already holds the lock.</summary>
        LockedByOwnFile,
        /// <summary>The file to lock does not exist.</summary>
        FileNotFound,
        /// <summary>The lock file could not be read or written; see the result's Exception.</summary>
        IOError,
    }

    /// <summary>
    /// Outcome of <see cref="LockFileUtil.UnlockFile"/>.
    /// </summary>
    public enum UnlockFileResultType
    {
        /// <summary>The lock of this process was removed.</summary>
        Success,
        /// <summary>This process held no lock on the file.</summary>
        NotLocked,
        /// <summary>Another live process holds the lock; it was left as it is.</summary>
        LockedByOther,
        /// <summary>The lock file could not be read or written; see the result's Exception.</summary>
        IOError,
    }

    public interface ILockFileResult
    {
        LockFileResultType Result { get; }

        /// <summary>The cause of an IOError, otherwise null.</summary>
        System.Exception Exception { get; }
    }

    public interface IUnlockFileResult
    {
        UnlockFileResultType Result { get; }

        /// <summary>The cause of an IOError, otherwise null.</summary>
        System.Exception Exception { get; }
    }
}
