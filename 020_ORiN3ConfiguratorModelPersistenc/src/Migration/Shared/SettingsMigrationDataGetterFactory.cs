/*
 * Adapts settings held in memory behind setter interfaces into IDataGetter views keyed by enum
 * values, so that a serializer can read three things through one lookup scheme: the application
 * options, the pre-v1.5 application state and the current application state. Each static factory
 * method wraps its root setter in a private getter. That getter's Get maps an enum member to one
 * of three results: a plain value read from the setter, a nested getter around a child setter, or
 * an array of nested getters for repeated elements. Values are read from the setters when Get is
 * called, not when a getter is built. Any enum value a getter does not map raises
 * DataSerializationException.
 */
using System;
using System.Linq;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;
using AppStateV1 = Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1;

namespace ORiN3.Configurator.Model.Persistence.Migration.Shared;

/// <summary>
/// 確定設定としてメモリ上に保持したオブジェクトから、シリアライザの抽象ファクトリとして使われる <see cref="IDataGetter{T}"/> を構築するインスタンスファクトリクラス。
/// </summary>
/// <remarks>
/// このクラスはライブラリ外部に公開されるべきではない。このクラスを外部に公開すると、<see cref="IDataSetter"/> を情報の受け渡し用インタフェースとして実装された
/// クラスが設定の出力用インタフェースとして乱用され、シリアライズ対象が同じながらも外部の設定を初期値として使用したデシリアライズが実施できなくなる可能性があるため。
/// </remarks>
internal sealed class SettingsMigrationDataGetterFactory
{
    /// <summary>
    /// 有効なアプリケーション オプションを取得するオブジェクトから、 <see cref="AppOptionElem"/> 型に対応するジェネレータ <see cref="IDataGetter{T}"/> を生成する。
    /// </summary>
    /// <param name="setter"></param>
    /// <returns>
    /// <paramref name="setter"/> から設定データを取得し、 <see cref="AppOptionElem"/> の各バージョンに対応する <see cref="IDataGetter{T}"/> ジェネレータ。
    /// </returns>
    /// <exception cref="System.ArgumentNullException"/>
    public static IDataGetter<AppOptionElem> CreateAppOptionGetter(IAppOptionElemSetter setter)
    {
        // No null check is done here. The getter's constructor throws ArgumentNullException, and
        // that is the exception the documentation above refers to. Each call returns a new getter
        // that holds only a reference to setter, so it sees later changes made through that
        // setter.
        return new AppOptionElemGetterFromSetterV1(setter);
    }

    /// <summary>
    /// v1.5 以前に保持されていたアプリケーションの状態を取得するオブジェクトから、 <see cref="AppStateV1.AppStateElem"/> に対応するジェネレータ <see cref="IDataGetter{T}"/> を生成する。
    /// </summary>
    /// <param name="setter"></param>
    /// <returns>
    /// <paramref name="setter"/> から設定データを取得し、 <see cref="AppStateV1.AppStateElem"/> の各バージョンに対応する <see cref="IDataGetter{T}"/> ジェネレータ。
    /// </returns>
    /// <exception cref="System.ArgumentNullException"/>
    public static IDataGetter<AppStateV1.AppStateElem> CreateAppStateV1Getter(AppStateV1.IAppStateElemSetter setter)
    {
        // Follows the same pattern as the option factory. The getter's constructor rejects null,
        // and the returned object reads through to the V1 setter lazily. As a result, the
        // serializer gets whatever that setter holds at the time it calls Get.
        return new AppStateElemGetterFromSetterV1(setter);
    }

    /// <summary>
    /// 現在利用可能なファイルフォーマットに対応したアプリケーションの状態を取得するオブジェクトから、 <see cref="AppStateElem"/> に対応するジェネレータ <see cref="IDataGetter{T}"/> を生成する。
    /// </summary>
    /// <param name="setter"></param>
    /// <returns>
    /// <paramref name="setter"/> から設定データを取得し、 <see cref="AppStateElem"/> の各バージョンに対応する <see cref="IDataGetter{T}"/> ジェネレータ。
    /// </returns>
    /// <exception cref="System.ArgumentNullException"/>
    public static IDataGetter<AppStateElem> CreateAppStateCurrentGetter(IAppStateElemSetter setter)
    {
        // Returns the current-format adapter. That adapter reuses most of the V1 child getters, so
        // changing one of those V1 child classes also changes what this path yields.
        return new AppStateElemGetterFromSetterCurrent(setter);
    }

