/*
 * Debounces actions on a WPF DispatcherTimer. Each call to Do stops the timer, replaces the
 * pending action and restarts the full delay, so only the last action given within one quiet
 * period runs. The tick handler stops the timer before invoking that action, so each run happens
 * once and waits for the next Do.
 */
#pragma warning disable IDE0005
using System;
using System.Windows.Threading;

namespace Galvolix.CommonUtilities.Windows.Wpf;

/// <summary>
/// 指定時間が経過した時のアクションを指定する
/// </summary>
/// <remarks>
/// 指定時間内に最後に指定したアクションだけが発生する
/// </remarks>
public class DelayActionManager
{
    private readonly DispatcherTimer _timer;
    private Action _act = () => { };

    /// <summary>
    /// 待ち時間を指定してインスタンスを初期化する
    /// </summary>
    /// <param name="delay">待ち時間</param>
    public DelayActionManager(TimeSpan delay)
    {
        _timer = new ()
        {
            Interval = delay
        };

        _timer.Tick += TimerTick;
    }

    private void TimerTick(object? sender, EventArgs e)
    {
        lock (this)
        {
            _timer.Stop();
            _act?.Invoke();
        }
    }

    /// <summary>
    /// 待ち時間の経過後に実行するアクションを指定する
    /// </summary>
    /// <param name="act">実行するアクション</param>
    public void Do(Action act)
    {
        lock (this)
        {
            _timer.Stop();
            ArgumentNullException.ThrowIfNull(act, nameof(act));
            _act = act;
            _timer.Start();
        }
    }
}
