#pragma warning disable 0414, 1591
#region Designer generated code

using grpc = global::Grpc.Core;

namespace Privaria.Gateway.V1 {
  public static class AppService
  {
    /// <summary>
    /// First half of the call path /privaria.gateway.v1.AppService/CheckAppVersion; both peers must
    /// use the same string.
    /// </summary>
    static readonly string __ServiceName = "privaria.gateway.v1.AppService";

    /// <summary>
    /// Encodes outgoing requests with ToByteArray and decodes incoming ones with the request type's
    /// parser, which throws on malformed bytes.
    /// </summary>
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.CheckAppVersionRequest> __Marshaller_privaria_gateway_v1_CheckAppVersionRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.CheckAppVersionRequest.Parser.ParseFrom);
    /// <summary>
    /// Response marshaller; it is named after the response type, AppVersionCheck, not after the
    /// method.
    /// </summary>
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.AppVersionCheck> __Marshaller_privaria_gateway_v1_AppVersionCheck = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.AppVersionCheck.Parser.ParseFrom);

    /// <summary>
    /// Must stay below the marshallers, because static fields are initialized top to bottom and a
    /// marshaller declared later would still be null here.
    /// </summary>
    static readonly grpc::Method<global::Privaria.Gateway.V1.CheckAppVersionRequest, global::Privaria.Gateway.V1.AppVersionCheck> __Method_CheckAppVersion = new grpc::Method<global::Privaria.Gateway.V1.CheckAppVersionRequest, global::Privaria.Gateway.V1.AppVersionCheck>(
        grpc::MethodType.Unary,
        __ServiceName,
        "CheckAppVersion",
        __Marshaller_privaria_gateway_v1_CheckAppVersionRequest,
        __Marshaller_privaria_gateway_v1_AppVersionCheck);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      // Index 2 is the third service in the reflection file descriptor and has to track this
      // service's position in it.
      get { return global::Privaria.Gateway.V1.GatewayRpcReflection.Descriptor.Services[2]; }
    }
    /// <summary>
    /// Interface exported by the server.
    /// </summary>
    public abstract class AppServiceBase
    {
      /// <summary>
      /// Until overridden, answers each call with an RpcException carrying StatusCode.Unimplemented
      /// and an empty message.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.AppVersionCheck> CheckAppVersion(global::Privaria.Gateway.V1.CheckAppVersionRequest request, grpc::ServerCallContext context)
      {
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

    }

    /// <summary>Client for AppService</summary>
    public class AppServiceClient : grpc::ClientBase<AppServiceClient>
    {
      /// <summary>Creates a new client for AppService</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      public AppServiceClient(grpc::Channel channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for AppService that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      public AppServiceClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      protected AppServiceClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      protected AppServiceClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      /// <summary>
      /// Convenience overload: wraps headers, deadline and token into one CallOptions value so both
      /// synchronous overloads share a single code path.
      /// </summary>
      public virtual global::Privaria.Gateway.V1.AppVersionCheck CheckAppVersion(global::Privaria.Gateway.V1.CheckAppVersionRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CheckAppVersion(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Privaria.Gateway.V1.AppVersionCheck CheckAppVersion(global::Privaria.Gateway.V1.CheckAppVersionRequest request, grpc::CallOptions options)
      {
        // Synchronous call that holds the current thread until the server replies; failures arrive
        // as RpcException and the null host defers to the channel.
        return CallInvoker.BlockingUnaryCall(__Method_CheckAppVersion, null, options, request);
      }
      /// <summary>
      /// Same packing as the synchronous convenience overload, but it returns before the response
      /// is available.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.AppVersionCheck> CheckAppVersionAsync(global::Privaria.Gateway.V1.CheckAppVersionRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CheckAppVersionAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.AppVersionCheck> CheckAppVersionAsync(global::Privaria.Gateway.V1.CheckAppVersionRequest request, grpc::CallOptions options)
      {
        // The returned AsyncUnaryCall exposes the response as an awaitable task; a failed call
        // faults that task with RpcException.
        return CallInvoker.AsyncUnaryCall(__Method_CheckAppVersion, null, options, request);
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      protected override AppServiceClient NewInstance(ClientBaseConfiguration configuration)
      {
        // Lets ClientBase produce configured copies of this client without losing the
        // AppServiceClient type.
        return new AppServiceClient(configuration);
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    public static grpc::ServerServiceDefinition BindService(AppServiceBase serviceImpl)
    {
      // Binds the subclass's CheckAppVersion through a delegate, so overriding the virtual method
      // is all a server needs to handle the call.
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_CheckAppVersion, serviceImpl.CheckAppVersion).Build();
    }

  }
}
#endregion