    /// <summary>
    /// 既に保持されているアプリケーションオプション用のデータを外部から取得するために使われる <see cref="IDataGetter{TDataType}"/> 実体クラス。
    /// </summary>
    /// <remarks>
    /// このクラスはライブラリ外部に公開されるべきではない。このクラスを外部に公開すると、シリアライズ対象が同じながらも外部の設定を初期値として使用したデシリアライズが実施できなくなる可能性がある。
    /// </remarks>
    private sealed class AppOptionElemGetterFromSetterV1
        : IDataGetter<AppOptionElem>
    {
        /// <summary>
        /// Root option setter. It is assigned once and only read afterwards. Each Get call
        /// dereferences it again to reach the requested child, so nothing is cached between calls.
        /// </summary>
        private readonly IAppOptionElemSetter _setter;

        /// <summary>
        /// 新しいインスタンスを構築する。
        /// </summary>
        /// <param name="setter">有効なアプリケーション オプションとしてアクティブに保持されているデータにアクセスできる <see cref="IAppOptionElemSetter"/> インスタンスを指定する。</param>
        /// <exception cref="ArgumentNullException">引数 <paramref name="setter"/> が null 参照だった場合にその旨の例外が発生する。</exception>
        public AppOptionElemGetterFromSetterV1(IAppOptionElemSetter setter)
        {
            // Checking here reports a null root when the getter is built, rather than at the first
            // Get partway through serialization.
            _setter = setter ?? throw new ArgumentNullException(nameof(setter));
        }

        /// <inheritdoc/>
        public object Get(AppOptionElem dataType)
        {
            // The result's shape depends on the key. DataInformation builds a getter from the two
            // values read right now, so later changes to the information setter are not seen
            // through it. Proxy, Environment and DateTimeKind wrap their child setter, and a null
            // child raises ArgumentNullException at this point. DisplaySuppressibleDialogs yields
            // one getter per dialog setter, in enumeration order; for example, two dialog setters
            // give a two-element array, and an empty collection gives an empty array.
            return dataType switch
            {
                AppOptionElem.DataInformation => new DataInformationElemGetter(_setter.DataInformationElemSetter.CreatedDateTime, _setter.DataInformationElemSetter.FileType),
                AppOptionElem.Proxy => new ProxyElemGetterFromSetterV1(_setter.ProxyDataElemSetter),
                AppOptionElem.Environment => new EnvironmentElemGetterFromSetterV1(_setter.EnvironmentDataElemSetter),
                AppOptionElem.DateTimeKind => new DateTimeKindElemGetterFromSetterV1(_setter.DateTimeKindElemSetter),
                AppOptionElem.DisplaySuppressibleDialogs => _setter.DisplaySuppressibleDialogDataElemSetters.Select(x => new DisplaySuppressibleDialogDataElemGetterFromSetterV1(x)).ToArray(),
                _ => throw new DataSerializationException($"{nameof(AppOptionElemGetterFromSetterV1)} does not support {dataType}."),
            };
        }
    }

    /// <remarks>
    /// このクラスはライブラリ外部に公開されるべきではない。このクラスを外部に公開すると、シリアライズ対象が同じながらも外部の設定を初期値として使用したデシリアライズが実施できなくなる可能性がある。
    /// </remarks>
    private sealed class ProxyElemGetterFromSetterV1
        : IDataGetter<ProxyElem>
    {
        /// <summary>
        /// Proxy child setter. Nothing is copied out of it, so every Get reads its current
        /// properties.
        /// </summary>
        private readonly IProxyDataElemSetter _setter;

        /// <summary>
        /// 新しいインスタンスを構築する。
        /// </summary>
        /// <param name="setter">有効なアプリケーション オプションの Proxy を構成する要素としてアクティブに保持されているデータにアクセスできる <see cref="IProxyDataElemSetter"/> インスタンスを指定する。</param>
        /// <exception cref="ArgumentNullException">引数 <paramref name="setter"/> が null 参照だった場合にその旨の例外が発生する。</exception>
        public ProxyElemGetterFromSetterV1(IProxyDataElemSetter setter)
        {
            // A null here is also how a missing proxy setter on the option root is reported,
            // because the AppOption getter constructs this class while handling the Proxy key.
            _setter = setter ?? throw new ArgumentNullException(nameof(setter));
        }

        /// <inheritdoc/>
        public object Get(ProxyElem dataType)
        {
            // IsEnabled, Address and IsEnabledBypassOnLocal come straight from the setter, typed
            // as object. Bypass builds a new array of bypass getters on every call, one per entry
            // in the setter's collection. Two calls therefore return two distinct arrays over the
            // same entry setters. Any other key, including a number outside the enum's defined
            // members, throws.
            return dataType switch
            {
                ProxyElem.IsEnabled => _setter.IsEnabled,
                ProxyElem.Address => _setter.Address,
                ProxyElem.IsEnabledBypassOnLocal => _setter.IsEnabledBypassOnLocal,
                ProxyElem.Bypass => _setter.BypassDataElemSetters.Select(x => new BypassElemGetterFromSetterV1(x)).ToArray(),
                _ => throw new DataSerializationException($"{nameof(ProxyElemGetterFromSetterV1)} does not support {dataType}."),
            };
        }
    }

    /// <summary>
    /// 既に保持されているアプリケーションオプション用のプロキシバイパス設定データを外部から取得するために使われる <see cref="IDataGetter{TDataType}"/> 実体クラス。
    /// </summary>
    /// <remarks>
    /// このクラスはライブラリ外部に公開されるべきではない。このクラスを外部に公開すると、シリアライズ対象が同じながらも外部の設定を初期値として使用したデシリアライズが実施できなくなる可能性がある。
    /// </remarks>
    private sealed class BypassElemGetterFromSetterV1
        : IDataGetter<BypassElem>
    {
        /// <summary>
        /// Setter for a single bypass entry. The only thing read from it is its address.
        /// </summary>
        private readonly IBypassDataElemSetter _setter;

        /// <summary>
        /// 新しいインスタンスを構築する。
        /// </summary>
        /// <param name="setter">有効なアプリケーション オプションのプロキシバイパス設定を構成する要素としてアクティブに保持されているデータにアクセスできる <see cref="IBypassDataElemSetter"/> インスタンスを指定する。</param>
        /// <exception cref="ArgumentNullException">引数 <paramref name="setter"/> が null 参照だった場合にその旨の例外が発生する。</exception>
        public BypassElemGetterFromSetterV1(IBypassDataElemSetter setter)
        {
            // A null element in the proxy's bypass collection halts the array build in the Proxy
            // getter with this exception. The partly built array is then discarded.
            _setter = setter ?? throw new ArgumentNullException(nameof(setter));
        }

        /// <inheritdoc/>
        public object Get(BypassElem dataType)
        {
            // Only Address is mapped. Any other BypassElem value throws
            // DataSerializationException, and the message names this class and the rejected key.
            return dataType switch
            {
                BypassElem.Address => _setter.Address,
                _ => throw new DataSerializationException($"{nameof(BypassElemGetterFromSetterV1)} does not support {dataType}."),
            };
        }
    }

