namespace ORiN3.RemoteEngine.Core.ProviderLaunch;

/// <summary>
/// Identifies a started process, and the start time is kept alongside the PID for log output.
/// </summary>
public record ProcessInformation(
    /// <summary>
    /// プロセスのPID
    /// </summary>
    int Pid,

    /// <summary>
    /// プロセスの起動日時
    /// 起動日時はログ情報などで有効活用するためここで保持している
    /// </summary>
    DateTime StartTime
);
