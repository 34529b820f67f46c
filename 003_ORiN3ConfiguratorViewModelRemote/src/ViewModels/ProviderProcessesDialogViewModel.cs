/*
 * Lists the remote engine's provider processes in a Prism dialog and lets the user refresh the
 * list or terminate one process. OnDialogOpened reads the first list from the dialog parameters
 * and passes it to UpdateView. UpdateView rebuilds Processes and stamps LastUpdated. Refresh asks
 * the helper for a new list. Terminate asks the user to confirm, calls TerminateProviderAsync
 * through the helper, and on OK removes the row and refreshes. An Abort result shows an error with
 * the exception from the result parameters; any other result is ignored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.RemoteEngineEx.V1;
using Microsoft.Extensions.Logging;
using ORiN3.Configurator.ViewModel.RemoteEngineService.Properties;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.RemoteEngineService.ViewModels;

internal partial class ProviderProcessesDialogViewModel : ObservableObject, IDialogAware
{
	/// <summary>
	/// OnDialogOpened reads a List&lt;IProviderProcessInformation&gt; stored under this key, so
	/// whoever opens the dialog must use the same key.
	/// </summary>
	internal static readonly string ParameterKey = "ORiN3ProviderProcessInfo";

	#region 自動実装プロパティ

	[ObservableProperty]
	string _lastUpdated;

	/// <summary>
	/// A change in the selection also raises change notification for CanCopy, which is derived from
	/// this field.
	/// </summary>
	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(CanCopy))]
	ProviderProcessRowData _selectedProcess;

	#endregion

	#region フィールド

	ILogger<ProviderProcessesDialogViewModel> _logger;
	IRemoteEngineDialogServiceHelper _remoteEngineDialogServiceHelper;
	IORiN3ConfiguratorMessageBoxService _messageBoxService;
	private readonly IAppOptionVault _appOption;

	#endregion

	#region デリゲートコマンド

	[RelayCommand]
	void Terminate(ProviderProcessRowData rowData)
	{
		// The confirmation comes before any call, so answering No leaves the engine untouched.
		if (CanceledByUser())
		{
			return;
		}

		// Only the Guid is copied into a local, so the lambda captures the id and not the row.
		var objectId = rowData.ObjectId;

		var result = _remoteEngineDialogServiceHelper.CallRemoteEngineProcedure(async (client, cancellationToken) =>
		{
			await client.TerminateProviderAsync(objectId, cancellationToken).ConfigureAwait(false);
		});
		// The row is removed before Refresh, so it disappears even if the following refresh ends
		// in Abort and keeps the old list.
		if (result.Result == ButtonResult.OK)
		{
			Processes.Remove(rowData);
			Refresh();
		}
		else if (result.Result == ButtonResult.Abort)
		{
			_messageBoxService.ShowError(Resources.Message_TerminateFailed, result.Parameters.GetData<Exception>());
		}
	}

	[RelayCommand]
	void Refresh()
	{
		var (result, data) = _remoteEngineDialogServiceHelper.GetProviderProcesses();
		if (result.Result == ButtonResult.OK)
		{
			UpdateView(data);
		}
		else if (result.Result == ButtonResult.Abort)
		{
			_messageBoxService.ShowError(Resources.Message_ConnectionFailed, result.Parameters.GetData<Exception>());
		}
	}

	[RelayCommand]
	void Close()
	{
		RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
	}

	#endregion

	#region コンストラクタ

	public ProviderProcessesDialogViewModel(ILogger<ProviderProcessesDialogViewModel> logger,
		IRemoteEngineDialogServiceHelper remoteEngineDialogServiceHelper,
		IORiN3ConfiguratorMessageBoxService messageBoxService,
		IAppOptionVault appOption)
	{
		_logger = logger;
		_remoteEngineDialogServiceHelper = remoteEngineDialogServiceHelper;
		_messageBoxService = messageBoxService;
		_appOption = appOption;
		// Shows DateTime.MinValue until the first UpdateView sets a real time.
		LastUpdated = DateTime.MinValue.ToString(DisplayFormats.DateTimeFormat);
		Processes = new ObservableCollection<ProviderProcessRowData>();
	}

	#endregion

	#region プロパティ


	public event Action<IDialogResult>? RequestClose;
	public string Title => Resources.Title_ProviderProcesses;


	public bool CanCopy => SelectedProcess is not null;

	public ObservableCollection<ProviderProcessRowData> Processes { get; }

	#endregion

	#region 基底クラスのメソッド

	public bool CanCloseDialog() => true;

	public void OnDialogOpened(IDialogParameters parameters)
	{
		// ダイアログのパラメータから情報を受け取る
		List<IProviderProcessInformation> processInfo = parameters.GetValue<List<IProviderProcessInformation>>(ParameterKey);

		// 表示を更新する
		UpdateView(processInfo);
	}

	public void OnDialogClosed()
	{
	}
	#endregion

	#region メソッド

	/// <summary>
	/// Returns true only for No; any other answer lets the termination go ahead.
	/// </summary>
	private bool CanceledByUser()
	{
		return _messageBoxService.Show(Resources.Message_ContinueTerminate, MessageBoxButton.YesNo, MessageBoxImage.Warning)
			switch
		{
			MessageBoxResult.No => true,
			_ => false,
		};
	}

	private void UpdateView(List<IProviderProcessInformation> processes)
	{
		// 最終更新時刻を現在時刻に更新
		LastUpdated = (_appOption.CurrentDateTimeKind ==  AppDateTimeKind.Utc ? DateTime.UtcNow : DateTime.Now).ToString(DisplayFormats.DateTimeFormat);
		// The whole list is rebuilt on each call. Endpoints are joined with ", ", so endpoints A
		// and B become "A, B".
		Processes.Clear();
		Processes.AddRange(processes.Select(providerProcess => new ProviderProcessRowData(
			providerProcess.Name,
			providerProcess.Version,
			providerProcess.Pid,
			ConvertFormat(providerProcess.CreatedTime, _logger, _appOption, _messageBoxService),
			string.Join(", ", providerProcess.ActualEndPoints),
			providerProcess.Id)));
	}

	/// <summary>
	/// 文字列のフォーマットを変換する
	/// </summary>
	/// <param name="string"></param>
	/// <returns></returns>
	private static string ConvertFormat(string @string,
		ILogger<ProviderProcessesDialogViewModel> logger,
		IAppOptionVault appOptionVault,
		IORiN3ConfiguratorMessageBoxService messageBoxService)
	{
		// A string without an offset parses as Unspecified, which ToUniversalTime treats as local
		// time. Converting to the configured kind matches the clock that LastUpdated uses. A
		// string that cannot be parsed is logged and shown as "-".
		if (DateTime.TryParse(@string, out DateTime result))
		{
			result = appOptionVault.CurrentDateTimeKind == AppDateTimeKind.Utc ? result.ToUniversalTime() : result.ToLocalTime();
			return result.ToString(DisplayFormats.DateTimeFormat);
		}
		else
		{
			logger.LogError(Resources.Log_Message_InvalidDateTimeFormat, @string);
			return "-";
		}
	}
	#endregion

	#region ネストされたタイプ
	/// <summary>
	/// Display row for one process; ObjectId is the value Terminate sends to the engine.
	/// </summary>
	internal record ProviderProcessRowData(
		string Name,
		string Version,
		int ProcessId,
		string CreatedDateTime,
		string Endpoints,
		Guid ObjectId);
	#endregion
}
