/*
 * Contracts of the word database, which stores names and comments of project objects as a tree of
 * nodes. Reads come back in three shapes: plain rows, rows with a full name path, and
 * id-parent-attribute triples, while ITreeDataTableParameter carries one node to write.
 * IWordDBService replaces, searches, renames, re-comments and deletes nodes; every member is
 * asynchronous with an optional cancellation token, and most searches are filtered by an array of
 * NodeAttributeType.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Design.ORiN3.Configurator.Model.Data.Project.WordDB
{
    /// <summary>
    /// A row of the word database.
    /// </summary>
    public interface IWordDBRecordData
    {
        string Id { get; }
        string Name { get; }
        /// <summary>
        /// Attribute is a string in the read rows, unlike the NodeAttributeType used by
        /// IIdAttributeData and ITreeDataTableParameter.
        /// </summary>
        string Attribute { get; }
        string Comment { get; }
    }

    /// <summary>
    /// A row of the word database with the full name (path of names from the root).
    /// </summary>
    public interface IWordDBFullNameRecordData
    {
        string Id { get; }
        string FullName { get; }
        string Name { get; }
        string Attribute { get; }
        string Comment { get; }
    }

    /// <summary>
    /// Id, parent id and attribute of a node.
    /// </summary>
    public interface IWordDBIdInfo
    {
        string Id { get; }
        /// <summary>
        /// ParentId is not nullable here, while ITreeDataTableParameter.ParentId is.
        /// </summary>
        string ParentId { get; }
        string Attribute { get; }
    }

    /// <summary>
    /// Id and attribute of a node.
    /// </summary>
    public interface IIdAttributeData
    {
        string Id { get; }
        NodeAttributeType Attribute { get; }
    }

    /// <summary>
    /// Values of one node to write.
    /// </summary>
    public interface ITreeDataTableParameter
    {
        string Id { get; }
        /// <summary>
        /// Nullable, so a node can be written without a parent, as the ReplaceNodeAsync overload
        /// without parentId also allows.
        /// </summary>
        string? ParentId { get; }
        string Name { get; }
        NodeAttributeType Attribute { get; }
        string Comment { get; }
    }

    /// <summary>
    /// Word database of the names and comments of the objects of the current project.
    /// </summary>
    public interface IWordDBService
    {
        Task<int> ReplaceNodesAsync(IEnumerable<ITreeDataTableParameter> parameters, CancellationToken cancellationToken = default);
        /// <summary>
        /// Single-node forms of ReplaceNodesAsync; this one sets the parent, and the next overload
        /// leaves it out.
        /// </summary>
        Task<int> ReplaceNodeAsync(string id, string parentId, string name, NodeAttributeType attribute, string comment, CancellationToken cancellationToken = default);
        Task<int> ReplaceNodeAsync(string id, string name, NodeAttributeType attribute, string comment, CancellationToken cancellationToken = default);
        Task<string[]> FindFullNameAsync(string word, NodeAttributeType[] attributeTypes, CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns an array, so one full name can resolve to zero or more id and attribute pairs.
        /// </summary>
        Task<IIdAttributeData[]> FindIdAndAttributeByNameAsync(string fullName, CancellationToken cancellationToken = default);
        Task<IWordDBFullNameRecordData[]> FindFullNameRecordByIdAsync(string id, NodeAttributeType[] attributeTypes, CancellationToken cancellationToken = default);
        Task<IWordDBFullNameRecordData[]> FindFullNameRecordByNameAsync(string word, NodeAttributeType[] attributeTypes, CancellationToken cancellationToken = default);
        Task<IWordDBFullNameRecordData[]> FindFullNameRecordByCommentAsync(string word, NodeAttributeType[] attributeTypes, CancellationToken cancellationToken = default);
        Task<IWordDBRecordData[]> FindRecordByParentIdAndNameAsync(string parentId, string word, NodeAttributeType[] attributeTypes, CancellationToken cancellationToken = default);
        /// <summary>
        /// Takes several names in one call, with a single attribute filter array shared by all of
        /// them.
        /// </summary>
        Task<IWordDBFullNameRecordData[]> FindFullNameRecordByNamesAsync(string[] names, NodeAttributeType[] attributeTypes, CancellationToken cancellationToken = default);
        Task<IWordDBRecordData[]> FindRecordByParentIdAsync(string parentId, NodeAttributeType[] attributeTypes, CancellationToken cancellationToken = default);
        Task<IWordDBRecordData[]> FindRecordByIdAsync(string id, NodeAttributeType[] attributeTypes, CancellationToken cancellationToken = default);
        /// <summary>
        /// Returns a Task like the other members despite lacking the Async suffix, and takes one
        /// attribute rather than an array.
        /// </summary>
        Task<IWordDBIdInfo[]> FindParentIdAndAttributesByChildIdAndAttribute(string id, NodeAttributeType attribute, CancellationToken cancellationToken = default);
        Task<int> UpdateNameAsync(string id, string name, NodeAttributeType attribute, CancellationToken cancellationToken = default);
        Task<int> UpdateCommentAsync(string id, string comment, NodeAttributeType attribute, CancellationToken cancellationToken = default);
        /// <summary>
        /// The parameterless overload takes no id filter, unlike the next one, which names id and
        /// attribute pairs.
        /// </summary>
        Task DeleteNodesAsync(CancellationToken cancellationToken = default);
        Task DeleteNodesAsync(IEnumerable<(string id, NodeAttributeType attribute)> ids, CancellationToken cancellationToken = default);
        /// <summary>
        /// Deletion of a single node by id comes with or without the attribute.
        /// </summary>
        Task<int> DeleteNodeAsync(string id, NodeAttributeType attribute, CancellationToken cancellationToken = default);
        Task<int> DeleteNodeAsync(string id, CancellationToken cancellationToken = default);
    }
}
