/*
 * Builds the docking data objects: dock states for each show style, show-action data, column
 * information, floating-window data and data-ID entries. Every DockState factory rebuilds the
 * incoming dataIds into a new list of cloned elements. Each also constructs the state with the
 * injected messenger and the given view-model type. The four style-specific factories build a
 * fresh ShowActionData whose Type matches their style, while CreateDockState takes one from the
 * caller.
 */
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data.Creator;
using Galvolix.CommonUtilities.Windows.Docking.Models.Types;
using CommunityToolkit.Mvvm.Messaging;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Models.Data.Creator;

internal class DockingDataCreator : IDockingDataCreator
{
    /// <summary>
    /// The single messenger handed to every DockState this creator builds, so all of them share it.
    /// </summary>
    private readonly IMessenger _messenger;

    public DockingDataCreator(IMessenger messenger)
    {
        _messenger = messenger;
    }

    /// <summary>
    /// ドッキングアイテムのビューモデルのデータクラスを作成する
    /// </summary>
    /// <param name="viewModelType">ビューモデルの型</param>
    /// <param name="id">ビューモデルのID</param>
    /// <param name="targetId">整列対象ビューモデルのID</param>
    /// <param name="dataIds">Dockzest.Window.DockItem.Dataにセットする値</param>
    /// <param name="dockPosition">ドッキングアイテムの配置位置</param>
    /// <param name="showActionData">ドッキングアイテムの整列で使用した情報のデータクラス</param>
    /// <param name="selectedType">ドッキングアイテム選択の種類</param>
    /// <returns>ドッキングアイテムのビューモデルのデータクラス</returns>
    public IDockState CreateDockState(Type viewModelType, Guid id, Guid targetId, IList<IDataIdInformation> dataIds,
        DockPositionType dockPosition, IShowActionData showActionData, SelectedType selectedType)
    {
        // Only this factory calls SetId; the style-specific factories leave Id at whatever
        // DockState sets by itself.
        var result = new DockState(_messenger, viewModelType);
        result.SetId(id);
        result.SetTargetId(targetId);

        // A new list of Clone results, so adding or removing entries in the caller's list does not
        // affect the state; an empty input yields an empty list, and a null one throws at the
        // foreach.
        var dataIdList = new List<IDataIdInformation>();
        foreach (var item in dataIds)
        {
            dataIdList.Add(item.Clone());
        }

        result.SetDataIds(dataIdList);
        result.SetDockPosition(dockPosition);
        // Stored as passed; unlike dataIds, no Clone is made here.
        result.SetShowActionData(showActionData);
        result.SetSelectedType(selectedType);

        return result;
    }

    /// <summary>
    /// ドッキングアイテムファイルの配置位置を指定して作成する場合のデータクラスを作成する
    /// </summary>
    /// <param name="viewModelType">ビューモデルの型</param>
    /// <param name="dataIds">Dockzest.Window.DockItem.Dataにセットする値</param>
    /// <param name="dockPosition">ドッキングアイテムの配置位置</param>
    /// <param name="showMethod">ドッキングアイテムの表示方法</param>
    /// <returns>ドッキングアイテムのビューモデルのデータクラス</returns>
    public IDockState CreateDockPositionDockState(Type viewModelType, IList<IDataIdInformation> dataIds,
        DockPositionType dockPosition, DockItemShowMethodType showMethod)
    {
        // Only Type, DockPosition and ShowMethod are set on this show-action data; Source, Target,
        // Side, Size, Index and floating data are not touched.
        var showActionData = new ShowActionData();

        // No TargetId is set, because this style places the item by position alone.
        var result = new DockState(_messenger, viewModelType);

        var dataIdList = new List<IDataIdInformation>();
        foreach (var item in dataIds)
        {
            dataIdList.Add(item.Clone());
        }

        result.SetDataIds(dataIdList);
        result.SetDockPosition(dockPosition);

        // dockPosition is recorded on both the state and its show-action data.
        showActionData.SetType(ShowActionType.Position);
        showActionData.SetDockPosition(dockPosition);
        showActionData.SetShowMethod(showMethod);
        showActionData.SetDockPosition(dockPosition);

        result.SetShowActionData(showActionData);

        return result;
    }

