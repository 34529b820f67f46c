namespace ORiN3.Configurator.Model.Data.Project.WordDB {
    using System;
    
    
    /// <summary>
    ///   厳密に型指定されたリソース クラスです。文字列を検索したりするなどの、リソースを処理します。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Sql {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Sql() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ORiN3.Configurator.Model.Data.Project.WordDB.Sql", typeof(Sql).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての資格情報に対する
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   CREATE VIEW FullNodeData AS
        ///SELECT
        ///	NodeParts.Id,
        ///	(
        ///		WITH RECURSIVE Path(ParentId, Path) AS (
        ///        SELECT ParentId, Name
        ///            FROM NodeParts n
        ///            WHERE n.Id = NodeParts.Id
        ///        UNION ALL 
        ///        SELECT NodeParts.ParentId, n.Name || &apos;/&apos; || p.Path
        ///            FROM NodeParts n INNER JOIN Path p
        ///                ON n.Id = p.ParentId
        ///    )
        ///    SELECT Path
        ///        FROM Path
        ///        WHERE ParentId IS NULL
        ///	) AS FullName,
        ///	NodeParts.Name,
        ///	NodeParts.[Attribute],
        ///	NodeParts.Comment
        ///FROM NodeParts
        ///ORDER BY Id.
        /// </summary>
        internal static string CreateFullNodeDataView {
            get {
                return ResourceManager.GetString("CreateFullNodeDataView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CREATE VIEW NodeParts AS
        ///SELECT
        ///	TreeData.Id,
        ///	ParentInfo.ParentId,
        ///	Name.Name AS Name,
        ///	TreeData.[Attribute] AS [Attribute],
        ///	Comment.Comment AS Comment
        ///from TreeData
        ///LEFT  JOIN (
        ///	SELECT
        ///		Id,
        ///		TreeData.ParentId AS ParentId,
        ///		[Attribute]
        ///	FROM TreeData
        ///	WHERE [Attribute] != 12 and [Attribute] != 13
        ///) AS ParentInfo
        ///ON
        ///	TreeData.Id = ParentInfo.Id AND TreeData.[Attribute] = ParentInfo.[Attribute]
        ///LEFT JOIN (
        ///	SELECT 
        ///		Id, Name, ParentId
        ///	FROM TreeData 
        ///	WHERE [Attribute] = 12
        ///) AS Name
        ///ON TreeData.Id = Name.ParentId
        ///LEFT JOIN (
        ///	SELECT Id, Name AS Comment, ParentId FR [残りの文字列は切り詰められました]; の文字列をローカライズします。
        /// </summary>
        internal static string CreateNodePartsView {
            get {
                return ResourceManager.GetString("CreateNodePartsView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CREATE TABLE IF NOT EXISTS TreeData (
        ///	Id INTEGER NOT NULL,
        ///	ParentId INTEGER,
        ///	[Name] TEXT,
        ///	[Attribute] INTEGER NOT NULL,
        ///	[Comment] TEXT,
        ///	PRIMARY KEY(Id AUTOINCREMENT)
        ///); の文字列をローカライズします。
        /// </summary>
        internal static string CreateTreeDataTable {
            get {
                return ResourceManager.GetString("CreateTreeDataTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///  DELETE FROM 
        ///	TreeData 
        ///WHERE 
        ///	[Attribute] = :Attribute AND
        ///	ParentId = :ParentId AND
        ///    Name = :Name; の文字列をローカライズします。
        /// </summary>
        internal static string DeleteFromTreeDataTable {
            get {
                return ResourceManager.GetString("DeleteFromTreeDataTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///  DELETE FROM 
        ///	TreeData
        ///WHERE 
        ///	Id = :Id; の文字列をローカライズします。
        /// </summary>
        internal static string DeleteFromTreeDataTableById {
            get {
                return ResourceManager.GetString("DeleteFromTreeDataTableById", resourceCulture);
            }
        }
        
        /// <summary>
        ///  DELETE FROM 
        ///	TreeData
        ///WHERE 
        ///	[Attribute] = :Attribute AND
        ///    Id = :Id; の文字列をローカライズします。
        /// </summary>
        internal static string DeleteFromTreeDataTableByIdAndAttribute {
            get {
                return ResourceManager.GetString("DeleteFromTreeDataTableByIdAndAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///  REPLACE INTO
        ///	TreeData(
        ///		Id,
        ///		ParentId,
        ///		[Name],
        ///		[Attribute],
        ///		[Comment]
        ///	)
        ///	VALUES(
        ///		:Id,
        ///		:ParentId,
        ///		:Name,
        ///		:Attribute,
        ///		:Comment
        ///	); の文字列をローカライズします。
        /// </summary>
        internal static string ReplaceTreeDataTable {
            get {
                return ResourceManager.GetString("ReplaceTreeDataTable", resourceCulture);
            }
        }
        
        /// <summary>
        ///  SELECT 
        ///	Id, FullName, Name, Comment
        ///FROM 
        ///	NodeParts
        ///WHERE 
        ///	Attribute = :Attribute AND
        ///	Comment LIKE :Comment
        ///ORDER BY FullName ASC; の文字列をローカライズします。
        /// </summary>
        internal static string SelectFullNameRecordByAttributeAndComment {
            get {
                return ResourceManager.GetString("SelectFullNameRecordByAttributeAndComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///  SELECT 
        ///	Id, FullName, Name, Comment
        ///FROM 
        ///	NodeParts
        ///WHERE 
        ///	Attribute = :Attribute AND
        ///	Name = :Name ESCAPE &apos;$&apos;
        ///ORDER BY FullName ASC; の文字列をローカライズします。
        /// </summary>
        internal static string SelectFullNameRecordByAttributeAndName {
            get {
                return ResourceManager.GetString("SelectFullNameRecordByAttributeAndName", resourceCulture);
            }
        }
        
        /// <summary>
        ///  SELECT 
        ///	Id, FullName, Name, Comment
        ///FROM 
        ///	NodeParts
        ///WHERE 
        ///	Attribute IN (:Attributes) AND
        ///	Name LIKE (&apos;%&apos;||:Name||&apos;%&apos;)
        ///ORDER BY FullName ASC; の文字列をローカライズします。
        /// </summary>
        internal static string SelectFullNameRecordByAttributeAndNames {
            get {
                return ResourceManager.GetString("SelectFullNameRecordByAttributeAndNames", resourceCulture);
            }
        }
        
        /// <summary>
        ///  SELECT 
        ///	Id, FullName, Name, Comment
        ///FROM 
        ///	NodeParts
        ///WHERE 
        ///	Attribute = :Attribute AND
        ///	Id = :Id; の文字列をローカライズします。
        /// </summary>
        internal static string SelectFullNameRecordByIdAndAttribute {
            get {
                return ResourceManager.GetString("SelectFullNameRecordByIdAndAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///  SELECT Id, [Attribute] 
        ///FROM TreeData 
        ///WHERE Name = :Name ESCAPE &apos;$&apos;; の文字列をローカライズします。
        /// </summary>
        internal static string SelectIdAndAttributeByName {
            get {
                return ResourceManager.GetString("SelectIdAndAttributeByName", resourceCulture);
            }
        }
        
        /// <summary>
        ///  SELECT Name FROM TreeData 
        ///WHERE  (:Attribute IS NULL OR Attribute = :Attribute)
        ///	AND  (:Name IS NULL OR Name REGEXP :Name ESCAPE &apos;$&apos;); の文字列をローカライズします。
        /// </summary>
        internal static string SelectNameByAtributeAndRegexpName {
            get {
                return ResourceManager.GetString("SelectNameByAtributeAndRegexpName", resourceCulture);
            }
        }
        
        /// <summary>
        ///  SELECT ParentId, [Attribute]
        ///FROM TreeData 
        ///WHERE Id = :Id AND [Attribute] = :Attribute; の文字列をローカライズします。
        /// </summary>
        internal static string SelectParentIdAndAttributesByChildIdAndAttribute {
            get {
                return ResourceManager.GetString("SelectParentIdAndAttributesByChildIdAndAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///  SELECT 
        ///	Id, ParentId, [Attribute]
        ///FROM 
        ///	TreeData
        ///WHERE 
        ///	Attribute = :Attribute AND
        ///	Id = :Id; の文字列をローカライズします。
        /// </summary>
        internal static string SelectRecordByIdAndAttribute {
            get {
                return ResourceManager.GetString("SelectRecordByIdAndAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///  SELECT 
        ///	NodeParts.Id,FullName, Comment
        ///FROM 
        ///	TreeData
        ///LEFT JOIN 
        ///	NodeParts 
        ///ON 
        ///	NodeParts.Id = TreeData.ParentId
        ///WHERE 
        ///	TreeData.Attribute = :Attribute AND
        ///	TreeData.ParentId = :ParentId; の文字列をローカライズします。
        /// </summary>
        internal static string SelectRecordByParentIdAndAttribute {
            get {
                return ResourceManager.GetString("SelectRecordByParentIdAndAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///  SELECT 
        ///	Id,ParentId, [Attribute]
        ///FROM 
        ///	TreeData
        ///WHERE 
        ///	Attribute = :Attribute AND
        ///	ParentId = :ParentId AND 
        ///	Name = :Name; の文字列をローカライズします。
        /// </summary>
        internal static string SelectRecordByParentIdAttributeAndName {
            get {
                return ResourceManager.GetString("SelectRecordByParentIdAttributeAndName", resourceCulture);
            }
        }
        
        /// <summary>
        ///  UPDATE 
        ///	TreeData
        ///SET 
        ///	Comment = :Comment
        ///WHERE 
        ///	[Attribute] = :Attribute AND
        ///	ParentId = :ParentId AND
        ///    Name = :Name; の文字列をローカライズします。
        /// </summary>
        internal static string UpdateComment {
            get {
                return ResourceManager.GetString("UpdateComment", resourceCulture);
            }
        }
        
        /// <summary>
        ///  UPDATE 
        ///	TreeData
        ///SET 
        ///	Name = :NewName
        ///WHERE 
        ///	[Attribute] = :Attribute AND
        ///	ParentId = :ParentId AND
        ///    Name = :OldName; の文字列をローカライズします。
        /// </summary>
        internal static string UpdateName {
            get {
                return ResourceManager.GetString("UpdateName", resourceCulture);
            }
        }
    }
}
