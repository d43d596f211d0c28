#pragma warning disable 0414, 1591
#region Designer generated code

using grpc = global::Grpc.Core;

namespace Privaria.Gateway.V1 {
  public static class AuthService
  {
    /// <summary>
    /// Prefix shared by all three call paths, for example
    /// /privaria.gateway.v1.AuthService/RenewAuth; renaming it changes every path at once.
    /// </summary>
    static readonly string __ServiceName = "privaria.gateway.v1.AuthService";

    /// <summary>
    /// Each marshaller pairs ToByteArray for writing with the type's static parser for reading; a
    /// parser throws when handed malformed bytes.
    /// </summary>
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.CreateAuthRequest> __Marshaller_privaria_gateway_v1_CreateAuthRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.CreateAuthRequest.Parser.ParseFrom);
    /// <summary>
    /// Used as the response marshaller by both CreateAuth and RenewAuth, so both calls put the same
    /// Auth message on the wire.
    /// </summary>
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.Auth> __Marshaller_privaria_gateway_v1_Auth = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.Auth.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.DeleteAuthRequest> __Marshaller_privaria_gateway_v1_DeleteAuthRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.DeleteAuthRequest.Parser.ParseFrom);
    /// <summary>
    /// Empty has no fields, so DeleteAuth's reply carries no data; success or failure is told only
    /// by the call's status.
    /// </summary>
    static readonly grpc::Marshaller<global::Google.Protobuf.WellKnownTypes.Empty> __Marshaller_google_protobuf_Empty = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Google.Protobuf.WellKnownTypes.Empty.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.RenewAuthRequest> __Marshaller_privaria_gateway_v1_RenewAuthRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.RenewAuthRequest.Parser.ParseFrom);

    /// <summary>
    /// Field order matters: static initializers run top to bottom, so these three definitions must
    /// stay after the marshallers they read, or they would receive null.
    /// </summary>
    static readonly grpc::Method<global::Privaria.Gateway.V1.CreateAuthRequest, global::Privaria.Gateway.V1.Auth> __Method_CreateAuth = new grpc::Method<global::Privaria.Gateway.V1.CreateAuthRequest, global::Privaria.Gateway.V1.Auth>(
        grpc::MethodType.Unary,
        __ServiceName,
        "CreateAuth",
        __Marshaller_privaria_gateway_v1_CreateAuthRequest,
        __Marshaller_privaria_gateway_v1_Auth);

    /// <summary>
    /// Pairs the delete request with the Empty marshaller; callers of DeleteAuth get no payload
    /// back.
    /// </summary>
    static readonly grpc::Method<global::Privaria.Gateway.V1.DeleteAuthRequest, global::Google.Protobuf.WellKnownTypes.Empty> __Method_DeleteAuth = new grpc::Method<global::Privaria.Gateway.V1.DeleteAuthRequest, global::Google.Protobuf.WellKnownTypes.Empty>(
        grpc::MethodType.Unary,
        __ServiceName,
        "DeleteAuth",
        __Marshaller_privaria_gateway_v1_DeleteAuthRequest,
        __Marshaller_google_protobuf_Empty);

    /// <summary>
    /// RenewAuth reuses the Auth response marshaller, so a renewed auth is decoded exactly like a
    /// freshly created one.
    /// </summary>
    static readonly grpc::Method<global::Privaria.Gateway.V1.RenewAuthRequest, global::Privaria.Gateway.V1.Auth> __Method_RenewAuth = new grpc::Method<global::Privaria.Gateway.V1.RenewAuthRequest, global::Privaria.Gateway.V1.Auth>(
        grpc::MethodType.Unary,
        __ServiceName,
        "RenewAuth",
        __Marshaller_privaria_gateway_v1_RenewAuthRequest,
        __Marshaller_privaria_gateway_v1_Auth);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      // Index 3 is the fourth service in the reflection file descriptor; it must follow this
      // service's position there.
      get { return global::Privaria.Gateway.V1.GatewayRpcReflection.Descriptor.Services[3]; }
    }
    /// <summary>
    /// Interface exported by the server.
    /// </summary>
    public abstract class AuthServiceBase
    {
      /// <summary>
      /// Creates a standard auth for a client and returns it to the client.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.Auth> CreateAuth(global::Privaria.Gateway.V1.CreateAuthRequest request, grpc::ServerCallContext context)
      {
        // Every handler here fails with Unimplemented and an empty detail until overridden, and
        // each one is overridden separately, so a subclass may implement some calls and leave the
        // rest failing this way.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Deletes an auth that is mapped to a client.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Google.Protobuf.WellKnownTypes.Empty> DeleteAuth(global::Privaria.Gateway.V1.DeleteAuthRequest request, grpc::ServerCallContext context)
      {
        // Same default as the other handlers; an override returns an Empty instance to signal
        // success.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// Renews an existing auth.
      /// </summary>
      public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.Auth> RenewAuth(global::Privaria.Gateway.V1.RenewAuthRequest request, grpc::ServerCallContext context)
      {
        // Left as is, renewal calls fail with Unimplemented even when CreateAuth is overridden.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

    }

    /// <summary>Client for AuthService</summary>
    public class AuthServiceClient : grpc::ClientBase<AuthServiceClient>
    {
      /// <summary>Creates a new client for AuthService</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      public AuthServiceClient(grpc::Channel channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for AuthService that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      public AuthServiceClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      protected AuthServiceClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      protected AuthServiceClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      /// <summary>
      /// Wraps headers, deadline and cancellation token into CallOptions and forwards; a null
      /// deadline sets none.
      /// </summary>
      public virtual global::Privaria.Gateway.V1.Auth CreateAuth(global::Privaria.Gateway.V1.CreateAuthRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CreateAuth(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Privaria.Gateway.V1.Auth CreateAuth(global::Privaria.Gateway.V1.CreateAuthRequest request, grpc::CallOptions options)
      {
        // Waits on the calling thread for the server's reply; a non-OK status becomes
        // RpcException, and the null host lets the channel choose.
        return CallInvoker.BlockingUnaryCall(__Method_CreateAuth, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.Auth> CreateAuthAsync(global::Privaria.Gateway.V1.CreateAuthRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return CreateAuthAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Non-blocking form: the AsyncUnaryCall's ResponseAsync task yields the Auth or faults with
      /// RpcException.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.Auth> CreateAuthAsync(global::Privaria.Gateway.V1.CreateAuthRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_CreateAuth, null, options, request);
      }
      /// <summary>
      /// Same option packing as for CreateAuth, forwarding to the CallOptions overload.
      /// </summary>
      public virtual global::Google.Protobuf.WellKnownTypes.Empty DeleteAuth(global::Privaria.Gateway.V1.DeleteAuthRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return DeleteAuth(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual global::Google.Protobuf.WellKnownTypes.Empty DeleteAuth(global::Privaria.Gateway.V1.DeleteAuthRequest request, grpc::CallOptions options)
      {
        // Returns an Empty message on success; any failure surfaces as RpcException instead.
        return CallInvoker.BlockingUnaryCall(__Method_DeleteAuth, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> DeleteAuthAsync(global::Privaria.Gateway.V1.DeleteAuthRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return DeleteAuthAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      public virtual grpc::AsyncUnaryCall<global::Google.Protobuf.WellKnownTypes.Empty> DeleteAuthAsync(global::Privaria.Gateway.V1.DeleteAuthRequest request, grpc::CallOptions options)
      {
        // Awaiting the returned call's response only confirms completion, because Empty holds no
        // data.
        return CallInvoker.AsyncUnaryCall(__Method_DeleteAuth, null, options, request);
      }
      public virtual global::Privaria.Gateway.V1.Auth RenewAuth(global::Privaria.Gateway.V1.RenewAuthRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RenewAuth(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Yields an Auth of the same type CreateAuth returns, so callers can store either result the
      /// same way.
      /// </summary>
      public virtual global::Privaria.Gateway.V1.Auth RenewAuth(global::Privaria.Gateway.V1.RenewAuthRequest request, grpc::CallOptions options)
      {
        return CallInvoker.BlockingUnaryCall(__Method_RenewAuth, null, options, request);
      }
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.Auth> RenewAuthAsync(global::Privaria.Gateway.V1.RenewAuthRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        return RenewAuthAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// Asynchronous renewal; the result task faults with RpcException when the server returns a
      /// non-OK status.
      /// </summary>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.Auth> RenewAuthAsync(global::Privaria.Gateway.V1.RenewAuthRequest request, grpc::CallOptions options)
      {
        return CallInvoker.AsyncUnaryCall(__Method_RenewAuth, null, options, request);
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      protected override AuthServiceClient NewInstance(ClientBaseConfiguration configuration)
      {
        // ClientBase uses this to build reconfigured copies, for example through WithHost, and
        // keeps the AuthServiceClient type.
        return new AuthServiceClient(configuration);
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    public static grpc::ServerServiceDefinition BindService(AuthServiceBase serviceImpl)
    {
      // Registers all three handlers whether or not the subclass overrides them; each delegate
      // calls the subclass's override when there is one, or the Unimplemented default otherwise.
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_CreateAuth, serviceImpl.CreateAuth)
          .AddMethod(__Method_DeleteAuth, serviceImpl.DeleteAuth)
          .AddMethod(__Method_RenewAuth, serviceImpl.RenewAuth).Build();
    }

  }
}
#endregion
