#pragma warning disable 0414, 1591
#region Designer generated code

using grpc = global::Grpc.Core;

namespace Privaria.Gateway.V1 {
  public static class Annotations
  {
    /// <summary>
    /// Joined with the method name, this forms the call path
    /// /privaria.gateway.v1.Annotations/BatchGetAnnotations; changing either string breaks calls
    /// between peers that still use the old path.
    /// </summary>
    static readonly string __ServiceName = "privaria.gateway.v1.Annotations";

    /// <summary>
    /// Serializes with ToByteArray and parses with the message type's static parser; ParseFrom
    /// throws when the incoming bytes are not a valid message.
    /// </summary>
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.BatchGetAnnotationsRequest> __Marshaller_privaria_gateway_v1_BatchGetAnnotationsRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.BatchGetAnnotationsRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.BatchGetAnnotationsResponse> __Marshaller_privaria_gateway_v1_BatchGetAnnotationsResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.BatchGetAnnotationsResponse.Parser.ParseFrom);

    /// <summary>
    /// Static initializers run in textual order, so the marshaller fields above must stay declared
    /// before this one; moved below, they would still be null when this constructor reads them.
    /// Unary means one request message and one response message per call.
    /// </summary>
    static readonly grpc::Method<global::Privaria.Gateway.V1.BatchGetAnnotationsRequest, global::Privaria.Gateway.V1.BatchGetAnnotationsResponse> __Method_BatchGetAnnotations = new grpc::Method<global::Privaria.Gateway.V1.BatchGetAnnotationsRequest, global::Privaria.Gateway.V1.BatchGetAnnotationsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "BatchGetAnnotations",
        __Marshaller_privaria_gateway_v1_BatchGetAnnotationsRequest,
        __Marshaller_privaria_gateway_v1_BatchGetAnnotationsResponse);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      // Index 1 selects the second service in the reflection file descriptor; it must match this
      // service's position there, or Descriptor would describe a different service.
      get { return global::Privaria.Gateway.V1.GatewayRpcReflection.Descriptor.Services[1]; }
    }
    /// <summary>
    /// Interface exported by the server.
    /// </summary>
    public abstract class AnnotationsBase
    {
      /// <summary>
      /// Fails every call with status Unimplemented and empty detail text unless a subclass
      /// overrides it to build the response.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.BatchGetAnnotationsResponse> BatchGetAnnotations(global::Privaria.Gateway.V1.BatchGetAnnotationsRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

    }

    /// <summary>Client for Annotations</summary>
    public class AnnotationsClient : grpc::ClientBase<AnnotationsClient>
    {
      /// <summary>Creates a new client for Annotations</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      public AnnotationsClient(grpc::Channel channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for Annotations that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      public AnnotationsClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      protected AnnotationsClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      protected AnnotationsClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      /// <summary>
      /// Packs the optional headers, deadline and cancellation token into CallOptions and delegates
      /// to the overload below; a null deadline means the call has none.
      /// </summary>
      public virtual global::Privaria.Gateway.V1.BatchGetAnnotationsResponse BatchGetAnnotations(global::Privaria.Gateway.V1.BatchGetAnnotationsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return BatchGetAnnotations(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Privaria.Gateway.V1.BatchGetAnnotationsResponse BatchGetAnnotations(global::Privaria.Gateway.V1.BatchGetAnnotationsRequest request, grpc::CallOptions options)
      {
        // Blocks the calling thread until the response arrives, and a non-OK status surfaces as
        // RpcException; the null host leaves host selection to the channel.
        return CallInvoker.BlockingUnaryCall(__Method_BatchGetAnnotations, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.BatchGetAnnotationsResponse> BatchGetAnnotationsAsync(global::Privaria.Gateway.V1.BatchGetAnnotationsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return BatchGetAnnotationsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Returns at once with an AsyncUnaryCall whose ResponseAsync task completes with the
      /// response or faults with RpcException.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.BatchGetAnnotationsResponse> BatchGetAnnotationsAsync(global::Privaria.Gateway.V1.BatchGetAnnotationsRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_BatchGetAnnotations, null, options, request);
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      protected override AnnotationsClient NewInstance(ClientBaseConfiguration configuration)
      {
        // ClientBase calls this when it derives a reconfigured client, for example through
        // WithHost, so the copy keeps this concrete type.
        return new AnnotationsClient(configuration);
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    public static grpc::ServerServiceDefinition BindService(AnnotationsBase serviceImpl)
    {
      // Passes the instance's method as the handler delegate, so each incoming call runs whatever
      // override the concrete subclass supplies.
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_BatchGetAnnotations, serviceImpl.BatchGetAnnotations).Build();
    }

  }
}
#endregion
