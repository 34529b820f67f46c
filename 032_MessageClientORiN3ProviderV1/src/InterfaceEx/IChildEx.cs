/*
 * Supplies default bodies for IChild's async members on top of two synchronous accessors, so an
 * implementing class only has to provide its parent and a DeleteCommand.
 */
using Design.ORiN3.Provider.V1.Base;
using Message.Client.ORiN3.Provider.V1.Command.Child;
using System.Threading;
using System.Threading.Tasks;

#nullable enable

namespace Message.Client.ORiN3.Provider.V1.InterfaceEx
{
    /// <summary>
    /// 親を削除する機能と、子の機能(IChild)をまとめたインターフェイス
    /// (内部向け)
    /// </summary>
    internal interface IChildEx : IChild
    {
        /// <summary>
        /// 親オブジェクトを取得する
        /// </summary>
        /// <returns>親オブジェクト</returns>
        IParent GetParent();

        /// <summary>
        /// DeleteCommandを取得する
        /// </summary>
        /// <returns>DeleteCommand</returns>
        DeleteCommand GetDeleteCommand();

        /// <summary>
        /// Default(既定の実装)
        /// 親を取得する。
        /// </summary>
        /// <returns>親</returns>
        Task<IParent> IChild.GetParentAsync(CancellationToken token)
        {
            // Completes synchronously because the parent is already held, and the token is not
            // consulted.
            return Task.FromResult(GetParent());
        }

        /// <inheritdoc cref="IChild.DeleteAsync"/>
        async Task IChild.DeleteAsync(CancellationToken token)
        {
            // Deletion is sent as a command keyed by this object's Id, and the token is passed on
            // to that command.
            await GetDeleteCommand().ExecuteAsync(Id, token).ConfigureAwait(false);
        }
    }
}