    /// <summary>
    /// 既に保持されているアプリケーションオプション用の環境に関連する設定データを外部から取得するために使われる <see cref="IDataGetter{TDataType}"/> 実体クラス。
    /// </summary>
    /// <remarks>
    /// このクラスはライブラリ外部に公開されるべきではない。このクラスを外部に公開すると、シリアライズ対象が同じながらも外部の設定を初期値として使用したデシリアライズが実施できなくなる可能性がある。
    /// </remarks>
    private sealed class EnvironmentElemGetterFromSetterV1
        : IDataGetter<EnvironmentElem>
    {
        /// <summary>
        /// Environment setter. Language is read from it again on every Get rather than stored here.
        /// </summary>
        private readonly IEnvironmentElemSetter _setter;

        /// <summary>
        /// 新しいインスタンスを構築する。
        /// </summary>
        /// <param name="setter">有効なアプリケーション オプションの環境関連設定を構成する要素としてアクティブに保持されているデータにアクセスできる <see cref="IEnvironmentElemSetter"/> インスタンスを指定する。</param>
        /// <exception cref="ArgumentNullException">引数 <paramref name="setter"/> が null 参照だった場合にその旨の例外が発生する。</exception>
        public EnvironmentElemGetterFromSetterV1(IEnvironmentElemSetter setter)
        {
            // Matches the other getters, so that the Environment case of the option getter fails
            // when this object is constructed if the environment setter is null.
            _setter = setter ?? throw new ArgumentNullException(nameof(setter));
        }

        /// <inheritdoc/>
        public object Get(EnvironmentElem dataType)
        {
            // Single-key switch. Language passes through unchanged, and any other key is refused,
            // so a serializer asking for a field this format lacks stops with a named error
            // instead of receiving a default.
            return dataType switch
            {
                EnvironmentElem.Language => _setter.Language,
                _ => throw new DataSerializationException($"{nameof(EnvironmentElemGetterFromSetterV1)} does not support {dataType}."),
            };
        }
    }

    /// <summary>
    /// 既に保持されているアプリケーションオプション用の DateTimeKind に関連する設定データを外部から取得するために使われる <see cref="IDataGetter{TDataType}"/> 実体クラス。
    /// </summary>
    /// <remarks>
    /// このクラスはライブラリ外部に公開されるべきではない。このクラスを外部に公開すると、シリアライズ対象が同じながらも外部の設定を初期値として使用したデシリアライズが実施できなくなる可能性がある。
    /// </remarks>
    private sealed class DateTimeKindElemGetterFromSetterV1
        : IDataGetter<DateTimeKindElem>
    {
        /// <summary>
        /// Setter holding the date-time kind option. It is kept by reference and read lazily in
        /// Get.
        /// </summary>
        private readonly IDateTimeKindElemSetter _setter;

        /// <summary>
        /// 新しいインスタンスを構築する。
        /// </summary>
        /// <param name="setter">有効なアプリケーション オプションの DateTimeKind 関連設定を構成する要素としてアクティブに保持されているデータにアクセスできる <see cref="IDateTimeKindElemSetter"/> インスタンスを指定する。</param>
        /// <exception cref="ArgumentNullException">引数 <paramref name="setter"/> が null 参照だった場合にその旨の例外が発生する。</exception>
        public DateTimeKindElemGetterFromSetterV1(IDateTimeKindElemSetter setter)
        {
            // Rejects null so that the DateTimeKind case of the option getter cannot hand out a
            // getter that would fail later inside Get.
            _setter = setter ?? throw new ArgumentNullException(nameof(setter));
        }

        /// <inheritdoc/>
        public object Get(DateTimeKindElem dataType)
        {
            // Exposes only the DateTimeKind key, returning the setter's value as it is at call
            // time. Every other key throws.
            return dataType switch
            {
                DateTimeKindElem.DateTimeKind => _setter.DateTimeKind,
                _ => throw new DataSerializationException($"{nameof(DateTimeKindElemGetterFromSetterV1)} does not support {dataType}."),
            };
        }
    }

