/*
 * Converts one tree object into a WordDBParameter, with one CaseOf method for each concrete object
 * type. Each method stores its result in RetValue instead of returning it. RetValue stays null
 * until a case method runs, and each call overwrites the previous value, so the caller must read
 * it right after dispatching one object. The container kinds (controller, module, ORiN3, root
 * object) pass their children along in the parameter. The other kinds get an empty child list.
 */
using System;
using System.Collections.Generic;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.WordDB;
using ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.Model.Data.Project.WordDB;

/// <summary>
/// <see cref="IORiN3ObjectData"/>を<see cref="WordDBParameter"/>へ変換
/// </summary>
internal class ORiN3ObjectToWordDBParameterBranch : IORiN3ObjectTypeBranch
{
    /// <summary>
    /// ターゲットの戻り値
    /// </summary>
    internal WordDBParameter? RetValue { get; private set; } = null;

    /// <summary>
    /// コントローラーデータならこのメソッドが実行される
    /// </summary>
    /// <param name="controllerData"></param>
    public void CaseOfController(IORiN3ControllerData controllerData)
    {
        // Children are copied into a new list at conversion time and exposed read-only, so the
        // parameter keeps the child set as it was here even if the controller's own collection
        // changes later.
        RetValue = new WordDBParameter(
            Id: controllerData.Id.ToString(),                               // ID
            Name: controllerData.Name,                                      // 名前
            Attribute: NodeAttributeType.Controller,                        // 属性
            Comment: controllerData.Comment,                                // コメント
            ChildrenDataArray: new List<IORiN3ObjectData>(controllerData.GetChildren()).AsReadOnly()
        );
    }

    /// <summary>
    /// Error-case objects have no WordDBParameter form. The exception propagates to the caller, and
    /// RetValue keeps whatever an earlier call left there, possibly null.
    /// </summary>
    public void CaseOfError(IORiN3ObjectData objectData)
    { 
        // Error
        throw new InvalidOperationException();
    }

    public void CaseOfEvent(IORiN3EventData eventData)
    {
        // Events are leaves. Array.Empty gives a shared zero-length array, so no allocation
        // happens for each leaf and the child list is never null.
        RetValue = new WordDBParameter(
            Id: eventData.Id.ToString(),                                    // ID
            Name: eventData.Name,                                           // 名前
            Attribute: NodeAttributeType.Event,                             // 属性
            Comment: eventData.Comment,                                     // コメント
            ChildrenDataArray: Array.Empty<IORiN3ObjectData>()              // 子供はいない
        );
    }

    public void CaseOfFile(IORiN3FileData fileData)
    {
        // Files are treated as leaves like events, so their ChildrenDataArray is empty rather than
        // null.
        RetValue = new WordDBParameter(
            Id: fileData.Id.ToString(),                                     // ID
            Name: fileData.Name,                                            // 名前
            Attribute: NodeAttributeType.File,                              // 属性
            Comment: fileData.Comment,                                      // コメント
            ChildrenDataArray: Array.Empty<IORiN3ObjectData>()              // 子供はいない
        );
    }

    public void CaseOfJob(IORiN3JobData jobData)
    {
        // Jobs are converted as leaves; only the attribute differs from the event and file cases.
        RetValue = new WordDBParameter(
            Id: jobData.Id.ToString(),                                      // ID
            Name: jobData.Name,                                             // 名前
            Attribute: NodeAttributeType.Job,                               // 属性
            Comment: jobData.Comment,                                       // コメント
            ChildrenDataArray: Array.Empty<IORiN3ObjectData>()              // 子供はいない
        );
    }

    public void CaseOfModule(IORiN3ModuleData moduleData)
    {
        // Modules are containers like controllers, so their children are copied into a read-only
        // list held by the parameter.
        RetValue = new WordDBParameter(
            Id: moduleData.Id.ToString(),                                   // ID
            Name: moduleData.Name,                                          // 名前
            Attribute: NodeAttributeType.Module,                            // 属性
            Comment: moduleData.Comment,                                    // コメント
            ChildrenDataArray: new List<IORiN3ObjectData>(moduleData.GetChildren()).AsReadOnly()
        );
    }


    /// <summary>
    /// ORiN3データならこのメソッドが実行される
    /// </summary>
    /// <param name="orin3Data"></param>
    public void CaseOfORiN3(IORiN3Data orin3Data)
    {
        // The ORiN3 node also carries a copy of its children. Id is turned into text with
        // ToString, so its string form depends on the Id type's own formatting.
        RetValue = new WordDBParameter(
            Id: orin3Data.Id.ToString(),                                    // ID
            Name: orin3Data.Name,                                           // 名前
            Attribute: NodeAttributeType.ORiN3,                             // 属性
            Comment: orin3Data.Comment,                                     // コメント
            ChildrenDataArray: new List<IORiN3ObjectData>(orin3Data.GetChildren()).AsReadOnly()
        );
    }

    public void CaseOfRootObject(IORiN3RootObjectData rootObjectData)
    {
        // Root objects keep their children in a copied read-only list, the same as the other
        // container kinds.
        RetValue = new WordDBParameter(
            Id: rootObjectData.Id.ToString(),                               // ID
            Name: rootObjectData.Name,                                      // 名前
            Attribute: NodeAttributeType.RootObject,                        // 属性
            Comment: rootObjectData.Comment,                                // コメント
            ChildrenDataArray: new List<IORiN3ObjectData>(rootObjectData.GetChildren()).AsReadOnly()
        );
    }

    public void CaseOfStream(IORiN3StreamData streamData)
    {
        // Streams are leaves and get the shared empty child array.
        RetValue = new WordDBParameter(
            Id: streamData.Id.ToString(),                                   // ID
            Name: streamData.Name,                                          // 名前
            Attribute: NodeAttributeType.Stream,                            // 属性
            Comment: streamData.Comment,                                    // コメント
            ChildrenDataArray: Array.Empty<IORiN3ObjectData>()              // 子供はいない
        );
    }

    public void CaseOfVariable(IORiN3VariableData variableData)
    {
        // Variables are the last leaf case; like the others they pass Name and Comment through
        // unchanged and convert only Id to text.
        RetValue = new WordDBParameter(
            Id: variableData.Id.ToString(),                                 // ID
            Name: variableData.Name,                                        // 名前
            Attribute: NodeAttributeType.Variable,                          // 属性
            Comment: variableData.Comment,                                  // コメント
            ChildrenDataArray: Array.Empty<IORiN3ObjectData>()              // 子供はいない
        );
    }
}
