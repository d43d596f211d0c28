#pragma warning disable 0414, 1591
#region Designer generated code

using grpc = global::Grpc.Core;

namespace Privaria.Gateway.V1 {
  /// <summary>
  /// ClientTrackingEvents represents a service capable of recording client side tracking events.
  /// </summary>
  public static class ClientTrackingEvents
  {
    /// <summary>
    /// With the method name, this gives the call path
    /// /privaria.gateway.v1.ClientTrackingEvents/SendClientTrackingEvents; client and server must
    /// agree on both parts.
    /// </summary>
    static readonly string __ServiceName = "privaria.gateway.v1.ClientTrackingEvents";

    /// <summary>
    /// The request is written with ToByteArray and read back through the request type's parser,
    /// which throws on bytes that are not a valid message.
    /// </summary>
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.SendClientTrackingEventsRequest> __Marshaller_privaria_gateway_v1_SendClientTrackingEventsRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.SendClientTrackingEventsRequest.Parser.ParseFrom);
    /// <summary>
    /// The response gets its own marshaller, so the reply type can change independently of the
    /// request type.
    /// </summary>
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.SendClientTrackingEventsResponse> __Marshaller_privaria_gateway_v1_SendClientTrackingEventsResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.SendClientTrackingEventsResponse.Parser.ParseFrom);

    /// <summary>
    /// Declared after both marshallers on purpose: static initializers run in source order, and a
    /// marshaller placed below would still be null when this line runs.
    /// </summary>
    static readonly grpc::Method<global::Privaria.Gateway.V1.SendClientTrackingEventsRequest, global::Privaria.Gateway.V1.SendClientTrackingEventsResponse> __Method_SendClientTrackingEvents = new grpc::Method<global::Privaria.Gateway.V1.SendClientTrackingEventsRequest, global::Privaria.Gateway.V1.SendClientTrackingEventsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SendClientTrackingEvents",
        __Marshaller_privaria_gateway_v1_SendClientTrackingEventsRequest,
        __Marshaller_privaria_gateway_v1_SendClientTrackingEventsResponse);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      // Index 4 takes the fifth service from the reflection file descriptor; a different position
      // there would make this property describe another service.
      get { return global::Privaria.Gateway.V1.GatewayRpcReflection.Descriptor.Services[4]; }
    }
    /// <summary>
    /// Interface exported by the server.
    /// </summary>
    public abstract class ClientTrackingEventsBase
    {
      /// <summary>
      /// Server entry point; a subclass overrides it to process the incoming request and return the
      /// response.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.SendClientTrackingEventsResponse> SendClientTrackingEvents(global::Privaria.Gateway.V1.SendClientTrackingEventsRequest request, grpc::ServerCallContext context)
      {
        // Without an override, each call fails with StatusCode.Unimplemented and an empty detail.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

    }

    /// <summary>Client for ClientTrackingEvents</summary>
    public class ClientTrackingEventsClient : grpc::ClientBase<ClientTrackingEventsClient>
    {
      /// <summary>Creates a new client for ClientTrackingEvents</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      public ClientTrackingEventsClient(grpc::Channel channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for ClientTrackingEvents that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      public ClientTrackingEventsClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      protected ClientTrackingEventsClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      protected ClientTrackingEventsClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      /// <summary>
      /// Collects the optional headers, deadline and cancellation token into one CallOptions and
      /// defers to the next overload; leaving the deadline null means the call has none.
      /// </summary>
      public virtual global::Privaria.Gateway.V1.SendClientTrackingEventsResponse SendClientTrackingEvents(global::Privaria.Gateway.V1.SendClientTrackingEventsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SendClientTrackingEvents(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Privaria.Gateway.V1.SendClientTrackingEventsResponse SendClientTrackingEvents(global::Privaria.Gateway.V1.SendClientTrackingEventsRequest request, grpc::CallOptions options)
      {
        // Blocks until the server answers; an error status is raised as RpcException, and the null
        // host leaves the target host to the channel.
        return CallInvoker.BlockingUnaryCall(__Method_SendClientTrackingEvents, null, options, request);
      }
      /// <summary>
      /// Asynchronous twin of the convenience overload above, with the same packing of call
      /// options.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.SendClientTrackingEventsResponse> SendClientTrackingEventsAsync(global::Privaria.Gateway.V1.SendClientTrackingEventsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return SendClientTrackingEventsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.SendClientTrackingEventsResponse> SendClientTrackingEventsAsync(global::Privaria.Gateway.V1.SendClientTrackingEventsRequest request, grpc::CallOptions options)
      {
        // Returns without waiting; the AsyncUnaryCall's ResponseAsync task later holds the
        // response or faults with RpcException, and the token in options can cancel the call.
        return CallInvoker.AsyncUnaryCall(__Method_SendClientTrackingEvents, null, options, request);
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      protected override ClientTrackingEventsClient NewInstance(ClientBaseConfiguration configuration)
      {
        // ClientBase invokes this when creating a reconfigured copy, for example through WithHost,
        // so the copy keeps this client type.
        return new ClientTrackingEventsClient(configuration);
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    public static grpc::ServerServiceDefinition BindService(ClientTrackingEventsBase serviceImpl)
    {
      // Registers the subclass's method as the handler delegate under the shared definition, so
      // incoming calls on this path run the override.
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_SendClientTrackingEvents, serviceImpl.SendClientTrackingEvents).Build();
    }

  }
}
#endregion