    /// <summary>
    /// 既に保持されているアプリケーションオプション用の抑止可能ダイアログ表示に関連する設定データを外部から取得するために使われる <see cref="IDataGetter{TDataType}"/> 実体クラス。
    /// </summary>
    /// <remarks>
    /// このクラスはライブラリ外部に公開されるべきではない。このクラスを外部に公開すると、シリアライズ対象が同じながらも外部の設定を初期値として使用したデシリアライズが実施できなくなる可能性がある。
    /// </remarks>
    private sealed class DisplaySuppressibleDialogDataElemGetterFromSetterV1
        : IDataGetter<DisplaySuppressibleDialogDataElem>
    {
        /// <summary>
        /// One instance exists per element of the option setter's dialog collection, and each
        /// instance keeps its own element setter.
        /// </summary>
        private readonly IDisplaySuppressibleDialogDataElemSetter _setter;

        /// <summary>
        /// 新しいインスタンスを構築する。
        /// </summary>
        /// <param name="setter">有効なアプリケーション オプションの抑止可能ダイアログ表示関連設定を構成する要素としてアクティブに保持されているデータにアクセスできる <see cref="IDisplaySuppressibleDialogDataElemSetter"/> インスタンスを指定する。</param>
        /// <exception cref="ArgumentNullException">引数 <paramref name="setter"/> が null 参照だった場合にその旨の例外が発生する。</exception>
        public DisplaySuppressibleDialogDataElemGetterFromSetterV1(IDisplaySuppressibleDialogDataElemSetter setter)
        {
            // A null element in the dialog collection surfaces here while the option getter is
            // materializing its array with ToArray.
            _setter = setter ?? throw new ArgumentNullException(nameof(setter));
        }

        /// <inheritdoc/>
        public object Get(DisplaySuppressibleDialogDataElem dataType)
        {
            // Returns two values, DialogType and DoNotShow, both read live. A dialog type stays
            // paired with its own flag because both are read off the same element setter.
            return dataType switch
            {
                DisplaySuppressibleDialogDataElem.DialogType => _setter.DialogType,
                DisplaySuppressibleDialogDataElem.DoNotShow => _setter.DoNotShow,
                _ => throw new DataSerializationException($"{nameof(DisplaySuppressibleDialogDataElemGetterFromSetterV1)} does not support {dataType}."),
            };
        }
    }

    /// <summary>
    /// v1.5 以前に保持されていたアプリケーションの状態を表示するウィンドウを構成する要素データを外部から取得するために使われる <see cref="IDataGetter{TDataType}"/> 実体クラス。
    /// </summary>
    /// <remarks>
    /// このクラスはライブラリ外部に公開されるべきではない。このクラスを外部に公開すると、シリアライズ対象が同じながらも外部の設定を初期値として使用したデシリアライズが実施できなくなる可能性がある。
    /// </remarks>
    private sealed class AppStateElemGetterFromSetterV1
         : IDataGetter<AppStateV1.AppStateElem>
    {
        /// <summary>
        /// Setter for the pre-v1.5 root state, taken from the V1 namespace. Its enum and setter
        /// types are separate from the current ones even where the member names match.
        /// </summary>
        private readonly AppStateV1.IAppStateElemSetter _setter;

        /// <summary>
        /// 新しいインスタンスを構築する。
        /// </summary>
        /// <param name="setter">v1.5 以前に保持されていたアプリケーションの状態を表示するウィンドウを構成する要素としてアクティブに保持されているデータにアクセスできる <see cref="AppStateV1.IAppStateElemSetter"/> インスタンスを指定する。</param>
        /// <exception cref="ArgumentNullException">引数 <paramref name="setter"/> が null 参照だった場合にその旨の例外が発生する。</exception>
        public AppStateElemGetterFromSetterV1(AppStateV1.IAppStateElemSetter setter)
        {
            // Null is rejected at construction, which is how CreateAppStateV1Getter reports a null
            // argument.
            _setter = setter ?? throw new ArgumentNullException(nameof(setter));
        }

        /// <inheritdoc/>
        public object Get(AppStateV1.AppStateElem dataType)
        {
            // Mirrors the current-format state getter key for key, except that PackageSourceState
            // goes to the V1 package source getter, which exposes two fields. LastUsedProject and
            // UsedProject share one project getter class, so the single last project and each used
            // project have the same shape. UsedProject yields an array in the collection's order,
            // and an empty array when there are no entries. DataInformation captures its two
            // values at this moment.
            return dataType switch
            {
                AppStateV1.AppStateElem.DataInformation => new DataInformationElemGetter(_setter.DataInformationElemSetter.CreatedDateTime, _setter.DataInformationElemSetter.FileType),
                AppStateV1.AppStateElem.MainWindow => new MainWindowStateElemGetterFromSetterV1(_setter.MainWindowStateElemSetter),
                AppStateV1.AppStateElem.LastUsedProject => new ProjectInformationElemGetterFromSetterV1(_setter.LastUsedProjectElemSetter),
                AppStateV1.AppStateElem.UsedProject => _setter.ProjectInformationElemSetters.Select(x => new ProjectInformationElemGetterFromSetterV1(x)).ToArray(),
                AppStateV1.AppStateElem.UndoBufferState => new UndoBufferStateElemGetterFromSetterV1(_setter.UndoBufferStateElemSetter),
                AppStateV1.AppStateElem.TreeItemState => new TreeItemStateElemGetterFromSetterV1(_setter.TreeItemStateElemSetter),
                AppStateV1.AppStateElem.LogPanelState => new LogPanelStateElemGetterFromSetterV1(_setter.LogPanelStateElemSetter),
                AppStateV1.AppStateElem.PackageSourceState => new PackageSourceStateElemGetterFromSetterV1(_setter.PackageSourceStateElemSetter),
                _ => throw new DataSerializationException($"{nameof(AppStateElemGetterFromSetterV1)} does not support {dataType}."),
            };
        }
    }