    /// <summary>
    /// ドッキングアイテムをフローティングウインドウに表示する場合のデータクラスを作成する
    /// </summary>
    /// <param name="viewModelType">ビューモデルの型</param>
    /// <param name="dataIds">Dockzest.Window.DockItem.Dataにセットする値</param>
    /// <param name="showMethod">ドッキングアイテムの表示方法</param>
    /// <param name="left">X座標</param>
    /// <param name="top">Y座標</param>
    /// <param name="width">幅</param>
    /// <param name="height">高さ</param>
    /// <param name="groupNo">グループ番号</param>
    /// <returns>ドッキングアイテムのビューモデルのデータクラス</returns>
    public IDockState CreateFloatingDockState(Type viewModelType,
        IList<IDataIdInformation> dataIds,
        DockItemShowMethodType showMethod,
        double left, double top, double width, double height, int groupNo)
    {
        // Floating style: the position is forced to DockPositionType.Floating on both the state
        // and the show-action data, regardless of caller input.
        var showActionData = new ShowActionData();

        var result = new DockState(_messenger, viewModelType);

        var dataIdList = new List<IDataIdInformation>();
        foreach (var item in dataIds)
        {
            dataIdList.Add(item.Clone());
        }

        result.SetDataIds(dataIdList);
        result.SetDockPosition(DockPositionType.Floating);

        showActionData.SetType(ShowActionType.Floating);
        showActionData.SetDockPosition(DockPositionType.Floating);
        showActionData.SetShowMethod(showMethod);

        // Parameters are reordered by name for CreateFloatingData. For example, left 10, top 20,
        // width 300 and height 200 become CreateFloatingData(200, 300, 20, 10, groupNo).
        showActionData.SetFloatingData(CreateFloatingData(height, width, top, left, groupNo));

        result.SetShowActionData(showActionData);


        return result;
    }

    /// <summary>
    /// ドッキングアイテムをタブ表示に表示する場合のデータクラスを作成する
    /// </summary>
    /// <param name="viewModelType">ビューモデルの型</param>
    /// <param name="dataIds">Dockzest.Window.DockItem.Dataにセットする値</param>
    /// <param name="dockPosition">ドッキングアイテムの配置位置</param>
    /// <param name="showMethod">ドッキングアイテムの表示方法</param>
    /// <param name="targetId">整列対象ビューモデルのID</param>
    /// <param name="index">表示位置</param>
    /// <returns>ドッキングアイテムのビューモデルのデータクラス</returns>
    public IDockState CreateTabbedDockState(Type viewModelType,
        IList<IDataIdInformation> dataIds,
        DockPositionType dockPosition,
        DockItemShowMethodType showMethod,
        Guid targetId,
        int index)
    {
        // Tabbed style: the TargetId goes on the state and the tab index goes on the show-action
        // data.
        var showActionData = new ShowActionData();

        var result = new DockState(_messenger, viewModelType);

        var dataIdList = new List<IDataIdInformation>();
        foreach (var item in dataIds)
        {
            dataIdList.Add(item.Clone());
        }

        result.SetDataIds(dataIdList);
        result.SetTargetId(targetId);

        result.SetDockPosition(dockPosition);

        showActionData.SetType(ShowActionType.Tabbed);
        showActionData.SetDockPosition(dockPosition);
        showActionData.SetShowMethod(showMethod);
        showActionData.SetIndex(index);

        result.SetShowActionData(showActionData);


        return result;
    }

    /// <summary>
    /// ドッキングアイテムをドッキングPaneに表示する場合のデータクラスを作成する
    /// </summary>
    /// <param name="viewModelType">ビューモデルの型</param>
    /// <param name="dataIds">Dockzest.Window.DockItem.Dataにセットする値</param>
    /// <param name="showMethod">ドッキングアイテムの表示方法</param>
    /// <param name="targetId">整列対象ビューモデルのID</param>
    /// <param name="dockPosition">ドッキングアイテムの配置位置</param>
    /// <param name="side">配置する場所の種類</param>
    /// <param name="size">幅/高さの数値</param>
    /// <param name="sizeType">幅/高さ種類</param>
    /// <param name="isAutoHide">自動的に隠すかどうか(デフォルトFalse)</param>
    /// <returns>ドッキングアイテムのビューモデルのデータクラス</returns>
    public IDockState CreateSideDockState(Type viewModelType,
        IList<IDataIdInformation> dataIds,
        DockItemShowMethodType showMethod,
        Guid targetId,
        DockPositionType dockPosition,
        DockType side,
        double size = 0,
        SplitterUnitType sizeType = SplitterUnitType.Pixel,
        bool isAutoHide = false)
    {
        // Side style: the defaults give a size of 0 in Pixel units with auto-hide off. Side is the
        // show type for which ChangeSizeDockItemBehavior sums chained item sizes.
        var showActionData = new ShowActionData();

        var result = new DockState(_messenger, viewModelType);

        var dataIdList = new List<IDataIdInformation>();
        foreach (var item in dataIds)
        {
            dataIdList.Add(item.Clone());
        }

        result.SetDataIds(dataIdList);
        result.SetTargetId(targetId);
        result.SetDockPosition(dockPosition);

        showActionData.SetType(ShowActionType.Side);
        showActionData.SetDockPosition(dockPosition);
        showActionData.SetShowMethod(showMethod);
        showActionData.SetSize(size);
        showActionData.SetSizeType(sizeType);
        showActionData.SetSide(side);
        showActionData.SetIsAutoHide(isAutoHide);

        result.SetShowActionData(showActionData);


        return result;
    }

