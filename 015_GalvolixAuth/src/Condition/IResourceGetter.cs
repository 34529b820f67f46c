using System.Net;
using Galvolix.Auth.Data;

namespace Galvolix.Auth.Condition
{
    /// <summary>
    /// 条件の左辺（条件名）から、防御対象システムが現在の値を取得するためのインターフェースです。
    /// </summary>
    public interface IResourceGetter
    {
        /// <summary>
        /// 条件名に対応する IP アドレスを取得します。
        /// </summary>
        /// <param name="name">条件名</param>
        /// <returns>IP アドレス。値がない場合は null（その条件は判定されません）</returns>
        IPAddress? GetIPAddress(AuthConditionName name);

        /// <summary>
        /// 条件名に対応する文字列を取得します。
        /// </summary>
        /// <param name="name">条件名</param>
        /// <returns>文字列。値がない場合は null（その条件は判定されません）</returns>
        string? GetString(AuthConditionName name);
    }
}