    /// <summary>
    /// 既に保持されているアプリケーションの状態に含まれるウィンドウ メイン ウィンドウの状態を外部から取得するために使われる <see cref="IDataGetter{TDataType}"/> 実体クラス。
    /// </summary>
    /// <remarks>
    /// このクラスはライブラリ外部に公開されるべきではない。このクラスを外部に公開すると、シリアライズ対象が同じながらも外部の設定を初期値として使用したデシリアライズが実施できなくなる可能性がある。
    /// </remarks>
    private sealed class MainWindowStateElemGetterFromSetterV1
        : IDataGetter<MainWindowStateElem>
    {
        /// <summary>
        /// Main window setter. This getter class is used by both the V1 state path and the current
        /// state path.
        /// </summary>
        private readonly IMainWindowStateElemSetter _setter;

        /// <summary>
        /// 新しいインスタンスを構築する。
        /// </summary>
        /// <param name="setter">v1.5 以前に保持されていたアプリケーションの状態を表示するウィンドウのメイン ウィンドウの状態を構成する要素としてアクティブに保持されているデータにアクセスできる <see cref="IMainWindowStateElemSetter"/> インスタンスを指定する。</param>
        /// <exception cref="ArgumentNullException">引数 <paramref name="setter"/> が null 参照だった場合にその旨の例外が発生する。</exception>
        public MainWindowStateElemGetterFromSetterV1(IMainWindowStateElemSetter setter)
        {
            // A null main window setter on either root state setter is reported here, when the
            // MainWindow key is requested.
            _setter = setter ?? throw new ArgumentNullException(nameof(setter));
        }

        /// <inheritdoc/>
        public object Get(MainWindowStateElem dataType)
        {
            // Maximized, Top, Left, Height and Width are returned exactly as read. Nothing checks
            // ranges or checks them against one another. DockControlState returns a nested getter,
            // which gives a two-level tree: the main window, then its dock splitters.
            return dataType switch
            {
                MainWindowStateElem.Maximized => _setter.Maximized,
                MainWindowStateElem.Top => _setter.Top,
                MainWindowStateElem.Left => _setter.Left,
                MainWindowStateElem.Height => _setter.Height,
                MainWindowStateElem.Width => _setter.Width,
                MainWindowStateElem.DockControlState => new DockControlStateElemGetterFromSetterV1(_setter.DockControlStateElemSetter),
                _ => throw new DataSerializationException($"{nameof(MainWindowStateElemGetterFromSetterV1)} does not support {dataType}."),
            };
        }
    }

    /// <summary>
    /// 既に保持されているアプリケーションの状態に含まれるウィンドウ メイン ウィンドウを構成する各ドック領域のスプリッタの位置を表す状態を外部から取得するために使われる <see cref="IDataGetter{TDataType}"/> 実体クラス。
    /// </summary>
    /// <remarks>
    /// このクラスはライブラリ外部に公開されるべきではない。このクラスを外部に公開すると、シリアライズ対象が同じながらも外部の設定を初期値として使用したデシリアライズが実施できなくなる可能性がある。
    /// </remarks>
    private sealed class DockControlStateElemGetterFromSetterV1
        : IDataGetter<DockControlStateElem>
    {
        /// <summary>
        /// Setter holding the splitter positions of the main window's dock areas. This getter is a
        /// leaf and creates no children.
        /// </summary>
        private readonly IDockControlStateElemSetter _setter;

        /// <summary>
        /// 新しいインスタンスを構築する。
        /// </summary>
        /// <param name="setter">v1.5 以前に保持されていたアプリケーションの状態を表示するウィンドウのメイン ウィンドウのドック領域の状態を構成する要素としてアクティブに保持されているデータにアクセスできる <see cref="IDockControlStateElemSetter"/> インスタンスを指定する。</param>
        /// <exception cref="ArgumentNullException">引数 <paramref name="setter"/> が null 参照だった場合にその旨の例外が発生する。</exception>
        public DockControlStateElemGetterFromSetterV1(IDockControlStateElemSetter setter)
        {
            // Null is rejected when the main window getter handles its DockControlState key.
            _setter = setter ?? throw new ArgumentNullException(nameof(setter));
        }

        /// <inheritdoc/>
        public object Get(DockControlStateElem dataType)
        {
            // Four distances, one each for the bottom, top, left and right splitters, each passed
            // through as the setter holds it. Other keys throw.
            return dataType switch
            {
                DockControlStateElem.BottomSplitterDistance => _setter.BottomSplitterDistance,
                DockControlStateElem.TopSplitterDistance => _setter.TopSplitterDistance,
                DockControlStateElem.LeftSplitterDistance => _setter.LeftSplitterDistance,
                DockControlStateElem.RightSplitterDistance => _setter.RightSplitterDistance,
                _ => throw new DataSerializationException($"{nameof(DockControlStateElemGetterFromSetterV1)} does not support {dataType}."),
            };
        }
    }

