using System;

namespace ORiN3.RemoteEngined.Data
{
    /// <summary>
    /// プロセス情報判定データクラス
    /// </summary>
    /// <param name="Pid"></param>
    /// <param name="StartTime"></param>
    internal record ProcessInfoKey(int Pid, DateTime StartTime)
    { }
}
