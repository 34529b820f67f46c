/*
 * Lets view-model code open file, folder and print dialogs without touching any window. Each
 * static Show method raises one of four instance events on the shared Instance and passes event
 * args that carry the dialog settings and a NotifyResult callback. A handler, such as the trigger
 * actions in this namespace, shows the real dialog and calls NotifyResult. That callback
 * overwrites a local captured by the lambda, and the Show method then returns that local. The
 * result is only picked up if the handler calls back before the event invocation returns, so the
 * exchange is synchronous on the raising thread.
 */
using System;

namespace Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

/// <summary>
/// Services which can be used to show <see cref="Microsoft.Win32.OpenFileDialog"/>,
/// <see cref="Microsoft.Win32.SaveFileDialog"/>, <see cref="Microsoft.Win32.OpenFolderDialog"/>,
/// and <see cref="System.Windows.Controls.PrintDialog"/> from ViewModels.
/// </summary>
public class CommonDialogService
{
    public event EventHandler<FileDialogEventArgs>? OnShowOpenFileDialogCalled;
    public event EventHandler<FileDialogEventArgs>? OnShowSaveFileDialogCalled;
    public event EventHandler<FolderDialogEventArgs>? OnShowOpenFolderDialogCalled;
    public event EventHandler<PrintDialogEventArgs>? OnShowPrintDialogCalled;
    
    /// <summary>
    /// Return the event member names as plain strings, for example "OnShowOpenFileDialogCalled", so
    /// the events can be referenced by name without a literal.
    /// </summary>
    public static string OpenFileDialogEventName => nameof(OnShowOpenFileDialogCalled);
    public static string SaveFileDialogEventName => nameof(OnShowSaveFileDialogCalled);
    public static string OpenFolderDialogEventName => nameof(OnShowOpenFolderDialogCalled);
    public static string PrintDialogEventName => nameof(OnShowPrintDialogCalled);
    
    /// <summary>
    /// Single shared instance that carries the events; the private constructor and setter keep any
    /// other code from creating or replacing it.
    /// </summary>
    public static CommonDialogService Instance { get; private set; } = new CommonDialogService();
    
    private CommonDialogService() { }

    public static IFileDialogResult ShowOpenFileDialog(string caption = "", string filter = "", string initialDirectory = "",
        string fileName = "")
    {
        // Default returned when nothing handles the event or the handler never calls NotifyResult:
        // Result false and an empty file name.
        IFileDialogResult fileDialogResult = new FileDialogResult(false, string.Empty);
        
        // With several subscribers each may call NotifyResult, and the last call wins because each
        // one overwrites the same local.
        Instance.OnShowOpenFileDialogCalled?.Invoke(Instance, 
            new FileDialogEventArgs
            {
                Filter = filter, 
                Caption = caption,
                InitialDirectory = initialDirectory,
                FileName = fileName,
                NotifyResult = (IFileDialogResult d) =>
                {
                    fileDialogResult = d;
                }
            });
                    
        return fileDialogResult;
    }

    public static IFileDialogResult ShowSaveFileDialog(string caption = "", string filter = "", string initialDirectory = "",
        string fileName = "")
    {
        IFileDialogResult fileDialogResult = new FileDialogResult(false, string.Empty);
        
        Instance.OnShowSaveFileDialogCalled?.Invoke(Instance, 
            new FileDialogEventArgs
            {
                Filter = filter, 
                Caption = caption,
                InitialDirectory = initialDirectory,
                FileName = fileName,
                NotifyResult = (IFileDialogResult d) =>
                {
                    fileDialogResult = d;
                }
            });
                    
        return fileDialogResult;
    }

    public static IFolderDialogResult ShowOpenFolderDialog(string caption = "", string initialDirectory = "")
    {
        IFolderDialogResult folderDialogResult = new FolderDialogResult(false, string.Empty);
        
        Instance.OnShowOpenFolderDialogCalled?.Invoke(Instance, 
            new FolderDialogEventArgs
            {
                Caption = caption,
                InitialDirectory = initialDirectory,
                NotifyResult = (IFolderDialogResult d) =>
                {
                    folderDialogResult = d;
                }
            });
                    
        return folderDialogResult;
    }
    
    public static IPrintDialogResult ShowPrintDialog()
    {
        IPrintDialogResult printDialogResult = new PrintDialogResult(false);
        
        Instance.OnShowPrintDialogCalled?.Invoke(Instance, 
            new PrintDialogEventArgs()
            {
                NotifyResult = (IPrintDialogResult d) =>
                {
                    printDialogResult = d;
                }
            });
                    
        return printDialogResult;                    
    }
}