    /// <summary>
    /// 既に保持されているアプリケーションの状態に含まれるプロジェクトの情報を外部から取得するために使われる <see cref="IDataGetter{TDataType}"/> 実体クラス。
    /// </summary>
    /// <remarks>
    /// このクラスはライブラリ外部に公開されるべきではない。このクラスを外部に公開すると、シリアライズ対象が同じながらも外部の設定を初期値として使用したデシリアライズが実施できなくなる可能性がある。
    /// </remarks>
    private sealed class ProjectInformationElemGetterFromSetterV1
       : IDataGetter<ProjectInformationElem>
    {
        /// <summary>
        /// Project setter. The same class serves the single last-used project and every element of
        /// the used-project list.
        /// </summary>
        private readonly IProjectInformationElemSetter _setter;

        /// <summary>
        /// 新しいインスタンスを構築する。
        /// </summary>
        /// <param name="setter">アプリケーションの状態に含まれるプロジェクトの情報を構成する要素としてアクティブに保持されているデータにアクセスできる <see cref="IProjectInformationElemSetter"/> インスタンスを指定する。</param>
        /// <exception cref="ArgumentNullException">引数 <paramref name="setter"/> が null 参照だった場合にその旨の例外が発生する。</exception>
        public ProjectInformationElemGetterFromSetterV1(IProjectInformationElemSetter setter)
        {
            // For the used-project list, a null element stops the whole array at this constructor.
            // For the last-used project, a null setter is reported when that key is requested.
            _setter = setter ?? throw new ArgumentNullException(nameof(setter));
        }

        /// <inheritdoc/>
        public object Get(ProjectInformationElem dataType)
        {
            // Only the project file path is exposed. It is returned as stored, without
            // normalization or any check that the file exists.
            return dataType switch
            {
                ProjectInformationElem.ProjectFilePath => _setter.ProjectFilePath,
                _ => throw new DataSerializationException($"{nameof(ProjectInformationElemGetterFromSetterV1)} does not support {dataType}."),
            };
        }
    }

    /// <summary>
    /// 既に保持されているアプリケーションの状態に含まれる Undo/Redo バッファ アプリケーションの状態を外部から取得するために使われる <see cref="IDataGetter{TDataType}"/> 実体クラス。
    /// </summary>
    /// <remarks>
    /// このクラスはライブラリ外部に公開されるべきではない。このクラスを外部に公開すると、シリアライズ対象が同じながらも外部の設定を初期値として使用したデシリアライズが実施できなくなる可能性がある。
    /// </remarks>
    private sealed class UndoBufferStateElemGetterFromSetterV1
       : IDataGetter<UndoBufferStateElem>
    {
        /// <summary>
        /// Undo/Redo buffer setter. It is shared by both state formats through the V1 and current
        /// root getters.
        /// </summary>
        private readonly IUndoBufferStateElemSetter _setter;

        /// <summary>
        /// 新しいインスタンスを構築する。
        /// </summary>
        /// <param name="setter">v1.5 以前に保持されていたアプリケーションの状態を表示するウィンドウの Undo/Redo バッファの状態を構成する要素としてアクティブに保持されているデータにアクセスできる <see cref="IUndoBufferStateElemSetter"/> インスタンスを指定する。</param>
        /// <exception cref="ArgumentNullException">引数 <paramref name="setter"/> が null 参照だった場合にその旨の例外が発生する。</exception>
        public UndoBufferStateElemGetterFromSetterV1(IUndoBufferStateElemSetter setter)
        {
            // Null is rejected when a state getter handles the UndoBufferState key.
            _setter = setter ?? throw new ArgumentNullException(nameof(setter));
        }

        /// <inheritdoc/>
        public object Get(UndoBufferStateElem dataType)
        {
            // Returns two limits, a global maximum and a per-key maximum, independently of each
            // other. Nothing here checks their relation or their signs.
            return dataType switch
            {
                UndoBufferStateElem.GlobalMaximumUndoBufferSize => _setter.GlobalMaximumUndoBufferSize,
                UndoBufferStateElem.MaximumUndoBufferSizePerKey => _setter.MaximumUndoBufferSizePerKey,
                _ => throw new DataSerializationException($"{nameof(UndoBufferStateElemGetterFromSetterV1)} does not support {dataType}."),
            };
        }
    }

    /// <summary>
    /// 既に保持されているアプリケーションの状態に含まれるツリー アイテムの状態を外部から取得するために使われる <see cref="IDataGetter{TDataType}"/> 実体クラス。
    /// </summary>
    /// <remarks>
    /// このクラスはライブラリ外部に公開されるべきではない。このクラスを外部に公開すると、シリアライズ対象が同じながらも外部の設定を初期値として使用したデシリアライズが実施できなくなる可能性がある。
    /// </remarks>
    private sealed class TreeItemStateElemGetterFromSetterV1
       : IDataGetter<TreeItemStateElem>
    {
        /// <summary>
        /// Setter for the workspace tree's item state. Its one value is read on each Get.
        /// </summary>
        private readonly ITreeItemStateElemSetter _setter;

        /// <summary>
        /// 新しいインスタンスを構築する。
        /// </summary>
        /// <param name="setter">v1.5 以前に保持されていたアプリケーションの状態を表示するウィンドウのワークスペース ツリー パネルの状態を構成する要素としてアクティブに保持されているデータにアクセスできる <see cref="ITreeItemStateElemSetter"/> インスタンスを指定する。</param>
        /// <exception cref="ArgumentNullException">引数 <paramref name="setter"/> が null 参照だった場合にその旨の例外が発生する。</exception>
        public TreeItemStateElemGetterFromSetterV1(ITreeItemStateElemSetter setter)
        {
            // Null is rejected when a state getter handles the TreeItemState key.
            _setter = setter ?? throw new ArgumentNullException(nameof(setter));
        }

        /// <inheritdoc/>
        public object Get(TreeItemStateElem dataType)
        {
            // Only MaxCount is mapped. This is the tree item enum's own MaxCount, distinct from
            // the log panel's member of the same name.
            return dataType switch
            {
                TreeItemStateElem.MaxCount => _setter.MaxCount,
                _ => throw new DataSerializationException($"{nameof(TreeItemStateElemGetterFromSetterV1)} does not support {dataType}."),
            };
        }
    }

