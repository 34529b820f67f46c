/*
 * Immutable file-dialog outcome holding whether the user confirmed and the chosen path, stored in
 * readonly fields that the init accessors also write, so a with-expression can change either
 * value.
 */
using System;

namespace Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;
/// <summary>
/// The result returned by the <see cref="Microsoft.Win32.OpenFileDialog"/> and
/// <see cref="Microsoft.Win32.SaveFileDialog"/>.
/// </summary>
public record FileDialogResult : IFileDialogResult
{
    private readonly Boolean _Result;
    private readonly String  _FileName;    
    
    public FileDialogResult(Boolean Result, String FileName)
        => (_Result, _FileName) = (Result, FileName);

    public Boolean Result
    {
        get => _Result;
        init => _Result = value;
    }

    public String FileName
    {
        get => _FileName;
        init => _FileName = value;
    }

    /// <summary>
    /// Allows var (ok, path) = result; to split the two values.
    /// </summary>
    public void Deconstruct(out Boolean Result, out String FileName)
        => (Result, FileName) = (this.Result, this.FileName);
}
