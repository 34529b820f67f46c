/*
 * Flattens a tree of ORiN3 project objects into values a persistence writer can read, one node at
 * a time. Each getter holds one node's parent data, id text and object type. Asking it for Items
 * builds a new getter for each direct child, so the writer walks the tree by asking each child the
 * same questions in turn. Five child kinds (Variable, Event, File, Job and Stream) are built
 * without parent data and always report no children.
 */
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;
using System.Collections.Generic;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3
{
    /// <summary>
    /// Holds no state beyond its constructor arguments, so one instance can be asked for the same
    /// element repeatedly and gives an equal result, apart from Items, which builds fresh child
    /// getters on every call.
    /// </summary>
    public class ORiN3ObjectsTreeItemElemGetter : IDataGetter<ORiN3ObjectsTreeItemElem>
    {
        /// <summary>
        /// Null marks a node that has no children. CreateChildrenGetter then returns an empty array
        /// instead of reading any children.
        /// </summary>
        private readonly IORiN3ParentData? _orin3ObjectsParentData;
        private readonly string _id;
        private readonly ORiN3ObjectType _objectType;

        public ORiN3ObjectsTreeItemElemGetter(IORiN3ParentData? orin3ObjectsParentData, string id, ORiN3ObjectType objectType)
        {
            _orin3ObjectsParentData = orin3ObjectsParentData;
            _id = id;
            _objectType = objectType;
        }

        /// <summary>
        /// Returns the id as a string, the object type as the enum value and Items as an object
        /// array of child getters. Any other element throws.
        /// </summary>
        public object? Get(ORiN3ObjectsTreeItemElem dataType)
        {
            object? getter;
            switch (dataType)
            {
                case ORiN3ObjectsTreeItemElem.Id:
                    getter = _id;
                    break;
                case ORiN3ObjectsTreeItemElem.ObjectType:
                    getter = _objectType;
                    break;
                case ORiN3ObjectsTreeItemElem.Items:
                    getter = CreateChildrenGetter();
                    break;
                default:
                    // The exception names both this class and the unsupported element, so a failed
                    // save points to the missing case.
                    throw new ProjectDataSerializationException($"{nameof(ORiN3ObjectsTreeItemElemGetter)} does not support {dataType}.");
            }
            return getter;
        }

        /// <summary>
        /// Builds the child list for one level only. Deeper levels are built lazily when the writer
        /// asks each child getter for its own Items.
        /// </summary>
        private object? CreateChildrenGetter()
        {
            var children = new List<object>();

            // With no parent data the loop is skipped, so the result is an empty array rather than
            // null.
            if (_orin3ObjectsParentData != null)
            {
                foreach (var data in _orin3ObjectsParentData.GetChildren())
                {
                    // The cases are tried top to bottom and the first interface match wins. If a
                    // child implements more than one of these interfaces, moving a case changes
                    // the type written for it.
                    switch (data)
                    {
                        case IORiN3Data orin3Data:
                            {
                                // For the ORiN3, RootObject, Controller and Module cases, the
                                // child is passed as its own parent data, so the walk can descend
                                // beneath it. The id is stored in the standard Guid text form,
                                // which the setter's ToGuid later reads back.
                                children.Add(new ORiN3ObjectsTreeItemElemGetter(orin3Data, orin3Data.Id.ToString(), ORiN3ObjectType.ORiN3));
                                break;
                            }
                        case IORiN3RootObjectData rootObjectData:
                            {
                                children.Add(new ORiN3ObjectsTreeItemElemGetter(rootObjectData, rootObjectData.Id.ToString(), ORiN3ObjectType.RootObject));
                                break;
                            }
                        case IORiN3ControllerData controllerData:
                            {
                                children.Add(new ORiN3ObjectsTreeItemElemGetter(controllerData, controllerData.Id.ToString(), ORiN3ObjectType.Controller));
                                break;
                            }
                        case IORiN3ModuleData moduleData:
                            {
                                children.Add(new ORiN3ObjectsTreeItemElemGetter(moduleData, moduleData.Id.ToString(), ORiN3ObjectType.Module));
                                break;
                            }
                        case IORiN3VariableData variableData:
                            {
                                // Variable, Event, File, Job and Stream children get null parent
                                // data, so each becomes a leaf with an empty Items array.
                                children.Add(new ORiN3ObjectsTreeItemElemGetter(null, variableData.Id.ToString(), ORiN3ObjectType.Variable));
                                break;
                            }
                        case IORiN3EventData eventData:
                            {
                                children.Add(new ORiN3ObjectsTreeItemElemGetter(null, eventData.Id.ToString(), ORiN3ObjectType.Event));
                                break;
                            }
                        case IORiN3FileData fileData:
                            {
                                children.Add(new ORiN3ObjectsTreeItemElemGetter(null, fileData.Id.ToString(), ORiN3ObjectType.File));
                                break;
                            }
                        case IORiN3JobData jobData:
                            {
                                children.Add(new ORiN3ObjectsTreeItemElemGetter(null, jobData.Id.ToString(), ORiN3ObjectType.Job));
                                break;
                            }
                        case IORiN3StreamData streamData:
                            {
                                children.Add(new ORiN3ObjectsTreeItemElemGetter(null, streamData.Id.ToString(), ORiN3ObjectType.Stream));
                                break;
                            }
                        default:
                            // A child of any other type stops the Items request with this
                            // exception, and no partial list is returned.
                            throw new ProjectDataSerializationException($"{nameof(ORiN3ObjectsTreeItemElemGetter)} does not support {data.GetType()}.");

                    }
                }
            }

            // Child getters are returned as object[] in the order GetChildren yielded them, and
            // that order is what gets persisted.
            return children.ToArray();
        }
    }
}
