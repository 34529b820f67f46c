/*
 * Registers a two-argument scalar REGEXP function with SQLite, so queries can match text against
 * case-insensitive .NET regular expressions.
 */
using System;
using System.Data.SQLite;
using System.Text.RegularExpressions;

namespace ORiN3.Configurator.Model.Data.Project.WordDB;

/// <summary>
/// Sqlでの正規表現判定処理の追加
/// </summary>
[SQLiteFunction(Name = "REGEXP", Arguments = 2, FuncType = FunctionType.Scalar)]
internal class RegExpSQLiteFunction : SQLiteFunction
{
    /// <summary>
    /// 実行
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    public override object? Invoke(object?[] args)
    {
        // SQLite passes the pattern first and the tested text second. Any exception, such as an
        // invalid pattern, returns false, so that row does not match.
        try
        {
            //正規表現でマッチングして、結果を返すよ
            return Regex.IsMatch(Convert.ToString(args[1])!, Convert.ToString(args[0])!, RegexOptions.IgnoreCase);
        }
        catch
        {
            //正規表現の書き方が間違っていてerrorになると、常にfalseを返す
            return false;
        }
    }
}
