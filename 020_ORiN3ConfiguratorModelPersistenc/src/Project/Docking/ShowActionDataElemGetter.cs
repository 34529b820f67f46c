/*
 * Reads one show action's data for serialization, one element kind per Get call. Type, show
 * method, dock position, size type and side are turned into text with ToString, the same form
 * DockStateElemSetter parses its dock position from. Floating-window geometry and group number
 * come from the nested FloatingData. Source, target, size, index and auto-hide are returned as
 * held. Any kind without a case throws DataSerializationException.
 */
using System;

using Galvolix.CommonUtilities.Windows.Docking.Models.Data;

using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking;

using Galvolix.CommonUtilities.IO.Persistence;

namespace ORiN3.Configurator.Model.Persistence.Project.Docking;

public class ShowActionDataElemGetter : IDataGetter<ShowActionDataElem>
{
    private readonly IShowActionData _showActionData;

    /// <summary>
    /// 初期化
    /// </summary>
    public ShowActionDataElemGetter(IShowActionData showActionData)
    {
        // The data object is kept by reference, so each Get reads its current values rather than a
        // snapshot from construction time.
        _showActionData = showActionData ?? throw new ArgumentNullException(nameof(showActionData));
    }

    /// <summary>
    /// 取得する
    /// </summary>
    /// <param name="dataType"></param>
    /// <returns></returns>
    /// <exception cref="DataSerializationException"></exception>
    public object? Get(ShowActionDataElem dataType)
    {
        object tmp;
        switch (dataType)
        {
            case ShowActionDataElem.Type:
                // The null-forgiving operator only silences the nullable warning; the string value
                // itself is stored.
                tmp = _showActionData.Type.ToString()!;
                break;
            case ShowActionDataElem.Source:
                tmp = _showActionData.Source;
                break;
            case ShowActionDataElem.ShowMethodType:
                tmp = _showActionData.ShowMethod.ToString()!;
                break;
            case ShowActionDataElem.DockPositionType:
                tmp = _showActionData.DockPosition.ToString()!;
                break;
            // Every floating case reads through FloatingData, so it must be non-null whenever one
            // of these kinds is requested; these values are returned without conversion to text.
            case ShowActionDataElem.FloatingHeight:
                tmp = _showActionData.FloatingData.Height;
                break;
            case ShowActionDataElem.FloatingWidth:
                tmp = _showActionData.FloatingData.Width;
                break;
            case ShowActionDataElem.FloatingTop:
                tmp = _showActionData.FloatingData.Top;
                break;
            case ShowActionDataElem.FloatingLeft:
                tmp = _showActionData.FloatingData.Left;
                break;
            case ShowActionDataElem.FloatingGroupNo:
                tmp = _showActionData.FloatingData.FloatingGroupNo;
                break;
            case ShowActionDataElem.Target:
                tmp = _showActionData.Target;
                break;
            case ShowActionDataElem.Size:
                tmp = _showActionData.Size;
                break;
            case ShowActionDataElem.SizeType:
                tmp = _showActionData.SizeType.ToString()!;
                break;
            case ShowActionDataElem.Side:
                tmp = _showActionData.Side.ToString()!;
                break;
            case ShowActionDataElem.Index:
                tmp = _showActionData.Index;
                break;
            case ShowActionDataElem.IsAutoHide:
                tmp = _showActionData.IsAutoHide;
                break;
            default:
                // Kinds without a case fail loudly here instead of writing nothing, so new element
                // kinds need a case before they can be saved.
                throw new DataSerializationException($"{nameof(ShowActionDataElemGetter)} does not support {dataType}.");
        }
        return tmp;
    }
}
