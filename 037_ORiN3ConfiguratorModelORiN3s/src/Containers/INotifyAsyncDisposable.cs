using System;

namespace ORiN3.Configurator.Model.ORiN3s.Containers
{
    /// <summary>
    /// 破棄時に通知を行う非同期廃棄をサポートするクラスにより実装される必要がある。<br/>
    /// </summary>
    internal interface INotifyAsyncDisposable : IAsyncDisposable
    {
        /// <summary>
        /// オブジェクトの廃棄完了時に呼び出すアクション。<br/>
        /// </summary>
        Action? OnDisposed { get; set; }
    }
}
