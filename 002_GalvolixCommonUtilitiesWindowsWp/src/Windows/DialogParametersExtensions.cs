#pragma warning disable IDE0005
using Prism.Services.Dialogs;
using System;
using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.Windows;

/// <summary>
/// Stores and reads dialog data under the full name of its type, so each type holds one slot per
/// parameter set.
/// </summary>
public static class DialogParametersExtensions
{
    /// <summary>
    /// IDialogParameterのデータを取得する
    /// </summary>
    /// <typeparam name="T">型</typeparam>
    /// <param name="dialogParameters">プログラマ間で受け渡しをするパラメータ</param>
    /// <returns>受け取ったデータ</returns>
    public static T? GetData<T>(this IDialogParameters dialogParameters)
    {
        // The key is the name of T itself, so the reading side must ask for the same static type
        // that was used when adding. Data added as a derived type is not found when reading by its
        // base type.
        return dialogParameters.GetValue<T?>(typeof(T).ToString());
    }

    /// <summary>
    /// プログラマ間で受け渡しをするパラメータにデータを格納する
    /// </summary>
    /// <typeparam name="T">型</typeparam>
    /// <param name="dialogParameters">プログラマ間で受け渡しをするパラメータ</param>
    /// <param name="data">格納するデータ</param>
    public static void AddData<T>(this IDialogParameters dialogParameters, T data)
    {
        // The key comes from the static type T, not from the runtime type of data.
        dialogParameters.Add(typeof(T).ToString(), data);
    }

    /// <summary>
    /// プログラマ間で受け渡しをするパラメータにデータのクローンを格納する
    /// </summary>
    /// <typeparam name="T">型</typeparam>
    /// <param name="dialogParameters">プログラマ間で受け渡しをするパラメータ</param>
    /// <param name="data">クローンを格納するデータ</param>
    public static void AddClonedData<T>(this IDialogParameters dialogParameters, T data) where T : ICloneable
    {
        // Stores the clone under T, so the receiving dialog can change it without touching the
        // caller's object.
        dialogParameters.Add(typeof(T).ToString(), (T)data.Clone());
    }
}
