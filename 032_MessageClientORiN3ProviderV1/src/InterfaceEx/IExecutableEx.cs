/*
 * Gives IExecutable's two ExecuteAsync overloads default bodies that send every call through the
 * ExecuteCommand and target Guid returned by GetCommandAndId. The overload without arguments
 * forwards to the full one with an empty dictionary. The full one checks the name, sends the
 * request and converts the binary result back into a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Design.ORiN3.Common.V1;
using Design.ORiN3.Provider.V1.Characteristic;
using Message.Client.ORiN3.Provider.Command.Executable;
using Message.ORiN3.Provider.V1;

#nullable enable

namespace Message.Client.ORiN3.Provider.V1.InterfaceEx
{
    /// <summary>
    /// コマンドを実行する機能と、Commandを実行するコマンドと対象IDを取得する機能をまとめたインターフェイス
    /// (内部向け)
    /// </summary>
    internal interface IExecutableEx : IExecutable
    {
        (ExecuteCommand, Guid) GetCommandAndId();

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <param name="commandName">コマンド名</param>
        /// <param name="token">キャンセルを受け付けるToken</param>
        /// <returns>コマンドの実行結果</returns>
        Task<IDictionary<string, object>> IExecutable.ExecuteAsync(string commandName, CancellationToken token)
        {
            // An empty dictionary, not null, is passed here, although the full overload would
            // substitute one anyway.
            return this.ExecuteAsync(commandName, new Dictionary<string, object>(), token);
        }

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <param name="commandName">コマンド名</param>
        /// <param name="argument">引数</param>
        /// <param name="token">キャンセルを受け付けるToken</param>
        /// <returns>コマンドの実行結果</returns>
        async Task<IDictionary<string, object>> IExecutable.ExecuteAsync(string commandName, IDictionary<string, object> argument, CancellationToken token)
        {
            // Both null and empty names are rejected, and each is reported as
            // ArgumentNullException.
            if (string.IsNullOrEmpty(commandName))
            {
                throw new ArgumentNullException(nameof(commandName));
            }

            if (argument == null)
            {
                argument = new Dictionary<string, object>();
            }

            (var executeCommand, var id) = GetCommandAndId();

            // Any failure from the command itself propagates unwrapped; only the deserialization
            // below is wrapped.
            var response = await executeCommand.ExecuteAsync(id, commandName, argument, token).ConfigureAwait(false);

            try
            {
                // The cast expects the converter to return a Dictionary instance, and a failed
                // cast is wrapped like any other conversion error.
                return (Dictionary<string, object>)ORiN3BinaryConverter.ToDictionary(response.Result.Span);
            }
            catch (Exception ex)
            {
                throw new ProviderClientException("Failed to deserialize a result.", ex);
            }
        }
    }
}
