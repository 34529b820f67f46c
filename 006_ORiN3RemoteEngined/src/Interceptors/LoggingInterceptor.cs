using Galvolix.Logging;
using Grpc.Core;
using Grpc.Core.Interceptors;
using System.Threading.Tasks;

namespace ORiN3.RemoteEngined.Interceptors;

/// <summary>
/// Represents an interceptor class for logging a gRPC call before processing it.
/// </summary>
public class LoggingInterceptor : Interceptor
{
    /// <summary>
    /// This method is called when a Unary call is received.
    /// </summary>
    /// <typeparam name="TRequest">Type of the request message of the Unary call.</typeparam>
    /// <typeparam name="TResponse">Type of the response message of the Unary call.</typeparam>
    public override async Task<TResponse> UnaryServerHandler<TRequest, TResponse>(
        TRequest request,
        ServerCallContext context,
        UnaryServerMethod<TRequest, TResponse> continuation
    )
    {
        // Only the method name is logged at trace level. Request contents are not logged.
        GalvolixLogger.LogTrace($"Unary gRPC method called: {context.Method}");
        // The log line is written before the call runs, so it appears even if the handler throws.
        // Exceptions from the handler propagate unchanged.
        var response = await base.UnaryServerHandler(request, context, continuation).ConfigureAwait(false);

        return response;
    }

    /// <summary>
    /// Called when a ClientStreaming call is received.
    /// </summary>
    /// <typeparam name="TRequest">Type of the request message of the ClientStreaming call.</typeparam>
    /// <typeparam name="TResponse">Type of the response message of the ClientStreaming call.</typeparam>
    public override async Task<TResponse> ClientStreamingServerHandler<TRequest, TResponse>(
        IAsyncStreamReader<TRequest> requestStream,
        ServerCallContext context,
        ClientStreamingServerMethod<TRequest, TResponse> continuation
    )
    {
        // The stream is passed through unread, leaving every message for the handler.
        GalvolixLogger.LogTrace($"Client streaming gRPC method called: {context.Method}");
        var response = await base.ClientStreamingServerHandler(requestStream, context, continuation).ConfigureAwait(false);

        return response;
    }

    /// <summary>
    /// Called when a ServerStreaming call is received.
    /// </summary>
    /// <typeparam name="TRequest">Type of the request message of the ServerStreaming call.</typeparam>
    /// <typeparam name="TResponse">Type of the response message of the ServerStreaming call.</typeparam>
    public override async Task ServerStreamingServerHandler<TRequest, TResponse>(
        TRequest request,
        IServerStreamWriter<TResponse> responseStream,
        ServerCallContext context,
        ServerStreamingServerMethod<TRequest, TResponse> continuation
    )
    {
        // Responses are written by the continuation straight to the client stream. This override
        // does not buffer them.
        GalvolixLogger.LogTrace($"Server streaming gRPC method called: {context.Method}");
        await base.ServerStreamingServerHandler(request, responseStream, context, continuation).ConfigureAwait(false);
    }

    /// <summary>
    /// Called when a DuplexStreaming call is received.
    /// </summary>
    /// <typeparam name="TRequest">Type of the request message of the DuplexStreaming call.</typeparam>
    /// <typeparam name="TResponse">Type of the response message of the DuplexStreaming call.</typeparam>
    public override async Task DuplexStreamingServerHandler<TRequest, TResponse>(
        IAsyncStreamReader<TRequest> requestStream,
        IServerStreamWriter<TResponse> responseStream,
        ServerCallContext context,
        DuplexStreamingServerMethod<TRequest, TResponse> continuation
    )
    {
        // The log line is written once when the call starts, not once per streamed message.
        GalvolixLogger.LogTrace($"Duplex streaming gRPC method called: {context.Method}");
        await base.DuplexStreamingServerHandler(requestStream, responseStream, context, continuation).ConfigureAwait(false);
    }
}
