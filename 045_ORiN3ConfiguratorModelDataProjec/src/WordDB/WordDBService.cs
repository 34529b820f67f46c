/*
 * Keeps an in-memory SQLite word database that mirrors the configurator's object tree, with one
 * row per node holding its id, parent id, name, attribute and comment. The class receives
 * messenger messages for objects that are added, removed, renamed or re-commented, and applies
 * each one as an insert/replace, delete or update on that tree. Search methods turn a fuzzy search
 * word into a regular expression through the injected query builder and check that it compiles.
 * They then fill SQL templates with numbered attribute and name parameters and map each result row
 * to a record object. Every write, apart from the one-argument-set deletes, runs inside its own
 * transaction, and a successful write broadcasts a WordDBUpdatedMessage so listeners can refresh.
 * All state lives on one private connection that is opened and set up in the constructor and
 * released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ORiN3.Configurator.Model.Data.Project.WordDB;
using Galvolix.RegexQuery;
using Design.ORiN3.Configurator.Model.Data.Project.WordDB;
using System.Threading;
using Design.ORiN3.Configurator.Core.Base;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using ORiN3.Configurator.Model.Data.Project.WordDB.Messages;

namespace ORiN3.Configurator.Model.Data.Project.WordDB
{
	/// <summary>
	/// WordDB操作サービス
	/// </summary>
	internal class WordDBService : ObservableRecipientBase, IWordDBService, IDisposable,
		IRecipient<AddWordRootMessage>,
		IRecipient<AddORiN3ObjectWordMessage>,
		IRecipient<RemoveORiN3ObjectWordMessage>,
		IRecipient<RemoteEngineNameChangedMessage>,
		IRecipient<RemoteEngineCommentChangedMessage>,
		IRecipient<RootObjectNameChangedMessage>,
		IRecipient<RootObjectCommentChangedMessage>,
		IRecipient<ControllerNameChangedMessage>,
		IRecipient<ControllerCommentChangedMessage>,
		IRecipient<EventNameChangedMessage>,
		IRecipient<EventCommentChangedMessage>,
		IRecipient<FileNameChangedMessage>,
		IRecipient<FileCommentChangedMessage>,
		IRecipient<JobNameChangedMessage>,
		IRecipient<JobCommentChangedMessage>,
		IRecipient<ModuleNameChangedMessage>,
		IRecipient<ModuleCommentChangedMessage>,
		IRecipient<StreamNameChangedMessage>,
		IRecipient<StreamCommentChangedMessage>,
		IRecipient<VariableNameChangedMessage>,
		IRecipient<VariableCommentChangedMessage>
	{
		#region Dispose周り

		/// <summary>
		/// Set after the first Dispose pass, so that later Dispose calls, or the finalizer running
		/// after an explicit Dispose, do nothing more.
		/// </summary>
		private bool _disposedValue;
		/// <summary>
		/// Dispose処理
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			if (!this._disposedValue)
			{
				// Managed resources are released only on an explicit Dispose; when called from the
				// finalizer with disposing false, the connection and builder are left untouched
				// because they may already have been finalized themselves.
				if (disposing)
				{
					// マネージ状態を破棄します (マネージ オブジェクト)
					this._conn?.Close();
					// Closing and disposing the connection throws away the whole in-memory
					// database. The next step casts the builder directly to IDisposable, so the
					// injected builder must implement that interface, or this cast throws instead
					// of being skipped by the null-conditional.
					this._conn?.Dispose();
					((IDisposable)this._regexQueryBuilder)?.Dispose();
				}

				this._disposedValue = true;
			}
		}

		/// <summary>
		/// The finalizer only marks the instance as disposed; it does not touch the connection or
		/// the builder.
		/// </summary>
		~WordDBService()
		{
			Dispose(disposing: false);
		}

		public void Dispose()
		{
			// このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
			this.Dispose(true);
			// After an explicit Dispose there is nothing left for the finalizer to do, so
			// finalization is suppressed.
			GC.SuppressFinalize(this);
		}

		#endregion

		/// <summary>
		/// The only connection every query and write goes through. Because it points at an
		/// in-memory SQLite database, each service instance starts with empty tables and loses all
		/// its data once the connection is closed.
		/// </summary>
		private readonly SQLiteConnection _conn;
		/// <summary>
		/// Turns a user's fuzzy search word into a regular expression string; CreateRegexQueryAsync
		/// uses it before every regex-based search.
		/// </summary>
		private readonly IRegexQueryBuilder _regexQueryBuilder;

		/// <summary>
		/// Production constructor: it uses the shared weak-reference messenger for sending and
		/// receiving, and a new RegexQueryBuilder for searches.
		/// </summary>
		public WordDBService()
			: this(WeakReferenceMessenger.Default, new RegexQueryBuilder())
		{
		}

		/// <summary>
		/// Injection point for the messenger and builder. The order of steps matters: the
		/// connection must be open before the regex function can be bound to it and before Init can
		/// run commands on it.
		/// </summary>
		internal WordDBService(IMessenger messenger, IRegexQueryBuilder regexQueryBuilder) : base(messenger)
		{
			// With ":memory:", each SQLiteConnection gets its own private database, so no other
			// connection can see these tables.
			this._conn = new SQLiteConnection($"Data Source=:memory:");
			this._conn.Open();

			this._regexQueryBuilder = regexQueryBuilder;

			//　正規表現演算関数クラスをバインド
			BindFunction(this._conn, new RegExpSQLiteFunction());

			//　テーブル初期化
			this.Init();
		}

		/// <summary>
		/// Creates the schema on the fresh in-memory database. Any failure throws out of the
		/// constructor, so a constructed service always has its table and views in place.
		/// </summary>
		private void Init()
		{
			// One command is reused for all three statements, changing only CommandText. They run
			// in order: the tree table first, then the two views.
			using (var cmd = this._conn.CreateCommand())
			{
				//　ツリーテーブル作成
				cmd.CommandText = Sql.CreateTreeDataTable;
				cmd.ExecuteNonQuery();

				//　フルネーム情報を持つビュー作成
				cmd.CommandText = Sql.CreateFullNodeDataView;
				cmd.ExecuteNonQuery();

				//　ノード名内容を分割するビュー作成
				cmd.CommandText = Sql.CreateNodePartsView;
				cmd.ExecuteNonQuery();
			};
		}

		/// <summary>
		/// 指定データベーステーブルを書き込みを行う
		/// </summary>
		/// <param name="parameters">TreeTableに対するパラメーター</param>
		/// <param name="cancellationToken">キャンセル通知に使用する通知</param>
		/// <returns>データベースを変更した行数</returns>
		public async Task<int> ReplaceNodesAsync(IEnumerable<ITreeDataTableParameter> parameters, CancellationToken cancellationToken = default)
		{
			// Holds the sum of rows changed by each statement; it is reset to 0 if anything fails,
			// so callers cannot tell a failure from an empty input.
			var ret = 0;
			// Cancellation while the transaction is starting throws from here, outside the try
			// block, so it reaches the caller instead of being turned into a 0 result.
			using (var transaction = await this._conn.BeginTransactionAsync(cancellationToken).ConfigureAwait(false))
			{
				try
				{
					// A single prepared command text is reused for every parameter set, and the
					// parameters are cleared at the start of each loop pass so values from the
					// previous node don't carry over.
					using (var cmd = this._conn.CreateCommand())
					{
						cmd.CommandText = Sql.ReplaceTreeDataTable;

						foreach (var param in parameters)
						{
							cmd.Parameters.Clear();
							cmd.Parameters.Add(new SQLiteParameter("id", param.Id));
							cmd.Parameters.Add(new SQLiteParameter("parent_id", param.ParentId));
							cmd.Parameters.Add(new SQLiteParameter("name", param.Name));
							// The attribute is stored as the enum member's name. Readers such as
							// FindIdAndAttributeByNameAsync rely on that when they call Enum.Parse
							// on the stored text.
							cmd.Parameters.Add(new SQLiteParameter("attribute", param.Attribute.ToString()));
							cmd.Parameters.Add(new SQLiteParameter("comment", param.Comment));

							// コマンドを実行
							ret += await cmd.ExecuteNonQueryAsync().ConfigureAwait(false);
						}
					}

					// コミット
					await transaction.CommitAsync(cancellationToken).ConfigureAwait(false);

					// The update notice goes out only after a successful commit. An empty
					// parameters sequence still commits, sends this message and returns 0.
					Messenger.Send(new WordDBUpdatedMessage());
				}
				catch (Exception e)
				{
					// Any exception is swallowed; the batch is rolled back as a whole, so either
					// every node in the call is written or none is.
					_ = e;
					// ロールバック
					await transaction.RollbackAsync(cancellationToken).ConfigureAwait(false);
					ret = 0;
				}
			}
			return ret;
		}

		/// <summary>
		/// 指定データベーステーブルを書き込みを行う
		/// </summary>
		/// <param name="id">ノードの位置を特定するID</param>
		/// <param name="parentId">親ノードのID</param>
		/// <param name="name">ノードの名前</param>
		/// <param name="attribute">ノードの属性</param>
		/// <param name="comment">ノードのコメント</param>
		/// <param name="cancellationToken">キャンセル通知に使用する通知</param>
		/// <returns>データベースを変更した行数</returns>
		public Task<int> ReplaceNodeAsync(string id, string parentId, string name, NodeAttributeType attribute, string comment, CancellationToken cancellationToken = default)
		{
			// Adds a child node under parentId by wrapping the values in a one-element batch, so
			// it shares the transaction, rollback and notification behaviour of ReplaceNodesAsync.
			var parameter = new TreeDataTableParameter(id, parentId, name, attribute, comment);
			return ReplaceNodesAsync(new[] { parameter }, cancellationToken);
		}

		/// <summary>
		/// 指定データベーステーブルを書き込みを行う
		/// </summary>
		/// <param name="id">ノードの位置を特定するID</param>
		/// <param name="name">ノードの名前</param>
		/// <param name="attribute">ノードの属性</param>
		/// <param name="comment">ノードのコメント</param>
		/// <param name="cancellationToken">キャンセル通知に使用する通知</param>
		/// <returns>データベースを変更した行数</returns>
		public Task<int> ReplaceNodeAsync(string id, string name, NodeAttributeType attribute, string comment, CancellationToken cancellationToken = default)
		{
			// Same as the overload above, but with a null parent id; the node is stored with no
			// parent, as for a root entry.
			var parameter = new TreeDataTableParameter(id, null, name, attribute, comment);
			return ReplaceNodesAsync(new[] { parameter }, cancellationToken);
		}

		/// <summary>
		/// ワードの名前からフルネームを検索する
		/// </summary>
		/// <param name="word">ワード名※あいまいさや複数検索可能</param>
		/// <param name="attributeTypes">対象の属性を絞るためのフィルタ</param>
		/// <param name="cancellationToken">キャンセル通知に使用する通知</param>
		/// <returns>見つかったフルネーム一覧</returns>
		public async Task<string[]> FindFullNameAsync(string word, NodeAttributeType[] attributeTypes, CancellationToken cancellationToken = default)
		{
			var ret = new List<string>();
			// An empty string comes back when the builder produces no query or the pattern doesn't
			// compile; in that case the method returns an empty array without touching the
			// database.
			var wordQuery = await CreateRegexQueryAsync(word).ConfigureAwait(false);

			if (string.IsNullOrEmpty(wordQuery))
				return Array.Empty<string>();

			using (var cmd = this._conn.CreateCommand())
			{
				// For filters [Controller, Variable] this produces parameters attribute_0 =
				// "Controller" and attribute_1 = "Variable", and the SQL template's placeholder
				// becomes "@attribute_0, @attribute_1". A null attributeTypes array throws
				// NullReferenceException inside GetAttributeParameters.
				var arts = GetAttributeParameters(attributeTypes);
				cmd.CommandText = string.Format(Sql.SelectNameByAtributeAndRegexpName, ParametersToString(arts));
				cmd.Parameters.AddRange(arts);
				// The regex text is passed as a bound parameter rather than being formatted into
				// the SQL, so characters in the pattern can't change the statement.
				cmd.Parameters.Add(new SQLiteParameter("word", wordQuery));
				await ExecuteReadAsync(cmd,
					reader => ret.Add(reader.GetString(0)),
					cancellationToken).ConfigureAwait(false);

			}
			return ret.ToArray();
		}

		/// <summary>
		/// 指定フルネームのIdと属性を検索する
		/// </summary>
		/// <param name="fullName">フルネーム</param>
		/// <param name="cancellationToken">キャンセル通知に使用する通知</param>
		/// <returns>見つかった情報</returns>
		public async Task<IIdAttributeData[]> FindIdAndAttributeByNameAsync(string fullName, CancellationToken cancellationToken = default)
		{
			// Does an exact lookup by full name, with no regex step; every row with that name is
			// returned, so duplicates across attributes all appear.
			var ret = new List<IIdAttributeData>();

			using (var cmd = this._conn.CreateCommand())
			{
				cmd.CommandText = Sql.SelectIdAndAttributeByName;
				cmd.Parameters.Add(new SQLiteParameter("full_name", fullName));
				// Column 1 must hold the exact name of a NodeAttributeType member; any other text
				// makes Enum.Parse throw ArgumentException, which ends the read and propagates to
				// the caller.
				await ExecuteReadAsync(cmd,
					reader => ret.Add(new IdAttributeData(reader.GetString(0), Enum.Parse<NodeAttributeType>(reader.GetString(1)))),
					cancellationToken).ConfigureAwait(false);
			}
			return ret.ToArray();
		}

		/// <summary>
		/// 指定IDでフルネーム情報を検索
		/// </summary>
		/// <param name="id">ID</param>
		/// <param name="attributeTypes">対象属性の絞り込みフィルタ</param>
		/// <param name="cancellationToken">キャンセル通知に使用する通知</param>
		/// <returns>見つかったフルネーム情報</returns>
		public async Task<IWordDBFullNameRecordData[]> FindFullNameRecordByIdAsync(string id, NodeAttributeType[] attributeTypes, CancellationToken cancellationToken = default)
		{
			var ret = new List<IWordDBFullNameRecordData>();

			using (var cmd = this._conn.CreateCommand())
			{
				// Only the attribute list is formatted into the command text; the id itself is
				// always a bound parameter.
				var attrs = GetAttributeParameters(attributeTypes);

				cmd.CommandText = string.Format(Sql.SelectFullNameRecordByIdAndAttribute, ParametersToString(attrs));
				cmd.Parameters.AddRange(attrs);
				cmd.Parameters.Add(new SQLiteParameter("id", id));

				// Columns 0 to 4 are passed in order straight into the record constructor. A NULL
				// in any of them makes GetString throw, so the query must return non-null text for
				// all five.
				await ExecuteReadAsync(cmd,
					reader => ret.Add(new WordDBFullNameRecordData(reader.GetString(0), reader.GetString(1), reader.GetString(2), reader.GetString(3), reader.GetString(4))),
					cancellationToken).ConfigureAwait(false);

			}
			return ret.ToArray();
		}

		/// <summary>
		/// ワードの名前からフルネームを検索する
		/// </summary>
		/// <param name="word">ワード名※あいまいさや複数検索可能</param>
		/// <param name="attributeTypes">対象の属性を絞るためのフィルタ</param>
		/// <param name="cancellationToken">キャンセル通知に使用する通知</param>
		/// <returns>見つかったフルネーム一覧</returns>
		public async Task<IWordDBFullNameRecordData[]> FindFullNameRecordByNameAsync(string word, NodeAttributeType[] attributeTypes, CancellationToken cancellationToken = default)
		{
			var ret = new List<IWordDBFullNameRecordData>();

			// Works like FindFullNameAsync, but returns the full five-column record for each hit
			// instead of only the name.
			var wordQuery = await CreateRegexQueryAsync(word).ConfigureAwait(false);

			if (string.IsNullOrEmpty(wordQuery))
				return Array.Empty<IWordDBFullNameRecordData>();

			using (var cmd = this._conn.CreateCommand())
			{
				var attributeParameters = GetAttributeParameters(attributeTypes);

				cmd.CommandText = string.Format(Sql.SelectFullNameRecordByAttributeAndName, ParametersToString(attributeParameters));
				cmd.Parameters.AddRange(attributeParameters);
				cmd.Parameters.Add(new SQLiteParameter("word", wordQuery));
				await ExecuteReadAsync(cmd,
					reader => ret.Add(new WordDBFullNameRecordData(reader.GetString(0), reader.GetString(1), reader.GetString(2), reader.GetString(3), reader.GetString(4))),
					cancellationToken).ConfigureAwait(false);
			}
			return ret.ToArray();
		}

		/// <summary>
		/// コメント文から一致するフルネーム情報を検索する
		/// </summary>
		/// <param name="word">コメント文※あいまいさや複数検索可能</param>
		/// <param name="attributeTypes">対象の属性を絞るためのフィルタ</param>
		/// <param name="cancellationToken">キャンセル通知に使用する通知</param>
		/// <returns>見つかったフルネーム情報一覧</returns>
		public async Task<IWordDBFullNameRecordData[]> FindFullNameRecordByCommentAsync(string word, NodeAttributeType[] attributeTypes, CancellationToken cancellationToken = default)
		{
			var ret = new List<IWordDBFullNameRecordData>();

			// Uses the same regex preparation as the name searches, but the template matches the
			// pattern against the comment column, so an empty or invalid word still gives an empty
			// array.
			var wordQuery = await CreateRegexQueryAsync(word).ConfigureAwait(false);

			if (string.IsNullOrEmpty(wordQuery))
				return Array.Empty<IWordDBFullNameRecordData>();

			using (var cmd = this._conn.CreateCommand())
			{
				var attributeParameters = GetAttributeParameters(attributeTypes);

				cmd.CommandText = string.Format(Sql.SelectFullNameRecordByAttributeAndComment, ParametersToString(attributeParameters));
				cmd.Parameters.AddRange(attributeParameters);
				cmd.Parameters.Add(new SQLiteParameter("word", wordQuery));
				await ExecuteReadAsync(cmd,
					reader => ret.Add(new WordDBFullNameRecordData(reader.GetString(0), reader.GetString(1), reader.GetString(2), reader.GetString(3), reader.GetString(4))),
					cancellationToken).ConfigureAwait(false);
			}
			return ret.ToArray();
		}

		/// <summary>
		/// 指定親ID下のノードレコードを、ノード名あいまい検索で取得する
		/// </summary>
		/// <param name="parentId">親ノードのID</param>
		/// <param name="word">検索する名前※あいまいさや複数検索可能</param>
		/// <param name="attributeTypes">ノード属性種別</param>
		/// <param name="cancellationToken">キャンセル通知に使用する通知</param>
		/// <returns>属性種別、ノード名、ID情報のレコードデータ</returns>
		public async Task<IWordDBRecordData[]> FindRecordByParentIdAndNameAsync(string parentId, string word, NodeAttributeType[] attributeTypes, CancellationToken cancellationToken = default)
		{
			// Narrows a fuzzy name search to the direct children of parentId and returns the
			// four-column node record for each match.
			var ret = new List<IWordDBRecordData>();
			var wordQuery = await CreateRegexQueryAsync(word).ConfigureAwait(false);

			if (string.IsNullOrEmpty(wordQuery))
				return Array.Empty<IWordDBRecordData>();

			using (var cmd = this._conn.CreateCommand())
			{
				var attributeParameters = GetAttributeParameters(attributeTypes);

				cmd.CommandText = string.Format(Sql.SelectRecordByParentIdAttributeAndName, ParametersToString(attributeParameters));
				// Parameters are bound by name, so parent_id can be added before the attribute
				// list and word without matching their order in the SQL.
				cmd.Parameters.Add(new SQLiteParameter("parent_id", parentId));
				cmd.Parameters.AddRange(attributeParameters);
				cmd.Parameters.Add(new SQLiteParameter("word", wordQuery));
				await ExecuteReadAsync(cmd,
					reader => ret.Add(new WordDBRecordData(reader.GetString(0), reader.GetString(1), reader.GetString(2), reader.GetString(3))),
					cancellationToken).ConfigureAwait(false);
			}
			return ret.ToArray();
		}

		/// <summary>
		/// 複数ノード名からフルネーム情報を検索する※NAMEからSAMEを検索すると巨大なので取得しない
		/// </summary>
		/// <param name="names">複数ノード名※全件ヒットした場合は意味ないかも？</param>
		/// <param name="attributeTypes">対象の属性を絞るためのフィルタ</param>
		/// <param name="cancellationToken">キャンセル通知に使用する通知</param>
		/// <returns>見つかったフルネーム情報一覧</returns>
		public async Task<IWordDBFullNameRecordData[]> FindFullNameRecordByNamesAsync(string[] names, NodeAttributeType[] attributeTypes, CancellationToken cancellationToken = default)
		{
			// No regex step here: the names are compared as given, so an empty names array leaves
			// the name placeholder blank and the result depends entirely on the SQL template.
			var ret = new List<IWordDBFullNameRecordData>();

			using (var cmd = this._conn.CreateCommand())
			{
				var arts = GetAttributeParameters(attributeTypes);
				// Each name becomes its own parameter, name_0, name_1 and so on; for ["A","B"] the
				// second placeholder is filled with "@name_0, @name_1".
				var nams = GetNameParameters(names);
				// The template takes two placeholders: {0} for the attribute parameter list and
				// {1} for the name parameter list.
				cmd.CommandText = string.Format(Sql.SelectFullNameRecordByAttributeAndNames, ParametersToString(arts), ParametersToString(nams));
				cmd.Parameters.AddRange(arts);
				cmd.Parameters.AddRange(nams);

				await ExecuteReadAsync(cmd,
					reader => ret.Add(new WordDBFullNameRecordData(reader.GetString(0), reader.GetString(1), reader.GetString(2), reader.GetString(3), reader.GetString(4))),
					cancellationToken).ConfigureAwait(false);
			}

			return ret.ToArray();
		}

		/// <summary>
		/// 指定親ID下のノードレコードを取得する
		/// </summary>
		/// <param name="parentId">親ノードのID</param>
		/// <param name="attributeTypes">対象の属性を絞るためのフィルタ</param>
		/// <param name="cancellationToken">キャンセル通知に使用する通知</param>
		/// <returns></returns>
		public async Task<IWordDBRecordData[]> FindRecordByParentIdAsync(string parentId, NodeAttributeType[] attributeTypes, CancellationToken cancellationToken = default)
		{
			// Returns the direct children of parentId whose attribute is in the filter. Nothing is
			// filtered by name.
			var ret = new List<IWordDBRecordData>();

			using (var cmd = this._conn.CreateCommand())
			{
				var attributeParameters = GetAttributeParameters(attributeTypes);

				cmd.CommandText = string.Format(Sql.SelectRecordByParentIdAndAttribute, ParametersToString(attributeParameters));
				cmd.Parameters.Add(new SQLiteParameter("parent_id", parentId));
				cmd.Parameters.AddRange(attributeParameters);
				await ExecuteReadAsync(cmd,
					reader => ret.Add(new WordDBRecordData(reader.GetString(0), reader.GetString(1), reader.GetString(2), reader.GetString(3))),
					cancellationToken).ConfigureAwait(false);

			}
			return ret.ToArray();
		}

		/// <summary>
		/// IDでノードレコードを検索
		/// </summary>
		/// <param name="id">ID</param>
		/// <param name="attributeTypes">対象属性</param>
		/// <param name="cancellationToken"></param>
		/// <returns></returns>
		public async Task<IWordDBRecordData[]> FindRecordByIdAsync(string id, NodeAttributeType[] attributeTypes, CancellationToken cancellationToken = default)
		{
			// An id can appear once per attribute, which is why the lookup returns an array and
			// can be narrowed by the attribute filter.
			var ret = new List<IWordDBRecordData>();

			using (var cmd = this._conn.CreateCommand())
			{
				var attrs = GetAttributeParameters(attributeTypes);

				cmd.CommandText = string.Format(Sql.SelectRecordByIdAndAttribute, ParametersToString(attrs));
				cmd.Parameters.Add(new SQLiteParameter("id", id));
				cmd.Parameters.AddRange(attrs);
				await ExecuteReadAsync(cmd,
					reader => ret.Add(new WordDBRecordData(reader.GetString(0), reader.GetString(1), reader.GetString(2), reader.GetString(3))),
					cancellationToken).ConfigureAwait(false);

			}

			return ret.ToArray();
		}

		/// <summary>
		/// IDの子要素から対象属性種別を持つIDの親情報を取得
		/// </summary>
		/// <param name="id">子要素のID</param>
		/// <param name="attribute">対象属性種別</param>
		/// <param name="cancellationToken">キャンセル通知に使用する通知</param>
		/// <returns>属性種別、ノード名、ID情報のレコードデータ</returns>
		public async Task<IWordDBIdInfo[]> FindParentIdAndAttributesByChildIdAndAttribute(string id, NodeAttributeType attribute, CancellationToken cancellationToken = default)
		{
			// Takes one attribute as a single named parameter, not a list, and maps each
			// three-column row to a WordDBIdInfo.
			var ret = new List<IWordDBIdInfo>();

			using (var cmd = this._conn.CreateCommand())
			{
				cmd.CommandText = Sql.SelectParentIdAndAttributesByChildIdAndAttribute;
				cmd.Parameters.Add(new SQLiteParameter("id", id));
				cmd.Parameters.Add(new SQLiteParameter("attribute", attribute.ToString()));
				await ExecuteReadAsync(cmd,
					reader => ret.Add(new WordDBIdInfo(reader.GetString(0), reader.GetString(1), reader.GetString(2))),
					cancellationToken).ConfigureAwait(false);
			}
			return ret.ToArray();
		}

		/// <summary>
		/// 名前を更新する
		/// </summary>
		/// <param name="id">更新するID</param>
		/// <param name="name">名前</param>
		/// <param name="attribute">対象属性</param>
		/// <param name="cancellationToken">キャンセル通知に使用する通知</param>
		/// <returns>影響を受けた行数</returns>
		public async Task<int> UpdateNameAsync(string id, string name, NodeAttributeType attribute, CancellationToken cancellationToken = default)
		{
			// Same transaction pattern as ReplaceNodesAsync: the row count is returned on commit,
			// and 0 is returned after a rollback on any exception.
			var ret = 0;
			using (var transaction = await this._conn.BeginTransactionAsync(cancellationToken).ConfigureAwait(false))
			{
				try
				{
					using (var cmd = this._conn.CreateCommand())
					{
						cmd.CommandText = Sql.UpdateName;
						// Clearing a fresh command's parameters has no effect; it only mirrors the
						// batch loop pattern.
						cmd.Parameters.Clear();
						cmd.Parameters.Add(new SQLiteParameter("id", id));
						cmd.Parameters.Add(new SQLiteParameter("name", name));
						// The rename applies only to the row whose id and attribute both match, so
						// an object with the same id but another attribute is left alone.
						cmd.Parameters.Add(new SQLiteParameter("attribute", attribute.ToString()));

						// コマンドを実行
						ret += await cmd.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
					}
					// コミット
					await transaction.CommitAsync(cancellationToken).ConfigureAwait(false);
					// The notification goes out after commit even when zero rows matched and
					// nothing changed.
					Messenger.Send(new WordDBUpdatedMessage());
				}
				catch (Exception e)
				{
					_ = e;
					// ロールバック
					await transaction.RollbackAsync(cancellationToken).ConfigureAwait(false);
					ret = 0;
				}
			}
			return ret;
		}

		/// <summary>
		/// コメントを更新する
		/// </summary>
		/// <param name="id">更新するID</param>
		/// <param name="comment">コメント</param>
		/// <param name="attribute">対象属性</param>
		/// <param name="cancellationToken">キャンセル通知に使用する通知</param>
		/// <returns>影響を受けた行数</returns>
		public async Task<int> UpdateCommentAsync(string id, string comment, NodeAttributeType attribute, CancellationToken cancellationToken = default)
		{
			// Mirrors UpdateNameAsync but writes the comment column; the return value and failure
			// behaviour are the same.
			var ret = 0;
			using (var transaction = await this._conn.BeginTransactionAsync(cancellationToken).ConfigureAwait(false))
			{
				try
				{
					using (var cmd = this._conn.CreateCommand())
					{
						cmd.CommandText = Sql.UpdateComment;
						cmd.Parameters.Clear();
						cmd.Parameters.Add(new SQLiteParameter("id", id));
						cmd.Parameters.Add(new SQLiteParameter("comment", comment));
						cmd.Parameters.Add(new SQLiteParameter("attribute", attribute.ToString()));

						// コマンドを実行
						ret += await cmd.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
					}
					// コミット
					await transaction.CommitAsync(cancellationToken).ConfigureAwait(false);
					Messenger.Send(new WordDBUpdatedMessage());
				}
				catch (Exception e)
				{
					_ = e;
					// ロールバック
					await transaction.RollbackAsync(cancellationToken).ConfigureAwait(false);
					ret = 0;
				}
			}
			return ret;
		}

		/// <summary>
		/// 全ノードを削除する
		/// </summary>
		/// <param name="cancellationToken">キャンセル通知に使用する通知</param>
		public async Task DeleteNodesAsync(CancellationToken cancellationToken = default)
		{
			// Empties the tree table in one transaction. No row count is returned, and a failure
			// is rolled back silently, so the caller gets no signal either way.
			using (var transaction = await this._conn.BeginTransactionAsync(cancellationToken).ConfigureAwait(false))
			{
				try
				{
					using (var cmd = this._conn.CreateCommand())
					{
						cmd.CommandText = Sql.DeleteFromTreeDataTable;

						// コマンドを実行
						await cmd.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
					}
					// コミット
					await transaction.CommitAsync(cancellationToken).ConfigureAwait(false);
					Messenger.Send(new WordDBUpdatedMessage());
				}
				catch (Exception e)
				{
					_ = e;
					// ロールバック
					await transaction.RollbackAsync(cancellationToken).ConfigureAwait(false);
				}
			}
		}

		/// <summary>
		/// 指定ノード一覧を削除する
		/// </summary>
		/// <param name="cancellationToken">キャンセル通知に使用する通知</param>
		public async Task DeleteNodesAsync(IEnumerable<(string id, NodeAttributeType attribute)> ids, CancellationToken cancellationToken = default)
		{
			// Deletes each (id, attribute) pair inside one transaction; if any delete throws, all
			// deletes in the call are rolled back and nothing is reported.
			using (var transaction = await this._conn.BeginTransactionAsync(cancellationToken).ConfigureAwait(false))
			{
				try
				{
					using (var cmd = this._conn.CreateCommand())
					{
						cmd.CommandText = Sql.DeleteFromTreeDataTableById;
						foreach (var param in ids)
						{
							cmd.Parameters.Clear();
							cmd.Parameters.Add(new SQLiteParameter("id", param.id));
							// Both the id and the attribute name are bound for each entry, even
							// though the command text is the id-only delete statement that
							// DeleteNodeAsync(string) also uses.
							cmd.Parameters.Add(new SQLiteParameter("attribute", param.attribute.ToString()));

							// コマンドを実行
							await cmd.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
						}
					}
					// コミット
					await transaction.CommitAsync(cancellationToken).ConfigureAwait(false);
					Messenger.Send(new WordDBUpdatedMessage());
				}
				catch (Exception e)
				{
					_ = e;
					// ロールバック
					await transaction.RollbackAsync(cancellationToken).ConfigureAwait(false);
				}
			}
		}

		/// <summary>
		/// 指定IDのノードを削除する
		/// </summary>
		/// <param name="id">ID</param>
		/// <param name="attribute">対象属性</param>
		/// <param name="cancellationToken">キャンセル通知に使用するトークン</param>
		/// <returns>影響を受けた行数</returns>
		public async Task<int> DeleteNodeAsync(string id, NodeAttributeType attribute, CancellationToken cancellationToken = default)
		{
			// Runs without a transaction or try/catch, so any SQLite exception propagates to the
			// caller. The update message is sent even when no row matched.
			using (var cmd = this._conn.CreateCommand())
			{
				cmd.CommandText = Sql.DeleteFromTreeDataTableByIdAndAttribute;
				cmd.Parameters.Add(new SQLiteParameter("id", id));
				cmd.Parameters.Add(new SQLiteParameter("attribute", attribute.ToString()));

				// コマンドを実行
				var ret = await cmd.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
				Messenger.Send(new WordDBUpdatedMessage());
				return ret;
			}
		}

		/// <summary>
		/// 指定IDのノードを削除する
		/// </summary>
		/// <param name="id">ID</param>
		/// <param name="cancellationToken">キャンセル通知に使用するトークン</param>
		/// <returns>影響を受けた行数</returns>
		public async Task<int> DeleteNodeAsync(string id, CancellationToken cancellationToken = default)
		{
			// Deletes by id only, whatever the attribute is. RemoveORiN3ObjectWordMessage is
			// handled through this overload, and an exception here goes straight out of that async
			// void handler.
			using (var cmd = this._conn.CreateCommand())
			{
				cmd.CommandText = Sql.DeleteFromTreeDataTableById;
				cmd.Parameters.Add(new SQLiteParameter("id", id));

				// コマンドを実行
				var ret = await cmd.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
				Messenger.Send(new WordDBUpdatedMessage());
				return ret;
			}
		}


		/// <summary>
		/// 指定属性タイプを示すSQLiteParameter[]を取得する
		/// </summary>
		/// <param name="attributeTypes"></param>
		/// <returns></returns>
		private static SQLiteParameter[] GetAttributeParameters(NodeAttributeType[] attributeTypes)
		{
			// The numeric suffix follows the filter's array position, so parameter names stay
			// unique even when the same attribute is listed twice.
			var parameters = new List<SQLiteParameter>();
			for (var i = 0; i < attributeTypes.Length; i++)
			{
				parameters.Add(new SQLiteParameter($"attribute_{i}", attributeTypes[i].ToString()));
			}
			return parameters.ToArray();
		}

		/// <summary>
		/// 指定ノード名を示すSQLiteParameter[]を取得する
		/// </summary>
		/// <param name="names"></param>
		/// <returns></returns>
		private static SQLiteParameter[] GetNameParameters(string[] names)
		{
			// Builds parameters named name_0 through name_{n-1}, in the order of the names array.
			var parameters = new List<SQLiteParameter>();
			for (var i = 0; i < names.Length; i++)
			{
				parameters.Add(new SQLiteParameter($"name_{i}", names[i]));
			}
			return parameters.ToArray();
		}

		/// <summary>
		/// SQLiteParameter配列から接頭辞に@, 各パラメータ間をカンマで区切った文字列
		/// </summary>
		/// <param name="parameters"></param>
		/// <returns></returns>
		private static string ParametersToString(SQLiteParameter[] parameters)
		{
			// An empty array gives an empty string; two parameters, attribute_0 and attribute_1,
			// give "@attribute_0, @attribute_1".
			return string.Join(", ", parameters.Select(param => "@" + param.ParameterName));
		}

		/// <summary>
		/// Shared row loop for every Find method: it runs the query and calls the action once per
		/// row, and the reader is always disposed, even if the action throws.
		/// </summary>
		private static async Task ExecuteReadAsync(SQLiteCommand cmd, Action<DbDataReader> action, CancellationToken cancellationToken = default)
		{
			var reader = await cmd.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
			using (reader)
			{
				// データが有れば読む
				if (reader.HasRows)
				{
					// The HasRows check only skips the loop for an empty result; ReadAsync would
					// return false right away anyway.
					while (await reader.ReadAsync(cancellationToken).ConfigureAwait(false))
					{
						action(reader);
					}
				}
			}
		}

		/// <summary>
		/// あいまい検索名から、実際に検索に用いる文字列を生成する
		/// </summary>
		/// <param name="word"></param>
		/// <param name="cancellationToken">キャンセル通知に使用する通知</param>
		/// <returns></returns>
		private async Task<string?> CreateRegexQueryAsync(string word, CancellationToken cancellationToken = default)
		{
			// The builder call and the pattern check run on the thread pool. Callers never pass a
			// token, so this one is the default and never cancels.
			return await Task.Run(() =>
			{
				var wordQuery = this._regexQueryBuilder.GetQuery(word);
				// A builder that gives up on the word returns null, and null makes every caller
				// return an empty result.
				if (wordQuery == null)
					return null;

				try
				{
					// Compiling the pattern with .NET Regex, then running one trial match, filters
					// out malformed patterns before they reach SQLite. Any exception, whether from
					// parsing or matching, turns into a null result.
					var query = new Regex(wordQuery);
					_ = query.IsMatch("A");
					return wordQuery;
				}
				catch
				{
					return null;
				}
			}, cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// SQLite正規表現関数をバインドする
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="function"></param>
		private static void BindFunction(SQLiteConnection connection, SQLiteFunction function)
		{
			// SQLite needs the function's name, argument count and kind, which come from the
			// SQLiteFunctionAttribute on the function class; inherited attributes are included.
			var attributes = function.GetType().GetCustomAttributes(typeof(SQLiteFunctionAttribute), true).Cast<SQLiteFunctionAttribute>().ToArray();
			if (attributes.Length == 0)
			{
				// A function class without the attribute can't be registered, so construction
				// fails here instead of later inside a query.
				throw new InvalidOperationException("SQLiteFunction doesn't have a SQLiteFunctionAttribute");
			}

			// Only the first attribute found is used. The binding belongs to this one connection,
			// so it stays in effect for every command this service runs.
			connection.BindFunction(attributes[0], function);
		}

		/// <summary>
		/// オブジェクト生成メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(AddWordRootMessage message)
		{
			// Messenger handlers are async void, so the sender never waits for the write and gets
			// no result. Write failures are already absorbed inside ReplaceNodesAsync.
			await ReplaceNodeAsync(message.Id, message.Name, message.Attribute, message.Comment).ConfigureAwait(false);
		}

		/// <summary>
		/// オブジェクト生成メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(AddORiN3ObjectWordMessage message)
		{
			// Stores the new object's word row under its parent, using the message's values as
			// they are.
			await ReplaceNodeAsync(message.Id, message.ParentId, message.Name, message.Attribute, message.Comment).ConfigureAwait(false);
		}

		/// <summary>
		/// オブジェクト削除メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(RemoveORiN3ObjectWordMessage message)
		{
			// Unlike the other handlers, this delete has no internal catch, so an exception is
			// raised from the async void method.
			await DeleteNodeAsync(message.Id).ConfigureAwait(false);
		}

		/// <summary>
		/// リモートエンジンの名前変更メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(RemoteEngineNameChangedMessage message)
		{
			// The id is interpolated to its string form to match the string ids stored by
			// ReplaceNodeAsync. The ORiN3 attribute limits the rename to the remote engine's row.
			await UpdateNameAsync($"{message.Id}", message.NewValue, NodeAttributeType.ORiN3).ConfigureAwait(false);
		}

		/// <summary>
		/// リモートエンジンのコメント変更メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(RemoteEngineCommentChangedMessage message)
		{
			// Each comment-change handler follows the same pattern as its name counterpart,
			// calling UpdateCommentAsync with the attribute fixed for that message type.
			await UpdateCommentAsync($"{message.Id}", message.NewValue, NodeAttributeType.ORiN3).ConfigureAwait(false);
		}

		/// <summary>
		/// ルートオブジェクトの名前変更メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(RootObjectNameChangedMessage message)
		{
			// Root object names are updated only on rows tagged RootObject.
			await UpdateNameAsync($"{message.Id}", message.NewValue, NodeAttributeType.RootObject).ConfigureAwait(false);
		}

		/// <summary>
		/// ルートオブジェクトのコメント変更メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(RootObjectCommentChangedMessage message)
		{
			// Root object comments are matched by id together with the RootObject attribute.
			await UpdateCommentAsync($"{message.Id}", message.NewValue, NodeAttributeType.RootObject).ConfigureAwait(false);
		}

		/// <summary>
		/// コントローラの名前変更メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(ControllerNameChangedMessage message)
		{
			// Controller renames touch only rows tagged Controller, even if another object shares
			// the same id.
			await UpdateNameAsync($"{message.Id}", message.NewValue, NodeAttributeType.Controller).ConfigureAwait(false);
		}

		/// <summary>
		/// コントローラのコメント変更メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(ControllerCommentChangedMessage message)
		{
			// Controller comments are written to the row matching the id and the Controller
			// attribute.
			await UpdateCommentAsync($"{message.Id}", message.NewValue, NodeAttributeType.Controller).ConfigureAwait(false);
		}

		/// <summary>
		/// イベントコントローラの名前変更メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(EventNameChangedMessage message)
		{
			// Event controller renames are stored under the Event attribute.
			await UpdateNameAsync($"{message.Id}", message.NewValue, NodeAttributeType.Event).ConfigureAwait(false);
		}

		/// <summary>
		/// イベントコントローラのコメント変更メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(EventCommentChangedMessage message)
		{
			// Event controller comments use the Event attribute filter.
			await UpdateCommentAsync($"{message.Id}", message.NewValue, NodeAttributeType.Event).ConfigureAwait(false);
		}

		/// <summary>
		/// ファイルの名前変更メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(FileNameChangedMessage message)
		{
			// File renames are limited to rows tagged File.
			await UpdateNameAsync($"{message.Id}", message.NewValue, NodeAttributeType.File).ConfigureAwait(false);
		}

		/// <summary>
		/// ファイルのコメント変更メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(FileCommentChangedMessage message)
		{
			// File comments are written only where both the id and the File attribute match.
			await UpdateCommentAsync($"{message.Id}", message.NewValue, NodeAttributeType.File).ConfigureAwait(false);
		}

		/// <summary>
		/// ジョブの名前変更メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(JobNameChangedMessage message)
		{
			// Job renames update the row tagged Job.
			await UpdateNameAsync($"{message.Id}", message.NewValue, NodeAttributeType.Job).ConfigureAwait(false);
		}

		/// <summary>
		/// ジョブのコメント変更メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(JobCommentChangedMessage message)
		{
			// Job comments are matched by id together with the Job attribute.
			await UpdateCommentAsync($"{message.Id}", message.NewValue, NodeAttributeType.Job).ConfigureAwait(false);
		}

		/// <summary>
		/// モジュールの名前変更メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(ModuleNameChangedMessage message)
		{
			// Module renames are filtered to the Module attribute.
			await UpdateNameAsync($"{message.Id}", message.NewValue, NodeAttributeType.Module).ConfigureAwait(false);
		}

		/// <summary>
		/// モジュールのコメント変更メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(ModuleCommentChangedMessage message)
		{
			// Module comments are written to the row matching the id and the Module attribute.
			await UpdateCommentAsync($"{message.Id}", message.NewValue, NodeAttributeType.Module).ConfigureAwait(false);
		}

		/// <summary>
		/// ストリームの名前変更メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(StreamNameChangedMessage message)
		{
			// Stream renames update only rows tagged Stream.
			await UpdateNameAsync($"{message.Id}", message.NewValue, NodeAttributeType.Stream).ConfigureAwait(false);
		}

		/// <summary>
		/// ストリームのコメント変更メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(StreamCommentChangedMessage message)
		{
			// Stream comments use the Stream attribute filter.
			await UpdateCommentAsync($"{message.Id}", message.NewValue, NodeAttributeType.Stream).ConfigureAwait(false);
		}

		/// <summary>
		/// 変数の名前変更メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(VariableNameChangedMessage message)
		{
			// Variable renames are limited to rows tagged Variable.
			await UpdateNameAsync($"{message.Id}", message.NewValue, NodeAttributeType.Variable).ConfigureAwait(false);
		}

		/// <summary>
		/// 変数のコメント変更メッセージの受信
		/// </summary>
		/// <param name="message"></param>
		public async void Receive(VariableCommentChangedMessage message)
		{
			// Variable comments are written where both the id and the Variable attribute match; as
			// with every update, a successful commit sends WordDBUpdatedMessage.
			await UpdateCommentAsync($"{message.Id}", message.NewValue, NodeAttributeType.Variable).ConfigureAwait(false);
		}

		/// <summary>
		/// ツリーデータテーブル用のデータクラス
		/// </summary>
		private record TreeDataTableParameter
			(string Id,
			string ParentId,
			string Name,
			NodeAttributeType Attribute,
			string Comment)
			: ITreeDataTableParameter
		{ }
	}
}
