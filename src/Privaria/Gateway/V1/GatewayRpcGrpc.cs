#pragma warning disable 0414, 1591
#region Designer generated code

using grpc = global::Grpc.Core;

namespace Privaria.Gateway.V1 {
  public static class SMSTokens
  {
    /// <summary>
    /// The fully qualified proto name is sent on the wire as the path prefix, for example
    /// "/privaria.gateway.v1.SMSTokens/CreateSMSToken". It must match the server byte for byte,
    /// including case, or every call fails as unimplemented.
    /// </summary>
    static readonly string __ServiceName = "privaria.gateway.v1.SMSTokens";

    /// <summary>
    /// Each marshaller serializes with protobuf ToByteArray and parses with the message's static
    /// parser. A payload that fails to parse throws during the call and reaches the caller as a
    /// failed call rather than a null message.
    /// </summary>
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.CreateSMSTokenRequest> __Marshaller_privaria_gateway_v1_CreateSMSTokenRequest = grpc::Marshallers.Create((global::Privaria.Gateway.V1.CreateSMSTokenRequest arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.CreateSMSTokenRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.SMSToken> __Marshaller_privaria_gateway_v1_SMSToken = grpc::Marshallers.Create((global::Privaria.Gateway.V1.SMSToken arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.SMSToken.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.VerifySMSTokenRequest> __Marshaller_privaria_gateway_v1_VerifySMSTokenRequest = grpc::Marshallers.Create((global::Privaria.Gateway.V1.VerifySMSTokenRequest arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.VerifySMSTokenRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.VerifySMSTokenResponse> __Marshaller_privaria_gateway_v1_VerifySMSTokenResponse = grpc::Marshallers.Create((global::Privaria.Gateway.V1.VerifySMSTokenResponse arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.VerifySMSTokenResponse.Parser.ParseFrom);

    /// <summary>
    /// This is unary: one request message and one response message. The method name string is the
    /// second half of the call path, so it must equal the rpc name in the proto file exactly.
    /// </summary>
    static readonly grpc::Method<global::Privaria.Gateway.V1.CreateSMSTokenRequest, global::Privaria.Gateway.V1.SMSToken> __Method_CreateSMSToken = new grpc::Method<global::Privaria.Gateway.V1.CreateSMSTokenRequest, global::Privaria.Gateway.V1.SMSToken>(
        grpc::MethodType.Unary,
        __ServiceName,
        "CreateSMSToken",
        __Marshaller_privaria_gateway_v1_CreateSMSTokenRequest,
        __Marshaller_privaria_gateway_v1_SMSToken);

    /// <summary>
    /// The method name "VerifySMSToken" is matched literally by the server. Renaming the C# member
    /// is harmless, but changing this string breaks the call.
    /// </summary>
    static readonly grpc::Method<global::Privaria.Gateway.V1.VerifySMSTokenRequest, global::Privaria.Gateway.V1.VerifySMSTokenResponse> __Method_VerifySMSToken = new grpc::Method<global::Privaria.Gateway.V1.VerifySMSTokenRequest, global::Privaria.Gateway.V1.VerifySMSTokenResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "VerifySMSToken",
        __Marshaller_privaria_gateway_v1_VerifySMSTokenRequest,
        __Marshaller_privaria_gateway_v1_VerifySMSTokenResponse);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      // The index picks this service by its position among the services declared in the gateway
      // proto file, so 7 holds only while SMSTokens stays the eighth service there. If services
      // are added or reordered above it, this property returns a different service's descriptor,
      // and nothing here reports the mismatch.
      get { return global::Privaria.Gateway.V1.GatewayRpcReflection.Descriptor.Services[7]; }
    }

    /// <summary>Base class for server-side implementations of SMSTokens</summary>
    public abstract class SMSTokensBase
    {
      /// <summary>
      ///  Create an SMS token.
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>The response to send back to the client (wrapped by a task).</returns>
      public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.SMSToken> CreateSMSToken(global::Privaria.Gateway.V1.CreateSMSTokenRequest request, grpc::ServerCallContext context)
      {
        // A server subclass that does not override this method answers the client with status
        // Unimplemented and an empty detail string, instead of leaving the call hanging.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      ///  Verify an SMS token.
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>The response to send back to the client (wrapped by a task).</returns>
      public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.VerifySMSTokenResponse> VerifySMSToken(global::Privaria.Gateway.V1.VerifySMSTokenRequest request, grpc::ServerCallContext context)
      {
        // If this is not overridden, VerifySMSToken calls end with Unimplemented on the client
        // side as an RpcException.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

    }

    /// <summary>Client for SMSTokens</summary>
    public class SMSTokensClient : grpc::ClientBase<SMSTokensClient>
    {
      /// <summary>Creates a new client for SMSTokens</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      public SMSTokensClient(grpc::Channel channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for SMSTokens that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      public SMSTokensClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      protected SMSTokensClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      protected SMSTokensClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      /// <summary>
      ///  Create an SMS token.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.SMSToken CreateSMSToken(global::Privaria.Gateway.V1.CreateSMSTokenRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This packs the loose arguments into CallOptions. A null deadline means no deadline, and
        // the default token never cancels, so a call made with defaults waits as long as the
        // channel allows.
        return CreateSMSToken(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///  Create an SMS token.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.SMSToken CreateSMSToken(global::Privaria.Gateway.V1.CreateSMSTokenRequest request, grpc::CallOptions options)
      {
        // This blocks the calling thread until the response arrives or the call fails. A non-OK
        // status is thrown as RpcException. The null host argument leaves the channel's own target
        // in place.
        return CallInvoker.BlockingUnaryCall(__Method_CreateSMSToken, null, options, request);
      }
      /// <summary>
      ///  Create an SMS token.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.SMSToken> CreateSMSTokenAsync(global::Privaria.Gateway.V1.CreateSMSTokenRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Same defaults as the blocking overload: no deadline and no cancellation unless the
        // caller supplies them.
        return CreateSMSTokenAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///  Create an SMS token.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.SMSToken> CreateSMSTokenAsync(global::Privaria.Gateway.V1.CreateSMSTokenRequest request, grpc::CallOptions options)
      {
        // This returns at once. Errors surface only when ResponseAsync is awaited, and the
        // returned call object should be disposed if its response is abandoned.
        return CallInvoker.AsyncUnaryCall(__Method_CreateSMSToken, null, options, request);
      }
      /// <summary>
      ///  Verify an SMS token.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.VerifySMSTokenResponse VerifySMSToken(global::Privaria.Gateway.V1.VerifySMSTokenRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This packs headers, deadline and token into CallOptions. Omitting all three gives a call
        // with no time limit.
        return VerifySMSToken(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///  Verify an SMS token.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.VerifySMSTokenResponse VerifySMSToken(global::Privaria.Gateway.V1.VerifySMSTokenRequest request, grpc::CallOptions options)
      {
        // This blocks until the verify response or an RpcException. The host argument is null, so
        // the channel target is used.
        return CallInvoker.BlockingUnaryCall(__Method_VerifySMSToken, null, options, request);
      }
      /// <summary>
      ///  Verify an SMS token.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.VerifySMSTokenResponse> VerifySMSTokenAsync(global::Privaria.Gateway.V1.VerifySMSTokenRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This wraps the optional arguments in CallOptions before starting the asynchronous call.
        return VerifySMSTokenAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///  Verify an SMS token.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.VerifySMSTokenResponse> VerifySMSTokenAsync(global::Privaria.Gateway.V1.VerifySMSTokenRequest request, grpc::CallOptions options)
      {
        // This returns immediately. A failure status is raised when the response task is awaited,
        // not here.
        return CallInvoker.AsyncUnaryCall(__Method_VerifySMSToken, null, options, request);
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      protected override SMSTokensClient NewInstance(ClientBaseConfiguration configuration)
      {
        // ClientBase calls this to build a copy with changed configuration, for example from
        // WithHost. Subclasses need their own override to keep their type in such copies.
        return new SMSTokensClient(configuration);
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    public static grpc::ServerServiceDefinition BindService(SMSTokensBase serviceImpl)
    {
      // Both rpcs are bound to the given instance. A method left unoverridden is still registered
      // and answers with Unimplemented.
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_CreateSMSToken, serviceImpl.CreateSMSToken)
          .AddMethod(__Method_VerifySMSToken, serviceImpl.VerifySMSToken).Build();
    }

  }
  public static class PushTokens
  {
    /// <summary>
    /// This forms the call path prefix, for example
    /// "/privaria.gateway.v1.PushTokens/ListPushTokens". A server registered under any other
    /// package or spelling rejects the call.
    /// </summary>
    static readonly string __ServiceName = "privaria.gateway.v1.PushTokens";

    /// <summary>
    /// These marshallers use the same protobuf encode and decode pairing as the other services.
    /// Request and response types must match the proto messages on both ends, or parsing fails or
    /// misreads fields.
    /// </summary>
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.CreatePushTokenRequest> __Marshaller_privaria_gateway_v1_CreatePushTokenRequest = grpc::Marshallers.Create((global::Privaria.Gateway.V1.CreatePushTokenRequest arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.CreatePushTokenRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.PushToken> __Marshaller_privaria_gateway_v1_PushToken = grpc::Marshallers.Create((global::Privaria.Gateway.V1.PushToken arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.PushToken.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.ListPushTokensRequest> __Marshaller_privaria_gateway_v1_ListPushTokensRequest = grpc::Marshallers.Create((global::Privaria.Gateway.V1.ListPushTokensRequest arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.ListPushTokensRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.ListPushTokensResponse> __Marshaller_privaria_gateway_v1_ListPushTokensResponse = grpc::Marshallers.Create((global::Privaria.Gateway.V1.ListPushTokensResponse arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.ListPushTokensResponse.Parser.ParseFrom);

    /// <summary>
    /// This is a unary call named by the literal "CreatePushToken". The server binds the same
    /// Method object through BindService, which keeps the client and server paths identical inside
    /// this process.
    /// </summary>
    static readonly grpc::Method<global::Privaria.Gateway.V1.CreatePushTokenRequest, global::Privaria.Gateway.V1.PushToken> __Method_CreatePushToken = new grpc::Method<global::Privaria.Gateway.V1.CreatePushTokenRequest, global::Privaria.Gateway.V1.PushToken>(
        grpc::MethodType.Unary,
        __ServiceName,
        "CreatePushToken",
        __Marshaller_privaria_gateway_v1_CreatePushTokenRequest,
        __Marshaller_privaria_gateway_v1_PushToken);

    /// <summary>
    /// This is a unary call, so a list is returned as one ListPushTokensResponse message, not as a
    /// stream.
    /// </summary>
    static readonly grpc::Method<global::Privaria.Gateway.V1.ListPushTokensRequest, global::Privaria.Gateway.V1.ListPushTokensResponse> __Method_ListPushTokens = new grpc::Method<global::Privaria.Gateway.V1.ListPushTokensRequest, global::Privaria.Gateway.V1.ListPushTokensResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "ListPushTokens",
        __Marshaller_privaria_gateway_v1_ListPushTokensRequest,
        __Marshaller_privaria_gateway_v1_ListPushTokensResponse);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      // This is index 8 by declaration order in the proto file, one after SMSTokens. Reordering
      // services in that file shifts the index, and this property then silently describes the
      // wrong service.
      get { return global::Privaria.Gateway.V1.GatewayRpcReflection.Descriptor.Services[8]; }
    }

    /// <summary>Base class for server-side implementations of PushTokens</summary>
    public abstract class PushTokensBase
    {
      /// <summary>
      ///  Create a new push token.
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>The response to send back to the client (wrapped by a task).</returns>
      public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.PushToken> CreatePushToken(global::Privaria.Gateway.V1.CreatePushTokenRequest request, grpc::ServerCallContext context)
      {
        // If this is not overridden, clients receive status Unimplemented for CreatePushToken.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      ///  List the push tokens
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>The response to send back to the client (wrapped by a task).</returns>
      public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.ListPushTokensResponse> ListPushTokens(global::Privaria.Gateway.V1.ListPushTokensRequest request, grpc::ServerCallContext context)
      {
        // If this is not overridden, clients receive status Unimplemented for ListPushTokens.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

    }

    /// <summary>Client for PushTokens</summary>
    public class PushTokensClient : grpc::ClientBase<PushTokensClient>
    {
      /// <summary>Creates a new client for PushTokens</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      public PushTokensClient(grpc::Channel channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for PushTokens that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      public PushTokensClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      protected PushTokensClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      protected PushTokensClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      /// <summary>
      ///  Create a new push token.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.PushToken CreatePushToken(global::Privaria.Gateway.V1.CreatePushTokenRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This builds CallOptions from the optional arguments. The defaults give no deadline and
        // no cancellation.
        return CreatePushToken(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///  Create a new push token.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.PushToken CreatePushToken(global::Privaria.Gateway.V1.CreatePushTokenRequest request, grpc::CallOptions options)
      {
        // This blocks the caller until the server replies. A failure status throws RpcException.
        return CallInvoker.BlockingUnaryCall(__Method_CreatePushToken, null, options, request);
      }
      /// <summary>
      ///  Create a new push token.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.PushToken> CreatePushTokenAsync(global::Privaria.Gateway.V1.CreatePushTokenRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This wraps the optional arguments in CallOptions for the asynchronous call.
        return CreatePushTokenAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///  Create a new push token.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.PushToken> CreatePushTokenAsync(global::Privaria.Gateway.V1.CreatePushTokenRequest request, grpc::CallOptions options)
      {
        // This returns without waiting. Errors appear when ResponseAsync is awaited.
        return CallInvoker.AsyncUnaryCall(__Method_CreatePushToken, null, options, request);
      }
      /// <summary>
      ///  List the push tokens
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.ListPushTokensResponse ListPushTokens(global::Privaria.Gateway.V1.ListPushTokensRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This builds CallOptions from the optional arguments. The defaults give no deadline.
        return ListPushTokens(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///  List the push tokens
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.ListPushTokensResponse ListPushTokens(global::Privaria.Gateway.V1.ListPushTokensRequest request, grpc::CallOptions options)
      {
        // This blocks until the whole token list arrives or RpcException is thrown.
        return CallInvoker.BlockingUnaryCall(__Method_ListPushTokens, null, options, request);
      }
      /// <summary>
      ///  List the push tokens
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.ListPushTokensResponse> ListPushTokensAsync(global::Privaria.Gateway.V1.ListPushTokensRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This wraps the optional arguments in CallOptions for the asynchronous call.
        return ListPushTokensAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///  List the push tokens
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.ListPushTokensResponse> ListPushTokensAsync(global::Privaria.Gateway.V1.ListPushTokensRequest request, grpc::CallOptions options)
      {
        // This returns at once. Failures surface on await of the response.
        return CallInvoker.AsyncUnaryCall(__Method_ListPushTokens, null, options, request);
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      protected override PushTokensClient NewInstance(ClientBaseConfiguration configuration)
      {
        // ClientBase uses this when it derives a reconfigured copy of this client.
        return new PushTokensClient(configuration);
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    public static grpc::ServerServiceDefinition BindService(PushTokensBase serviceImpl)
    {
      // Both push token rpcs are registered against serviceImpl. Unoverridden ones report
      // Unimplemented.
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_CreatePushToken, serviceImpl.CreatePushToken)
          .AddMethod(__Method_ListPushTokens, serviceImpl.ListPushTokens).Build();
    }

  }
  public static class Songs
  {
    /// <summary>
    /// This forms the call path prefix, for example "/privaria.gateway.v1.Songs/GetSong". It has to
    /// stay in step with the package and service name in the proto file.
    /// </summary>
    static readonly string __ServiceName = "privaria.gateway.v1.Songs";

    /// <summary>
    /// These marshallers use protobuf encode and decode. A server built against a different message
    /// layout still parses by field number, so renamed fields keep working but renumbered ones do
    /// not.
    /// </summary>
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.GetSongRequest> __Marshaller_privaria_gateway_v1_GetSongRequest = grpc::Marshallers.Create((global::Privaria.Gateway.V1.GetSongRequest arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.GetSongRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.Song> __Marshaller_privaria_gateway_v1_Song = grpc::Marshallers.Create((global::Privaria.Gateway.V1.Song arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.Song.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.ListSongsRequest> __Marshaller_privaria_gateway_v1_ListSongsRequest = grpc::Marshallers.Create((global::Privaria.Gateway.V1.ListSongsRequest arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.ListSongsRequest.Parser.ParseFrom);
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.ListSongsResponse> __Marshaller_privaria_gateway_v1_ListSongsResponse = grpc::Marshallers.Create((global::Privaria.Gateway.V1.ListSongsResponse arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.ListSongsResponse.Parser.ParseFrom);

    /// <summary>
    /// This is a unary call returning a single Song. The literal name must match the rpc in the
    /// proto file.
    /// </summary>
    static readonly grpc::Method<global::Privaria.Gateway.V1.GetSongRequest, global::Privaria.Gateway.V1.Song> __Method_GetSong = new grpc::Method<global::Privaria.Gateway.V1.GetSongRequest, global::Privaria.Gateway.V1.Song>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetSong",
        __Marshaller_privaria_gateway_v1_GetSongRequest,
        __Marshaller_privaria_gateway_v1_Song);

    /// <summary>
    /// This is a unary call, so the whole song list arrives in one ListSongsResponse message.
    /// </summary>
    static readonly grpc::Method<global::Privaria.Gateway.V1.ListSongsRequest, global::Privaria.Gateway.V1.ListSongsResponse> __Method_ListSongs = new grpc::Method<global::Privaria.Gateway.V1.ListSongsRequest, global::Privaria.Gateway.V1.ListSongsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "ListSongs",
        __Marshaller_privaria_gateway_v1_ListSongsRequest,
        __Marshaller_privaria_gateway_v1_ListSongsResponse);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      // This is index 9 by declaration order in the proto file. It must change together with any
      // reordering of the services above Songs, or reflection users get another service's
      // descriptor.
      get { return global::Privaria.Gateway.V1.GatewayRpcReflection.Descriptor.Services[9]; }
    }

    /// <summary>Base class for server-side implementations of Songs</summary>
    public abstract class SongsBase
    {
      /// <summary>
      ///  Get a song.
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>The response to send back to the client (wrapped by a task).</returns>
      public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.Song> GetSong(global::Privaria.Gateway.V1.GetSongRequest request, grpc::ServerCallContext context)
      {
        // If this is not overridden, clients receive status Unimplemented for GetSong.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      ///  List songs.
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>The response to send back to the client (wrapped by a task).</returns>
      public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.ListSongsResponse> ListSongs(global::Privaria.Gateway.V1.ListSongsRequest request, grpc::ServerCallContext context)
      {
        // If this is not overridden, clients receive status Unimplemented for ListSongs.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

    }

    /// <summary>Client for Songs</summary>
    public class SongsClient : grpc::ClientBase<SongsClient>
    {
      /// <summary>Creates a new client for Songs</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      public SongsClient(grpc::Channel channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for Songs that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      public SongsClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      protected SongsClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      protected SongsClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      /// <summary>
      ///  Get a song.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.Song GetSong(global::Privaria.Gateway.V1.GetSongRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This builds CallOptions from the optional arguments. The defaults give no deadline and
        // no cancellation.
        return GetSong(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///  Get a song.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.Song GetSong(global::Privaria.Gateway.V1.GetSongRequest request, grpc::CallOptions options)
      {
        // This blocks the calling thread until the song arrives or RpcException is thrown.
        return CallInvoker.BlockingUnaryCall(__Method_GetSong, null, options, request);
      }
      /// <summary>
      ///  Get a song.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.Song> GetSongAsync(global::Privaria.Gateway.V1.GetSongRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This wraps the optional arguments in CallOptions for the asynchronous call.
        return GetSongAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///  Get a song.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.Song> GetSongAsync(global::Privaria.Gateway.V1.GetSongRequest request, grpc::CallOptions options)
      {
        // This returns immediately. Errors surface when ResponseAsync is awaited.
        return CallInvoker.AsyncUnaryCall(__Method_GetSong, null, options, request);
      }
      /// <summary>
      ///  List songs.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.ListSongsResponse ListSongs(global::Privaria.Gateway.V1.ListSongsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This builds CallOptions from the optional arguments. The defaults give no deadline.
        return ListSongs(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///  List songs.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.ListSongsResponse ListSongs(global::Privaria.Gateway.V1.ListSongsRequest request, grpc::CallOptions options)
      {
        // This blocks until the full list message arrives or RpcException is thrown.
        return CallInvoker.BlockingUnaryCall(__Method_ListSongs, null, options, request);
      }
      /// <summary>
      ///  List songs.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.ListSongsResponse> ListSongsAsync(global::Privaria.Gateway.V1.ListSongsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This wraps the optional arguments in CallOptions for the asynchronous call.
        return ListSongsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///  List songs.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.ListSongsResponse> ListSongsAsync(global::Privaria.Gateway.V1.ListSongsRequest request, grpc::CallOptions options)
      {
        // This returns at once. Failures surface on await.
        return CallInvoker.AsyncUnaryCall(__Method_ListSongs, null, options, request);
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      protected override SongsClient NewInstance(ClientBaseConfiguration configuration)
      {
        // ClientBase uses this when it derives a reconfigured copy of this client.
        return new SongsClient(configuration);
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    public static grpc::ServerServiceDefinition BindService(SongsBase serviceImpl)
    {
      // Both song rpcs are registered against serviceImpl. Unoverridden ones report Unimplemented.
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_GetSong, serviceImpl.GetSong)
          .AddMethod(__Method_ListSongs, serviceImpl.ListSongs).Build();
    }

  }
}
#endregion