    /// <summary>
    /// 既に保持されているアプリケーションの状態に含まれるログ パネルの状態を外部から取得するために使われる <see cref="IDataGetter{TDataType}"/> 実体クラス。
    /// </summary>
    /// <remarks>
    /// このクラスはライブラリ外部に公開されるべきではない。このクラスを外部に公開すると、シリアライズ対象が同じながらも外部の設定を初期値として使用したデシリアライズが実施できなくなる可能性がある。
    /// </remarks>
    private sealed class LogPanelStateElemGetterFromSetterV1
       : IDataGetter<LogPanelStateElem>
    {
        /// <summary>
        /// Log panel setter. It is kept by reference, so later changes to its count are visible.
        /// </summary>
        private readonly ILogPanelStateElemSetter _setter;

        /// <summary>
        /// 新しいインスタンスを構築する。
        /// </summary>
        /// <param name="setter">v1.5 以前に保持されていたアプリケーションの状態を表示するウィンドウのログ パネルの状態を構成する要素としてアクティブに保持されているデータにアクセスできる <see cref="ILogPanelStateElemSetter"/> インスタンスを指定する。</param>
        /// <exception cref="ArgumentNullException">引数 <paramref name="setter"/> が null 参照だった場合にその旨の例外が発生する。</exception>
        public LogPanelStateElemGetterFromSetterV1(ILogPanelStateElemSetter setter)
        {
            // Null is rejected when a state getter handles the LogPanelState key.
            _setter = setter ?? throw new ArgumentNullException(nameof(setter));
        }

        /// <inheritdoc/>
        public object Get(LogPanelStateElem dataType)
        {
            // Returns the log panel's MaxCount as the setter holds it. Every other key throws
            // DataSerializationException.
            return dataType switch
            {
                LogPanelStateElem.MaxCount => _setter.MaxCount,
                _ => throw new DataSerializationException($"{nameof(LogPanelStateElemGetterFromSetterV1)} does not support {dataType}."),
            };
        }
    }

    /// <summary>
    /// 既に保持されているアプリケーションの状態に含まれるパッケージ ソースの状態を外部から取得するために使われる <see cref="IDataGetter{TDataType}"/> 実体クラス。
    /// </summary>
    /// <remarks>
    /// このクラスはライブラリ外部に公開されるべきではない。このクラスを外部に公開すると、シリアライズ対象が同じながらも外部の設定を初期値として使用したデシリアライズが実施できなくなる可能性がある。
    /// </remarks>
    private sealed class PackageSourceStateElemGetterFromSetterV1
       : IDataGetter<AppStateV1.PackageSourceStateElem>
    {
        /// <summary>
        /// Package source setter from the V1 namespace. Only the pre-v1.5 state getter constructs
        /// this class.
        /// </summary>
        private readonly AppStateV1.IPackageSourceStateElemSetter _setter;

        /// <summary>
        /// 新しいインスタンスを構築する。
        /// </summary>
        /// <param name="setter">v1.5 以前に保持されていたアプリケーションの状態を表示するウィンドウのパッケージ ソースの状態を構成する要素としてアクティブに保持されているデータにアクセスできる <see cref="AppStateV1.IPackageSourceStateElemSetter"/> インスタンスを指定する。</param>
        /// <exception cref="ArgumentNullException">引数 <paramref name="setter"/> が null 参照だった場合にその旨の例外が発生する。</exception>
        public PackageSourceStateElemGetterFromSetterV1(AppStateV1.IPackageSourceStateElemSetter setter)
        {
            // Null is rejected when the V1 state getter handles PackageSourceState.
            _setter = setter ?? throw new ArgumentNullException(nameof(setter));
        }

        /// <inheritdoc/>
        public object Get(AppStateV1.PackageSourceStateElem dataType)
        {
            // Only Name and IncludePrerelease exist in this format. A serializer asking this
            // getter for a field added later gets DataSerializationException rather than a default
            // value.
            return dataType switch
            {
                AppStateV1.PackageSourceStateElem.Name => _setter.Name,
                AppStateV1.PackageSourceStateElem.IncludePrerelease => _setter.IncludePrerelease,
                _ => throw new DataSerializationException($"{nameof(PackageSourceStateElemGetterFromSetterV1)} does not support {dataType}."),
            };
        }
    }

