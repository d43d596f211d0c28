/*
 * Defines the ExerciseResults gRPC service contract and both of its ends: three unary calls, each
 * sending one request message and receiving one reply. Marshallers convert each protobuf message
 * to and from bytes, and each Method object joins a call name with its request and response
 * marshallers. The client sends calls through its CallInvoker with those Method objects, and
 * BindService registers the same objects against a server implementation, so both sides share one
 * static table. Static fields initialise in textual order, so the marshallers are built before the
 * Method objects that read them.
 */
#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;
namespace Privaria {
  namespace Gateway {
    namespace V1 {
      /// <summary>
      /// Static entry point for the "privaria.gateway.v1.ExerciseResults" service, covering one
      /// create call and two read calls on exercise results.
      /// </summary>
      public static class ExerciseResults
      {
        /// <summary>
        /// Fully qualified protobuf service name. Combined with each call name it forms the request
        /// path, for example /privaria.gateway.v1.ExerciseResults/GetExerciseResult. Changing it on
        /// only one side breaks calls between that side and any peer that keeps the old name.
        /// </summary>
        static readonly string __ServiceName = "privaria.gateway.v1.ExerciseResults";

        /// <summary>
        /// Each marshaller serialises with ToByteArray and parses with the message type's static
        /// Parser. Bytes that are not a valid message make ParseFrom throw, which fails that call.
        /// </summary>
        static readonly grpc::Marshaller<global::Privaria.Gateway.V1.CreateExerciseResultRequest> __Marshaller_privaria_gateway_v1_CreateExerciseResultRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.CreateExerciseResultRequest.Parser.ParseFrom);
        /// <summary>
        /// ExerciseResult is the response of both the create and the get call, so this one
        /// marshaller serves both Method objects below.
        /// </summary>
        static readonly grpc::Marshaller<global::Privaria.Gateway.V1.ExerciseResult> __Marshaller_privaria_gateway_v1_ExerciseResult = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.ExerciseResult.Parser.ParseFrom);
        static readonly grpc::Marshaller<global::Privaria.Gateway.V1.GetExerciseResultRequest> __Marshaller_privaria_gateway_v1_GetExerciseResultRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.GetExerciseResultRequest.Parser.ParseFrom);
        static readonly grpc::Marshaller<global::Privaria.Gateway.V1.ListExerciseResultsRequest> __Marshaller_privaria_gateway_v1_ListExerciseResultsRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.ListExerciseResultsRequest.Parser.ParseFrom);
        static readonly grpc::Marshaller<global::Privaria.Gateway.V1.ListExerciseResultsResponse> __Marshaller_privaria_gateway_v1_ListExerciseResultsResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.ListExerciseResultsResponse.Parser.ParseFrom);

        /// <summary>
        /// Unary means the client sends one message and waits for one reply. The request marshaller
        /// comes first and the response marshaller second, and the generic types make a swapped
        /// pair fail to compile.
        /// </summary>
        static readonly grpc::Method<global::Privaria.Gateway.V1.CreateExerciseResultRequest, global::Privaria.Gateway.V1.ExerciseResult> __Method_CreateExerciseResult = new grpc::Method<global::Privaria.Gateway.V1.CreateExerciseResultRequest, global::Privaria.Gateway.V1.ExerciseResult>(
            grpc::MethodType.Unary,
            __ServiceName,
            "CreateExerciseResult",
            __Marshaller_privaria_gateway_v1_CreateExerciseResultRequest,
            __Marshaller_privaria_gateway_v1_ExerciseResult);

        /// <summary>
        /// Shares the ExerciseResult response marshaller with the create call, so any change to how
        /// that message is encoded affects both calls at once.
        /// </summary>
        static readonly grpc::Method<global::Privaria.Gateway.V1.GetExerciseResultRequest, global::Privaria.Gateway.V1.ExerciseResult> __Method_GetExerciseResult = new grpc::Method<global::Privaria.Gateway.V1.GetExerciseResultRequest, global::Privaria.Gateway.V1.ExerciseResult>(
            grpc::MethodType.Unary,
            __ServiceName,
            "GetExerciseResult",
            __Marshaller_privaria_gateway_v1_GetExerciseResultRequest,
            __Marshaller_privaria_gateway_v1_ExerciseResult);

        /// <summary>
        /// The list call has its own response message type and therefore its own response
        /// marshaller, unlike the create and get calls.
        /// </summary>
        static readonly grpc::Method<global::Privaria.Gateway.V1.ListExerciseResultsRequest, global::Privaria.Gateway.V1.ListExerciseResultsResponse> __Method_ListExerciseResults = new grpc::Method<global::Privaria.Gateway.V1.ListExerciseResultsRequest, global::Privaria.Gateway.V1.ListExerciseResultsResponse>(
            grpc::MethodType.Unary,
            __ServiceName,
            "ListExerciseResults",
            __Marshaller_privaria_gateway_v1_ListExerciseResultsRequest,
            __Marshaller_privaria_gateway_v1_ListExerciseResultsResponse);

        /// <summary>Service descriptor</summary>
        public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
        {
          // Looks the service up by position in the reflection file descriptor. Index 6 is the
          // seventh service declared there, so services inserted or reordered in that file would
          // make this return another service's descriptor.
          get { return global::Privaria.Gateway.V1.GatewayRpcReflection.Descriptor.Services[6]; }
        }

        /// <summary>Base class for server-side implementations of ExerciseResults</summary>
        public abstract class ExerciseResultsBase
        {
          /// <summary>
          /// The default handler throws instead of returning a faulted task. The server turns the
          /// RpcException into an Unimplemented status with empty detail for the caller. Subclasses
          /// override only the calls they serve.
          /// </summary>
          public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.ExerciseResult> CreateExerciseResult(global::Privaria.Gateway.V1.CreateExerciseResultRequest request, grpc::ServerCallContext context)
          {
            throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
          }

          /// <summary>
          /// Has the same default as the create handler: without an override, a GetExerciseResult
          /// request ends in Unimplemented.
          /// </summary>
          public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.ExerciseResult> GetExerciseResult(global::Privaria.Gateway.V1.GetExerciseResultRequest request, grpc::ServerCallContext context)
          {
            throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
          }

          /// <summary>
          /// This is the default list handler. An implementation that does not override it still
          /// binds, but every list request fails with Unimplemented.
          /// </summary>
          public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.ListExerciseResultsResponse> ListExerciseResults(global::Privaria.Gateway.V1.ListExerciseResultsRequest request, grpc::ServerCallContext context)
          {
            throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
          }

        }

        /// <summary>Client for ExerciseResults</summary>
        public class ExerciseResultsClient : grpc::ClientBase<ExerciseResultsClient>
        {
          /// <summary>Creates a new client for ExerciseResults</summary>
          /// <param name="channel">The channel to use to make remote calls.</param>
          public ExerciseResultsClient(grpc::Channel channel) : base(channel)
          {
          }
          /// <summary>Creates a new client for ExerciseResults that uses a custom <c>CallInvoker</c>.</summary>
          /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
          public ExerciseResultsClient(grpc::CallInvoker callInvoker) : base(callInvoker)
          {
          }
          /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
          protected ExerciseResultsClient() : base()
          {
          }
          /// <summary>Protected constructor to allow creation of configured clients.</summary>
          /// <param name="configuration">The client configuration.</param>
          protected ExerciseResultsClient(ClientBaseConfiguration configuration) : base(configuration)
          {
          }

          /// <summary>
          /// Convenience overload that bundles headers, deadline and cancellation into CallOptions
          /// and forwards to the overload below. Null headers send no extra metadata, and a null
          /// deadline leaves the call without a time limit.
          /// </summary>
          public virtual global::Privaria.Gateway.V1.ExerciseResult CreateExerciseResult(global::Privaria.Gateway.V1.CreateExerciseResultRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
          {
            return CreateExerciseResult(request, new grpc::CallOptions(headers, deadline, cancellationToken));
          }
          public virtual global::Privaria.Gateway.V1.ExerciseResult CreateExerciseResult(global::Privaria.Gateway.V1.CreateExerciseResultRequest request, grpc::CallOptions options)
          {
            // Blocks the calling thread until the reply arrives, and a non-OK status surfaces as
            // an RpcException. The null host argument leaves the target authority to the channel.
            return CallInvoker.BlockingUnaryCall(__Method_CreateExerciseResult, null, options, request);
          }
          /// <summary>
          /// Async counterpart of the convenience overload. It builds the same CallOptions and
          /// forwards them, so deadline and cancellation behave the same for blocking and async
          /// calls.
          /// </summary>
          public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.ExerciseResult> CreateExerciseResultAsync(global::Privaria.Gateway.V1.CreateExerciseResultRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
          {
            return CreateExerciseResultAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
          }
          public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.ExerciseResult> CreateExerciseResultAsync(global::Privaria.Gateway.V1.CreateExerciseResultRequest request, grpc::CallOptions options)
          {
            // Returns at once. Awaiting the AsyncUnaryCall yields the ExerciseResult or throws
            // RpcException, and the object also exposes response headers and the final status.
            return CallInvoker.AsyncUnaryCall(__Method_CreateExerciseResult, null, options, request);
          }
          public virtual global::Privaria.Gateway.V1.ExerciseResult GetExerciseResult(global::Privaria.Gateway.V1.GetExerciseResultRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
          {
            return GetExerciseResult(request, new grpc::CallOptions(headers, deadline, cancellationToken));
          }
          /// <summary>
          /// Blocking read: the thread waits for the server for the whole round trip, which stalls
          /// any thread that has to stay responsive.
          /// </summary>
          public virtual global::Privaria.Gateway.V1.ExerciseResult GetExerciseResult(global::Privaria.Gateway.V1.GetExerciseResultRequest request, grpc::CallOptions options)
          {
            return CallInvoker.BlockingUnaryCall(__Method_GetExerciseResult, null, options, request);
          }
          public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.ExerciseResult> GetExerciseResultAsync(global::Privaria.Gateway.V1.GetExerciseResultRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
          {
            return GetExerciseResultAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
          }
          public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.ExerciseResult> GetExerciseResultAsync(global::Privaria.Gateway.V1.GetExerciseResultRequest request, grpc::CallOptions options)
          {
            return CallInvoker.AsyncUnaryCall(__Method_GetExerciseResult, null, options, request);
          }
          public virtual global::Privaria.Gateway.V1.ListExerciseResultsResponse ListExerciseResults(global::Privaria.Gateway.V1.ListExerciseResultsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
          {
            return ListExerciseResults(request, new grpc::CallOptions(headers, deadline, cancellationToken));
          }
          /// <summary>
          /// Blocking list call. The whole ListExerciseResultsResponse arrives as one message
          /// because the call is unary rather than streaming.
          /// </summary>
          public virtual global::Privaria.Gateway.V1.ListExerciseResultsResponse ListExerciseResults(global::Privaria.Gateway.V1.ListExerciseResultsRequest request, grpc::CallOptions options)
          {
            return CallInvoker.BlockingUnaryCall(__Method_ListExerciseResults, null, options, request);
          }
          public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.ListExerciseResultsResponse> ListExerciseResultsAsync(global::Privaria.Gateway.V1.ListExerciseResultsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
          {
            return ListExerciseResultsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
          }
          public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.ListExerciseResultsResponse> ListExerciseResultsAsync(global::Privaria.Gateway.V1.ListExerciseResultsRequest request, grpc::CallOptions options)
          {
            // Async list call. Disposing the returned AsyncUnaryCall before it finishes cancels
            // the call.
            return CallInvoker.AsyncUnaryCall(__Method_ListExerciseResults, null, options, request);
          }
          /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
          protected override ExerciseResultsClient NewInstance(ClientBaseConfiguration configuration)
          {
            // ClientBase calls this when it builds a reconfigured copy, so the copy stays an
            // ExerciseResultsClient with its typed call methods instead of becoming the base type.
            return new ExerciseResultsClient(configuration);
          }
        }

        /// <summary>Creates service definition that can be registered with a server</summary>
        /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
        public static grpc::ServerServiceDefinition BindService(ExerciseResultsBase serviceImpl)
        {
          // Registers every call against the given implementation. Calls the implementation does
          // not override are still registered and answer Unimplemented through the base class
          // defaults. The returned definition is what gets added to a server.
          return grpc::ServerServiceDefinition.CreateBuilder()
              .AddMethod(__Method_CreateExerciseResult, serviceImpl.CreateExerciseResult)
              .AddMethod(__Method_GetExerciseResult, serviceImpl.GetExerciseResult)
              .AddMethod(__Method_ListExerciseResults, serviceImpl.ListExerciseResults).Build();
        }

      }
    }
  }
}
#endregion
