/*
 * Collects startup messages, each pairing text with a level, in the order AddMessage is called,
 * and exposes them as a read-only view of the same growing list.
 */
using Design.ORiN3.Configurator;

namespace ORiN3.Configurator;

/// <summary>
/// アプリケーション起動時の処理結果を保持するためのクラス
/// </summary>
internal class ApplicationStartupResult : IApplicationStartupResult
{
    public IReadOnlyList<IApplicationStartupMessage> Messages => _messages;

    private readonly List<IApplicationStartupMessage> _messages = [];

    public void AddMessage(string message, ApplicationStartupMessageLevel level)
    {
        _messages.Add(new ApplicationStartupMessage(message, level));
    }

    private record ApplicationStartupMessage(string Message, ApplicationStartupMessageLevel Level) : IApplicationStartupMessage;
}
