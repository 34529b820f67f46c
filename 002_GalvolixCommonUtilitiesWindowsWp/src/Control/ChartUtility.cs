using System;

namespace Galvolix.CommonUtilities.Windows.Wpf.Control;

/// <summary>
/// グラフ関連のユーティリティクラス
/// </summary>
public static class ChartUtility
{
    /// <summary>
    /// グラフの上限と目盛りから自動計算するためのレート
    /// </summary>
    private const double Rate = 1.05;

    /// <summary>
    /// 最大・最小値から、グラフの上限値 / 下限値と目盛りの最適な値を計算します
    /// </summary>
    /// <param name="max">最大値</param>
    /// <param name="min">最小値</param>
    /// <returns>グラフ情報</returns>
    /// <exception cref="ArgumentException">最小値 > 最大値 の場合</exception>
    public static GraphInfo CalculateOptimalGraphParameter(double max, double min)
    {
        // Equal max and min pass this check; only a reversed pair is rejected.
        if (max < min)
        {
            throw new ArgumentException("Maximum value is less than minimum value. [max=" + max + ", min=" + min + "]");
        }

        //全部 0 だった場合
        if (min == 0 && max == 0)
        {

            // An all-zero range has no magnitude to scale from (Log10(0) is -infinity), so a
            // nominal 1 gives a usable axis of 0 to 1.05 rounded up.
            return CalculateGraphUpperLimit(1d);
        }

        //正の場合
        if (0 <= min && 0 < max)
        {
            return CalculateGraphUpperLimit(max);
        }

        //負の場合
        if (min < 0 && max <= 0)
        {
            var info = CalculateGraphUpperLimit(Math.Abs(min));
            // Negative-only data is scaled on its magnitude and mirrored, so the top stays at 0
            // and Min becomes the negated limit.
            return new GraphInfo(0d, -info.Max, info.ScaleNum, info.Scale);
        }

        //正負が入り混じる場合

        //まずはレンジを計算
        var graphInfo = CalculateGraphUpperLimit(max - min);

        //レンジから計算した目盛りと合わせて、上限を計算
        var upper = CalculateGraphUpperLimit(max, graphInfo.Scale);
        // Both sides reuse the tick width from the full range so ticks line up across zero. E.g.
        // max=10, min=-5: range 15 gives scale 2, upper 12 (6 ticks), lower -6 (3 ticks).
        var lower = CalculateGraphUpperLimit(Math.Abs(min), graphInfo.Scale);

        return new GraphInfo(upper.Max, -lower.Max, upper.ScaleNum + lower.ScaleNum, graphInfo.Scale);
    }

    /// <summary>
    /// グラフの上下限と目盛りから自動計算
    /// </summary>
    /// <param name="max">最大値</param>
    /// <returns>グラフ情報</returns>
    private static GraphInfo CalculateGraphUpperLimit(double max)
    {
        // Callers must pass a positive value; Log10 of zero or a negative value gives no usable
        // magnitude.
        if (max <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(max), "Actual value => " + max);
        }

        // 最大値のレート比
        var maxRate = max * Rate;

        // 桁数の計算 (少数点以下も含めて整数値の桁数で出てくる)
        var logMax = Math.Log10(maxRate);

        // 下位桁を使って最大値を丸める用の数字を作る
        var pow = Math.Pow(10, Math.Floor(logMax));

        // 例えば 20.1 の場合は 20.1 / 10 = 2.01 -> Floor -> 2
        // 0.1543 なら 1.543 -> Floor -> 1
        var low = Math.Floor(maxRate / pow);

        double optimalScale;

        // 0.2, 0.02 の場合
        if (low < 2)
        {
            optimalScale = 0.2 * pow;
        }

        //0.5, 0.05
        else if (low < 5)
        {
            optimalScale = 0.5 * pow;
        }

        //1, 0.1 の場合
        else
        {
            // low が 5 以上は、そのまま pow を目盛りにします。
            // low = 両端の目盛りを除いた分の目盛りの数
            // よって、low が 5, 6, 7 ならいい感じ。
            // つまり low が 5 未満は補正してあげて、5 以上はそのまま使えばいいというのがここまでの話。
            optimalScale = pow;
        }

        // The +1 puts the top tick above maxRate. E.g. max=20: maxRate=21, pow=10, low=2, scale=5,
        // scaleNum=floor(21/5)+1=5, Max=25.
        var scaleNum = (int)Math.Floor(maxRate / optimalScale) + 1;

        // Multiplying in decimal keeps limits such as 0.2 * 3 from picking up binary rounding
        // residue.
        return new GraphInfo((double)((decimal)optimalScale * scaleNum), 0d, scaleNum, optimalScale);
    }

    /// <summary>
    /// 最適な目盛りの具合から、グラフの上下限と目盛りから自動計算
    /// </summary>
    /// <param name="max">最大値</param>
    /// <param name="optimalScale">最適な目盛り</param>
    /// <returns>グラフ情報</returns>
    private static GraphInfo CalculateGraphUpperLimit(double max, double optimalScale)
    {
        if (max <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(max), "Actual value => " + max);
        }

        var scaleNum = (int)Math.Floor(max * Rate / optimalScale) + 1;

        return new GraphInfo((double)((decimal)optimalScale * scaleNum), 0d, scaleNum, optimalScale);
    }
}

/// <summary>
/// グラフ情報
/// </summary>
public class GraphInfo
{
    /// <summary>
    /// 最大
    /// </summary>
    public double Max { get; }

    /// <summary>
    /// 最小
    /// </summary>
    public double Min { get; }

    /// <summary>
    /// 目盛り数
    /// Zero 含む。
    /// </summary>
    public int ScaleNum { get; }

    /// <summary>
    /// 目盛りレンジ
    /// </summary>
    public double Scale { get; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="max">最大値</param>
    /// <param name="min">最小値</param>
    /// <param name="scaleNum">目盛りの数</param>
    /// <param name="scale">目盛りの幅</param>
    public GraphInfo(double max, double min, int scaleNum, double scale)
    {
        this.Max = max;
        this.Min = min;
        this.ScaleNum = scaleNum;
        this.Scale = scale;
    }
}