    /// <summary>
    /// 既に保持されているアプリケーションの状態を外部から取得するために使われる <see cref="IDataGetter{TDataType}"/> 実体クラス。
    /// </summary>
    /// <remarks>
    /// このクラスはライブラリ外部に公開されるべきではない。このクラスを外部に公開すると、シリアライズ対象が同じながらも外部の設定を初期値として使用したデシリアライズが実施できなくなる可能性がある。
    /// </remarks>
    private sealed class AppStateElemGetterFromSetterCurrent
       : IDataGetter<AppStateElem>
    {
        /// <summary>
        /// Current-format root state setter. Each Get reaches through it to the child that the key
        /// names.
        /// </summary>
        private readonly IAppStateElemSetter _setter;

        /// <summary>
        /// 新しいインスタンスを構築する。
        /// </summary>
        /// <param name="setter">現在利用可能なファイルフォーマットに対応したアプリケーションの状態を表示するウィンドウの要素としてアクティブに保持されているデータにアクセスできる <see cref="IAppStateElemSetter"/> インスタンスを指定する。</param>
        /// <exception cref="ArgumentNullException">引数 <paramref name="setter"/> が null 参照だった場合にその旨の例外が発生する。</exception>
        public AppStateElemGetterFromSetterCurrent(IAppStateElemSetter setter)
        {
            // Null is rejected here, which is how CreateAppStateCurrentGetter reports a null
            // argument.
            _setter = setter ?? throw new ArgumentNullException(nameof(setter));
        }

        /// <inheritdoc/>
        public object Get(AppStateElem dataType)
        {
            // Uses the same keys and child getters as the V1 state getter, apart from
            // PackageSourceState, which is routed to the current package source getter with its
            // extra flags. MainWindow, LastUsedProject, UsedProject, UndoBufferState,
            // TreeItemState and LogPanelState reuse the V1 getter classes unchanged. UsedProject
            // yields an array in collection order, and an empty array when the collection is
            // empty.
            return dataType switch
            {
                AppStateElem.DataInformation => new DataInformationElemGetter(_setter.DataInformationElemSetter.CreatedDateTime, _setter.DataInformationElemSetter.FileType),
                AppStateElem.MainWindow => new MainWindowStateElemGetterFromSetterV1(_setter.MainWindowStateElemSetter),
                AppStateElem.LastUsedProject => new ProjectInformationElemGetterFromSetterV1(_setter.LastUsedProjectElemSetter),
                AppStateElem.UsedProject => _setter.ProjectInformationElemSetters.Select(x => new ProjectInformationElemGetterFromSetterV1(x)).ToArray(),
                AppStateElem.UndoBufferState => new UndoBufferStateElemGetterFromSetterV1(_setter.UndoBufferStateElemSetter),
                AppStateElem.TreeItemState => new TreeItemStateElemGetterFromSetterV1(_setter.TreeItemStateElemSetter),
                AppStateElem.LogPanelState => new LogPanelStateElemGetterFromSetterV1(_setter.LogPanelStateElemSetter),
                AppStateElem.PackageSourceState => new PackageSourceStateElemGetterFromSetterCurrent(_setter.PackageSourceStateElemSetter),
                _ => throw new DataSerializationException($"{nameof(AppStateElemGetterFromSetterCurrent)} does not support {dataType}."),
            };
        }
    }

    /// <summary>
    /// 既に保持されているアプリケーションの状態に含まれるパッケージ ソースの状態を外部から取得するために使われる <see cref="IDataGetter{TDataType}"/> 実体クラス。
    /// </summary>
    /// <remarks>
    /// このクラスはライブラリ外部に公開されるべきではない。このクラスを外部に公開すると、シリアライズ対象が同じながらも外部の設定を初期値として使用したデシリアライズが実施できなくなる可能性がある。
    /// </remarks>
    private sealed class PackageSourceStateElemGetterFromSetterCurrent
       : IDataGetter<PackageSourceStateElem>
    {
        /// <summary>
        /// Current-format package source setter. It is read lazily, like every other child setter
        /// in this factory.
        /// </summary>
        private readonly IPackageSourceStateElemSetter _setter;

        /// <summary>
        /// 新しいインスタンスを構築する。
        /// </summary>
        /// <param name="setter">現在利用可能なファイルフォーマットに対応したアプリケーションの状態を表示するウィンドウのパッケージ ソースの状態を構成する要素としてアクティブに保持されているデータにアクセスできる <see cref="IPackageSourceStateElemSetter"/> インスタンスを指定する。</param>
        /// <exception cref="ArgumentNullException">引数 <paramref name="setter"/> が null 参照だった場合にその旨の例外が発生する。</exception>
        public PackageSourceStateElemGetterFromSetterCurrent(IPackageSourceStateElemSetter setter)
        {
            // Null is rejected when the current state getter handles PackageSourceState.
            _setter = setter ?? throw new ArgumentNullException(nameof(setter));
        }

        /// <inheritdoc/>
        public object Get(PackageSourceStateElem dataType)
        {
            // Returns four values, each read live from the setter: the two fields shared with the
            // V1 format, plus IncludeIncompatible and IncludeUninstalled. Any other key throws,
            // with a message naming this class.
            return dataType switch
            {
                PackageSourceStateElem.Name => _setter.Name,
                PackageSourceStateElem.IncludePrerelease => _setter.IncludePrerelease,
                PackageSourceStateElem.IncludeIncompatible => _setter.IncludeIncompatible,
                PackageSourceStateElem.IncludeUninstalled => _setter.IncludeUninstalled,
                _ => throw new DataSerializationException($"{nameof(PackageSourceStateElemGetterFromSetterCurrent)} does not support {dataType}."),
            };
        }
    }
}
