/*
 * OpenTelemetry sampler that keeps one in every throttleRate spans of the configured root kind.
 * Spans of any other kind follow the parent's recorded flag. A lock guards the shared count of
 * root spans, which wraps around after throttleRate of them.
 */
using System;
using System.Diagnostics;
using OpenTelemetry.Trace;

namespace Galvolix.OpenTelemetry.GalvolixSampler;

public class ThrottlingSampler : Sampler
{
    private int _count;
    private readonly ActivityKind _rootKind;
    private readonly int _throttleRate;

    public ThrottlingSampler(int throttleRate, ActivityKind rootKind = ActivityKind.Server)
    {
        if (throttleRate < 1)
        {
            throw new ArgumentException(
                $"Please specify a throttleRate with a numerical value greater than 1. [throttleRate = {throttleRate}]");
        }
        _rootKind = rootKind;
        _throttleRate = throttleRate;
    }
    
    public override SamplingResult ShouldSample(in SamplingParameters samplingParameters)
    {
        if (samplingParameters.Kind != _rootKind)
        {
            return samplingParameters.ParentContext.TraceFlags == ActivityTraceFlags.Recorded
                ? new SamplingResult(SamplingDecision.RecordAndSample)
                : new SamplingResult(SamplingDecision.Drop);
        }

        // A rate of 1 samples every root span and skips the lock.
        if (_throttleRate == 1) return new SamplingResult(SamplingDecision.RecordAndSample);
        
        lock (this)
        {
            _count++;
            var count = _count;
            // Example with rate 3: calls get counts 1, 2, 3 and the third resets to 0, so the 1st,
            // 4th and 7th root spans are sampled and the rest dropped.
            if (_throttleRate == _count)
            {
                _count = 0;
            }

            return count == 1
                ? new SamplingResult(SamplingDecision.RecordAndSample)
                : new SamplingResult(SamplingDecision.Drop);
        }
    }
}
