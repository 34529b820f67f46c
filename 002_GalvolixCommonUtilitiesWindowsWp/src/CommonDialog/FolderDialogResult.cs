/*
 * Folder-dialog outcome as a positional record; the parameters seed readonly fields behind
 * explicit properties whose init accessors let a with-expression replace either value.
 */
using System;

namespace Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

/// <summary>
/// The result returned by the <see cref="Microsoft.Win32.OpenFolderDialog"/>.
/// </summary>
public record FolderDialogResult(Boolean Result, String FolderName) : IFolderDialogResult
{
    private readonly Boolean _Result = Result;
    private readonly String _FolderName = FolderName;

    public Boolean Result { get => _Result; init => _Result = value; }
    public String FolderName { get => _FolderName; init => _FolderName = value; }
}
