using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using System;
using System.Security.Cryptography.X509Certificates;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages
{
    /// <summary>
    /// Runtimehostの設定が変更されメッセージを表す。プロジェクトツリー変更時と合わせて使用する。
    /// </summary>
    /// <remarks>このメッセージを送信の場合、監視者は<see cref="IORiN3RootObjectData.Uri"/>の接続を一度切断して、<br/>新しい<see cref="IORiN3RootObjectData.Uri"/>で再接続を行うことを想定しています</remarks>
    public class RuntimeHostChangedMessage
    {
        /// <summary>
        /// 対象IdオブジェクトのIOriIN3Data
        /// </summary>
        public IId<IORiN3Data> Id { get; }

        /// <summary>
        /// 変更前のUri
        /// </summary>
        public Uri OldUri { get; }

        /// <summary>
        /// 変更後のUri
        /// </summary>
        public Uri NewUri { get; }

        /// <summary>
        /// 変更前の証明書
        /// </summary>
        public X509Certificate2 OldCertificate { get; }

        /// <summary>
        /// 変更後の証明書
        /// </summary>
        public X509Certificate2 NewCertificate { get; }

        /// <summary>
        /// コンストラクタのメッセージを初期化する。
        /// </summary>
        /// <param name="id">対象のId</param>
        /// <param name="oldUri">変更前のUri</param>
        /// <param name="oldCertificate">変更前の証明書</param>
        /// <param name="newUri">変更後のUri</param>
        /// <param name="newCertificate">変更後の証明書</param>
        public RuntimeHostChangedMessage(IId<IORiN3Data> id, Uri oldUri, X509Certificate2 oldCertificate, Uri newUri, X509Certificate2 newCertificate)
        {
            // Values are stored as given with no null check; a null Uri or certificate reaches
            // receivers unchanged. The constructor takes the old certificate before the new Uri,
            // so argument order differs from the property order. Swapping positional arguments
            // would still compile for same-typed pairs, so callers should pass them carefully.
            Id = id;
            OldUri = oldUri;
            NewUri = newUri;
            OldCertificate = oldCertificate;
            NewCertificate = newCertificate;
        }
    }
}
