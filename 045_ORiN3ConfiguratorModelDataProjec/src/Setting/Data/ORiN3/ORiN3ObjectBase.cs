/*
 * Base for ORiN3 configuration objects that carries the object's id and its own diff key, created
 * linked to the parent's key, and starts the object as an active messenger recipient.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3
{
    internal abstract class ORiN3ObjectBase<T> : ObservableRecipient
        where T : IORiN3ObjectData
    {
        #region 変数

        protected IDiffKeyDataUpdatable _diffKey;

        #endregion 変数

        #region コンストラクタ

        /// <summary>
        /// コンストラクター
        /// </summary>
        protected ORiN3ObjectBase(
            IMessenger messenger,
            IDiffKeyDataCreator diffKeyDataCreator,
            IDiffKeyDataUpdatable parentDiffKey,
            IId<T> id)
            : base(messenger)
        {
            // The parent key is the only one passed in, so this object's key is linked to that
            // single parent.
            _diffKey = diffKeyDataCreator.CreateLinkedDiffKey(new[] { parentDiffKey });
            Id = id;
            // Setting IsActive runs ObservableRecipient activation, which registers this object's
            // message handlers; it comes last, so Id is already set.
            IsActive = true;
        }

        #endregion コンストラクタ

        #region プロパティ

        public IId<T> Id { get; }

        public IDiffKeyData DiffKey => _diffKey;

        #endregion プロパティ
    }
}