    /// <summary>
    /// ドッキングアイテムの整列で使用した情報のデータクラスを作成する
    /// </summary>
    /// <param name="type">整列方法</param>
    /// <param name="source">整列する対象のビューモデルのインデックス</param>
    /// <param name="dockPosition">ドッキングアイテムの配置位置</param>
    /// <param name="showMethod">ドッキングアイテムの表示方法</param>
    /// <param name="target">整列対象のビューモデルのインデックス</param>
    /// <param name="side">ドッキングの配置方法</param>
    /// <param name="size">表示幅/高さ(数値)</param>
    /// <param name="sizeType">表示幅高さデータ単位</param>
    /// <param name="top">Floating.top</param>
    /// <param name="left">Floating.left</param>
    /// <param name="height">Floating.height</param>
    /// <param name="width">Floating.width</param>
    /// <param name="groupNo">Floating.groupNo</param>
    /// <param name="index">タブ順番</param>
    /// <param name="isAutoHide">自動的に隠すかどうか</param>
    /// <returns>ドッキングアイテムの整列で使用した情報のデータクラス</returns>
    public IShowActionData CreateShowActionData(ShowActionType type,
        int source,
        DockPositionType dockPosition,
        DockItemShowMethodType showMethod,
        int target,
        DockType side,
        double size,
        SplitterUnitType sizeType,
        double top,
        double left,
        double height,
        double width,
        int groupNo,
        int index,
        bool isAutoHide)
    {
        // Unlike the style factories, this sets every field, including floating data, whatever the
        // type. Source and target here are int indexes rather than the Guid ids used on DockState.
        var showActionData = new ShowActionData();
        showActionData.SetType(type);
        showActionData.SetSource(source);
        showActionData.SetDockPosition(dockPosition);
        showActionData.SetShowMethod(showMethod);
        showActionData.SetTarget(target);
        showActionData.SetSide(side);
        showActionData.SetSize(size);
        showActionData.SetSizeType(sizeType);
        showActionData.SetFloatingData(CreateFloatingData(height, width, top, left, groupNo));
        showActionData.SetIndex(index);
        showActionData.SetIsAutoHide(isAutoHide);

        return showActionData;
    }

    /// <summary>
    /// DataGridの列情報のクラスを作成する
    /// </summary>
    /// <param name="index">列順</param>
    /// <param name="sizeType">幅高さデータ単位</param>
    /// <param name="width">表示幅数値</param>
    /// <returns>DataGridの列情報のクラス</returns>
    public IColumnInformation CreateColumnInformation(int index, DataGridLengthUnitType sizeType, double width)
    {
        // Each call returns a new column entry holding the order, unit type and width exactly as
        // given.
        var result = new ColumnInformation();
        result.SetIndex(index);
        result.SetSizeType(sizeType);
        result.SetWidth(width);

        return result;
    }

    /// <summary>
    /// Floatingウインドウのデータクラスを作成する
    /// </summary>
    /// <param name="height">高さ</param>
    /// <param name="width">幅</param>
    /// <param name="top">上端からの幅</param>
    /// <param name="left">左端からの幅</param>
    /// <param name="groupNo">グループ番号</param>
    /// <returns>Floatingウインドウのデータクラス</returns>
    public IFloatingData CreateFloatingData(double height, double width, double top, double left, int groupNo)
    {
        // The FloatingData constructor receives height, width, top, left, groupNo in the same
        // order as this method's parameters.
        return new FloatingData(height, width, top, left, groupNo);
    }

    /// <summary>
    /// Dockzest.Window.DockItem.Dataにセットするデータ部分のフィールドを作る
    /// </summary>
    /// <param name="type">Dockzest.Window.DockItem.Dataにセットするデータ型</param>
    /// <param name="id">Dockzest.Window.DockItem.Dataにセットするデータ型のID</param>
    /// <returns>Dockzest.Window.DockItem.Dataにセットするデータ部分のフィールド</returns>
    public IDataIdInformation CreateDataIdInformation(Type type, Guid id)
    {
        // Each call creates a new entry pairing the type with its id.
        return new DataIdInformation(type, id);
    }
}
