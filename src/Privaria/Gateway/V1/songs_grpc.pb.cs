#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;

namespace Privaria.Gateway.V1 {
  /// <summary>
  /// SongResults holds the call definitions, server base class and client for saving and reading
  /// song results.
  /// </summary>
  public static class SongResults
  {
    /// <summary>
    /// This full name is sent on every call as part of the request path, together with the method
    /// name. Server and client must agree on it exactly, including the package prefix. If only one
    /// side is renamed, every call fails as an unknown service rather than reaching a handler.
    /// </summary>
    static readonly string __ServiceName = "privaria.gateway.v1.SongResults";

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Google.Protobuf.Reflection.MessageDescriptor.ClrType", "Google.Protobuf.Reflection.FieldDescriptor.ClrType", Justification = "These are all message types that are generated.")]
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.CreateSongResultRequest> __Marshaller_privaria_gateway_v1_CreateSongResultRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.CreateSongResultRequest.Parser.ParseFrom);
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Google.Protobuf.Reflection.MessageDescriptor.ClrType", "Google.Protobuf.Reflection.FieldDescriptor.ClrType", Justification = "These are all message types that are generated.")]
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.SongResult> __Marshaller_privaria_gateway_v1_SongResult = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.SongResult.Parser.ParseFrom);
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Google.Protobuf.Reflection.MessageDescriptor.ClrType", "Google.Protobuf.Reflection.FieldDescriptor.ClrType", Justification = "These are all message types that are generated.")]
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.GetSongResultRequest> __Marshaller_privaria_gateway_v1_GetSongResultRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.GetSongResultRequest.Parser.ParseFrom);
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Google.Protobuf.Reflection.MessageDescriptor.ClrType", "Google.Protobuf.Reflection.FieldDescriptor.ClrType", Justification = "These are all message types that are generated.")]
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.ListSongResultsRequest> __Marshaller_privaria_gateway_v1_ListSongResultsRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.ListSongResultsRequest.Parser.ParseFrom);
    /// <summary>
    /// The list response is parsed in one piece on arrival. A large collection is therefore held
    /// fully in memory before any item is readable.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Google.Protobuf.Reflection.MessageDescriptor.ClrType", "Google.Protobuf.Reflection.FieldDescriptor.ClrType", Justification = "These are all message types that are generated.")]
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.ListSongResultsResponse> __Marshaller_privaria_gateway_v1_ListSongResultsResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.ListSongResultsResponse.Parser.ParseFrom);

    /// <summary>
    /// This is a unary method, meaning one request and one response. The string must equal the
    /// method name on the server. The first marshaller encodes what the client sends and the second
    /// decodes what comes back, so swapping them breaks the wire format.
    /// </summary>
    static readonly grpc::Method<global::Privaria.Gateway.V1.CreateSongResultRequest, global::Privaria.Gateway.V1.SongResult> __Method_CreateSongResult = new grpc::Method<global::Privaria.Gateway.V1.CreateSongResultRequest, global::Privaria.Gateway.V1.SongResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "CreateSongResult",
        __Marshaller_privaria_gateway_v1_CreateSongResultRequest,
        __Marshaller_privaria_gateway_v1_SongResult);

    /// <summary>
    /// This shares the SongResult response marshaller with CreateSongResult, since both return the
    /// same message type.
    /// </summary>
    static readonly grpc::Method<global::Privaria.Gateway.V1.GetSongResultRequest, global::Privaria.Gateway.V1.SongResult> __Method_GetSongResult = new grpc::Method<global::Privaria.Gateway.V1.GetSongResultRequest, global::Privaria.Gateway.V1.SongResult>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetSongResult",
        __Marshaller_privaria_gateway_v1_GetSongResultRequest,
        __Marshaller_privaria_gateway_v1_SongResult);

    /// <summary>
    /// This is a unary method, so the server must return the whole list in one
    /// ListSongResultsResponse.
    /// </summary>
    static readonly grpc::Method<global::Privaria.Gateway.V1.ListSongResultsRequest, global::Privaria.Gateway.V1.ListSongResultsResponse> __Method_ListSongResults = new grpc::Method<global::Privaria.Gateway.V1.ListSongResultsRequest, global::Privaria.Gateway.V1.ListSongResultsResponse>(
        grpc::MethodType.Unary,
        __ServiceName,
        "ListSongResults",
        __Marshaller_privaria_gateway_v1_ListSongResultsRequest,
        __Marshaller_privaria_gateway_v1_ListSongResultsResponse);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      // The index 10 is the position of SongResults among the services declared in the gateway
      // descriptor file. Adding, removing or reordering services in that file shifts the position,
      // so this stub must be regenerated with it. Otherwise Descriptor returns some other
      // service's description with no error.
      get { return global::Privaria.Gateway.V1.GatewayRpcReflection.Descriptor.Services[10]; }
    }

    /// <summary>Base class for server-side implementations of SongResults</summary>
    [grpc::BindServiceMethod(typeof(SongResults), "BindService")]
    public abstract class SongResultsBase
    {
      /// <summary>
      /// CreateSongResult produces a SongResult from `songs` and an array of
      /// NoteResult. `song_id` indicates the song played, `user_id` indicates
      /// the player.
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>The response to send back to the client (wrapped by a task).</returns>
      public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.SongResult> CreateSongResult(global::Privaria.Gateway.V1.CreateSongResultRequest request, grpc::ServerCallContext context)
      {
        // Every method here answers Unimplemented until a subclass overrides it. A server that
        // forgets an override still starts, and clients only learn of it from the status on their
        // call.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// GetSongResult returns a result for a given `id`, associated with the
      /// authenticated User.
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>The response to send back to the client (wrapped by a task).</returns>
      public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.SongResult> GetSongResult(global::Privaria.Gateway.V1.GetSongResultRequest request, grpc::ServerCallContext context)
      {
        // Without an override, clients receive the Unimplemented status.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// ListSongResults returns a collection of SongResult's associated with
      /// the authenticated User.
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>The response to send back to the client (wrapped by a task).</returns>
      public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.ListSongResultsResponse> ListSongResults(global::Privaria.Gateway.V1.ListSongResultsRequest request, grpc::ServerCallContext context)
      {
        // Without an override, clients receive the Unimplemented status.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

    }

    /// <summary>Client for SongResults</summary>
    public class SongResultsClient : grpc::ClientBase<SongResultsClient>
    {
      /// <summary>Creates a new client for SongResults</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      public SongResultsClient(grpc::Channel channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for SongResults that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      public SongResultsClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      protected SongResultsClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      protected SongResultsClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      /// <summary>
      /// CreateSongResult produces a SongResult from `songs` and an array of
      /// NoteResult. `song_id` indicates the song played, `user_id` indicates
      /// the player.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.SongResult CreateSongResult(global::Privaria.Gateway.V1.CreateSongResultRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // The three optional arguments are folded into one CallOptions value. A null deadline
        // means the call never times out on the client side. The default token never cancels.
        return CreateSongResult(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// CreateSongResult produces a SongResult from `songs` and an array of
      /// NoteResult. `song_id` indicates the song played, `user_id` indicates
      /// the player.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.SongResult CreateSongResult(global::Privaria.Gateway.V1.CreateSongResultRequest request, grpc::CallOptions options)
      {
        // BlockingUnaryCall holds the calling thread until the server answers, the deadline passes
        // or the token cancels. On Unity's main thread that stalls the frame loop for the whole
        // round trip. Callers there should prefer the Async form. The null argument means no host
        // override, so the channel's own target is used.
        return CallInvoker.BlockingUnaryCall(__Method_CreateSongResult, null, options, request);
      }
      /// <summary>
      /// CreateSongResult produces a SongResult from `songs` and an array of
      /// NoteResult. `song_id` indicates the song played, `user_id` indicates
      /// the player.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.SongResult> CreateSongResultAsync(global::Privaria.Gateway.V1.CreateSongResultRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This packs headers, deadline and token into CallOptions and delegates to the options
        // overload. Overriding only that overload therefore also covers this one.
        return CreateSongResultAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// CreateSongResult produces a SongResult from `songs` and an array of
      /// NoteResult. `song_id` indicates the song played, `user_id` indicates
      /// the player.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.SongResult> CreateSongResultAsync(global::Privaria.Gateway.V1.CreateSongResultRequest request, grpc::CallOptions options)
      {
        // The call starts immediately, and the returned object must be awaited or its
        // ResponseAsync observed. Disposing it before completion cancels the call. An exception
        // from the server appears only when the response is awaited.
        return CallInvoker.AsyncUnaryCall(__Method_CreateSongResult, null, options, request);
      }
      /// <summary>
      /// GetSongResult returns a result for a given `id`, associated with the
      /// authenticated User.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.SongResult GetSongResult(global::Privaria.Gateway.V1.GetSongResultRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This delegates to the CallOptions overload, so headers such as credentials passed here
        // reach the same single call path.
        return GetSongResult(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// GetSongResult returns a result for a given `id`, associated with the
      /// authenticated User.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.SongResult GetSongResult(global::Privaria.Gateway.V1.GetSongResultRequest request, grpc::CallOptions options)
      {
        // This blocks the caller until a result arrives or the call fails. A failure surfaces as
        // an RpcException carrying the server's status. Nothing is returned on error, so callers
        // must catch rather than test the result for null.
        return CallInvoker.BlockingUnaryCall(__Method_GetSongResult, null, options, request);
      }
      /// <summary>
      /// GetSongResult returns a result for a given `id`, associated with the
      /// authenticated User.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.SongResult> GetSongResultAsync(global::Privaria.Gateway.V1.GetSongResultRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // Optional arguments become CallOptions. Without a deadline, a lost connection can leave
        // the returned call pending indefinitely.
        return GetSongResultAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// GetSongResult returns a result for a given `id`, associated with the
      /// authenticated User.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.SongResult> GetSongResultAsync(global::Privaria.Gateway.V1.GetSongResultRequest request, grpc::CallOptions options)
      {
        // The call starts at once and the response is read through the returned object. Errors are
        // raised when the result is awaited, not here.
        return CallInvoker.AsyncUnaryCall(__Method_GetSongResult, null, options, request);
      }
      /// <summary>
      /// ListSongResults returns a collection of SongResult's associated with
      /// the authenticated User.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.ListSongResultsResponse ListSongResults(global::Privaria.Gateway.V1.ListSongResultsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This delegates to the options overload with the given headers, deadline and token.
        return ListSongResults(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// ListSongResults returns a collection of SongResult's associated with
      /// the authenticated User.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.ListSongResultsResponse ListSongResults(global::Privaria.Gateway.V1.ListSongResultsRequest request, grpc::CallOptions options)
      {
        // This is a blocking call, so a large listing keeps the thread waiting until the whole
        // response message has arrived and been parsed, since it is unary and not streamed.
        return CallInvoker.BlockingUnaryCall(__Method_ListSongResults, null, options, request);
      }
      /// <summary>
      /// ListSongResults returns a collection of SongResult's associated with
      /// the authenticated User.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.ListSongResultsResponse> ListSongResultsAsync(global::Privaria.Gateway.V1.ListSongResultsRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This folds the optional arguments into CallOptions and forwards them.
        return ListSongResultsAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// ListSongResults returns a collection of SongResult's associated with
      /// the authenticated User.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.ListSongResultsResponse> ListSongResultsAsync(global::Privaria.Gateway.V1.ListSongResultsRequest request, grpc::CallOptions options)
      {
        // The call is started here and its result is read from the returned call object. Awaiting
        // it yields the full list message or throws an RpcException.
        return CallInvoker.AsyncUnaryCall(__Method_ListSongResults, null, options, request);
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Method name should be PascalCase.")]
      protected override SongResultsClient NewInstance(ClientBaseConfiguration configuration)
      {
        // ClientBase uses this to build a copy with changed configuration. A subclass that adds
        // state should override it, or the copies lose that state.
        return new SongResultsClient(configuration);
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    public static grpc::ServerServiceDefinition BindService(SongResultsBase serviceImpl)
    {
      // Each method is bound to the implementation's virtual handler. A handler that is not
      // overridden stays registered and answers Unimplemented. Method names in a service must be
      // unique, or building fails.
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_CreateSongResult, serviceImpl.CreateSongResult)
          .AddMethod(__Method_GetSongResult, serviceImpl.GetSongResult)
          .AddMethod(__Method_ListSongResults, serviceImpl.ListSongResults).Build();
    }

  }
  /// <summary>
  /// Users holds the call definitions, server base class and client for profiles and weekly goals.
  /// </summary>
  public static class Users
  {
    /// <summary>
    /// This is the full service name the Users methods are routed under. It must stay identical to
    /// the name the server registered. A mismatch makes every Users call fail with an unimplemented
    /// or unknown service status instead of a typed error.
    /// </summary>
    static readonly string __ServiceName = "privaria.gateway.v1.Users";

    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Google.Protobuf.Reflection.MessageDescriptor.ClrType", "Google.Protobuf.Reflection.FieldDescriptor.ClrType", Justification = "These are all message types that are generated.")]
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.GetUserRequest> __Marshaller_privaria_gateway_v1_GetUserRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.GetUserRequest.Parser.ParseFrom);
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Google.Protobuf.Reflection.MessageDescriptor.ClrType", "Google.Protobuf.Reflection.FieldDescriptor.ClrType", Justification = "These are all message types that are generated.")]
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.User> __Marshaller_privaria_gateway_v1_User = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.User.Parser.ParseFrom);
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Google.Protobuf.Reflection.MessageDescriptor.ClrType", "Google.Protobuf.Reflection.FieldDescriptor.ClrType", Justification = "These are all message types that are generated.")]
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.SetUserGoalRequest> __Marshaller_privaria_gateway_v1_SetUserGoalRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.SetUserGoalRequest.Parser.ParseFrom);
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Google.Protobuf.Reflection.MessageDescriptor.ClrType", "Google.Protobuf.Reflection.FieldDescriptor.ClrType", Justification = "These are all message types that are generated.")]
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.UserGoal> __Marshaller_privaria_gateway_v1_UserGoal = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.UserGoal.Parser.ParseFrom);
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Google.Protobuf.Reflection.MessageDescriptor.ClrType", "Google.Protobuf.Reflection.FieldDescriptor.ClrType", Justification = "These are all message types that are generated.")]
    static readonly grpc::Marshaller<global::Privaria.Gateway.V1.GetUserGoalRequest> __Marshaller_privaria_gateway_v1_GetUserGoalRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.GetUserGoalRequest.Parser.ParseFrom);

    /// <summary>
    /// This is a unary method whose name string, under the service name above, forms the call path
    /// both sides must agree on.
    /// </summary>
    static readonly grpc::Method<global::Privaria.Gateway.V1.GetUserRequest, global::Privaria.Gateway.V1.User> __Method_GetUser = new grpc::Method<global::Privaria.Gateway.V1.GetUserRequest, global::Privaria.Gateway.V1.User>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetUser",
        __Marshaller_privaria_gateway_v1_GetUserRequest,
        __Marshaller_privaria_gateway_v1_User);

    /// <summary>
    /// SetUserGoal and GetUserGoal both return UserGoal and share its marshaller.
    /// </summary>
    static readonly grpc::Method<global::Privaria.Gateway.V1.SetUserGoalRequest, global::Privaria.Gateway.V1.UserGoal> __Method_SetUserGoal = new grpc::Method<global::Privaria.Gateway.V1.SetUserGoalRequest, global::Privaria.Gateway.V1.UserGoal>(
        grpc::MethodType.Unary,
        __ServiceName,
        "SetUserGoal",
        __Marshaller_privaria_gateway_v1_SetUserGoalRequest,
        __Marshaller_privaria_gateway_v1_UserGoal);

    static readonly grpc::Method<global::Privaria.Gateway.V1.GetUserGoalRequest, global::Privaria.Gateway.V1.UserGoal> __Method_GetUserGoal = new grpc::Method<global::Privaria.Gateway.V1.GetUserGoalRequest, global::Privaria.Gateway.V1.UserGoal>(
        grpc::MethodType.Unary,
        __ServiceName,
        "GetUserGoal",
        __Marshaller_privaria_gateway_v1_GetUserGoalRequest,
        __Marshaller_privaria_gateway_v1_UserGoal);

    /// <summary>Service descriptor</summary>
    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      // The index 11 picks Users from the same gateway descriptor's service list and sits right
      // after SongResults. Any change to the service order in the schema moves both indexes, and a
      // stale stub then reports the wrong service through reflection.
      get { return global::Privaria.Gateway.V1.GatewayRpcReflection.Descriptor.Services[11]; }
    }

    /// <summary>Base class for server-side implementations of Users</summary>
    [grpc::BindServiceMethod(typeof(Users), "BindService")]
    public abstract class UsersBase
    {
      /// <summary>
      /// GetUser retrieves a user, and associated metadata details, based on the
      /// authenticated identity.
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>The response to send back to the client (wrapped by a task).</returns>
      public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.User> GetUser(global::Privaria.Gateway.V1.GetUserRequest request, grpc::ServerCallContext context)
      {
        // Without an override, clients receive the Unimplemented status.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// SetUserGoal configures weekly goals.
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>The response to send back to the client (wrapped by a task).</returns>
      public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.UserGoal> SetUserGoal(global::Privaria.Gateway.V1.SetUserGoalRequest request, grpc::ServerCallContext context)
      {
        // Without an override, clients receive the Unimplemented status.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

      /// <summary>
      /// GetUserGoal returns a single weekly goal based on the current date.
      /// </summary>
      /// <param name="request">The request received from the client.</param>
      /// <param name="context">The context of the server-side call handler being invoked.</param>
      /// <returns>The response to send back to the client (wrapped by a task).</returns>
      public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.UserGoal> GetUserGoal(global::Privaria.Gateway.V1.GetUserGoalRequest request, grpc::ServerCallContext context)
      {
        // Without an override, clients receive the Unimplemented status.
        throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
      }

    }

    /// <summary>Client for Users</summary>
    public class UsersClient : grpc::ClientBase<UsersClient>
    {
      /// <summary>Creates a new client for Users</summary>
      /// <param name="channel">The channel to use to make remote calls.</param>
      public UsersClient(grpc::Channel channel) : base(channel)
      {
      }
      /// <summary>Creates a new client for Users that uses a custom <c>CallInvoker</c>.</summary>
      /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
      public UsersClient(grpc::CallInvoker callInvoker) : base(callInvoker)
      {
      }
      /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
      protected UsersClient() : base()
      {
      }
      /// <summary>Protected constructor to allow creation of configured clients.</summary>
      /// <param name="configuration">The client configuration.</param>
      protected UsersClient(ClientBaseConfiguration configuration) : base(configuration)
      {
      }

      /// <summary>
      /// GetUser retrieves a user, and associated metadata details, based on the
      /// authenticated identity.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.User GetUser(global::Privaria.Gateway.V1.GetUserRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This folds the optional arguments into CallOptions and forwards them to the options
        // overload.
        return GetUser(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// GetUser retrieves a user, and associated metadata details, based on the
      /// authenticated identity.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.User GetUser(global::Privaria.Gateway.V1.GetUserRequest request, grpc::CallOptions options)
      {
        // This blocks until the profile returns or the call fails with an RpcException. Avoid it
        // on the main game thread.
        return CallInvoker.BlockingUnaryCall(__Method_GetUser, null, options, request);
      }
      /// <summary>
      /// GetUser retrieves a user, and associated metadata details, based on the
      /// authenticated identity.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.User> GetUserAsync(global::Privaria.Gateway.V1.GetUserRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // The optional arguments become CallOptions before the asynchronous call is started.
        return GetUserAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// GetUser retrieves a user, and associated metadata details, based on the
      /// authenticated identity.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.User> GetUserAsync(global::Privaria.Gateway.V1.GetUserRequest request, grpc::CallOptions options)
      {
        // This starts the profile request without blocking. Failures show up when the result is
        // awaited.
        return CallInvoker.AsyncUnaryCall(__Method_GetUser, null, options, request);
      }
      /// <summary>
      /// SetUserGoal configures weekly goals.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.UserGoal SetUserGoal(global::Privaria.Gateway.V1.SetUserGoalRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This packs the optional arguments into CallOptions and forwards them.
        return SetUserGoal(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// SetUserGoal configures weekly goals.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.UserGoal SetUserGoal(global::Privaria.Gateway.V1.SetUserGoalRequest request, grpc::CallOptions options)
      {
        // This is a blocking call. If the deadline expires after the request was sent, the client
        // sees DeadlineExceeded even though the server may still have applied the goal. A caller
        // that retries should expect the goal to possibly be set already.
        return CallInvoker.BlockingUnaryCall(__Method_SetUserGoal, null, options, request);
      }
      /// <summary>
      /// SetUserGoal configures weekly goals.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.UserGoal> SetUserGoalAsync(global::Privaria.Gateway.V1.SetUserGoalRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // The optional arguments become CallOptions before the goal update is sent.
        return SetUserGoalAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// SetUserGoal configures weekly goals.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.UserGoal> SetUserGoalAsync(global::Privaria.Gateway.V1.SetUserGoalRequest request, grpc::CallOptions options)
      {
        // This starts the goal update without blocking. Awaiting the returned object gives the
        // stored goal or throws an RpcException.
        return CallInvoker.AsyncUnaryCall(__Method_SetUserGoal, null, options, request);
      }
      /// <summary>
      /// GetUserGoal returns a single weekly goal based on the current date.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.UserGoal GetUserGoal(global::Privaria.Gateway.V1.GetUserGoalRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // This packs the optional arguments into CallOptions and forwards them.
        return GetUserGoal(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// GetUserGoal returns a single weekly goal based on the current date.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      public virtual global::Privaria.Gateway.V1.UserGoal GetUserGoal(global::Privaria.Gateway.V1.GetUserGoalRequest request, grpc::CallOptions options)
      {
        // This blocks until the goal for the current week arrives or the call fails.
        return CallInvoker.BlockingUnaryCall(__Method_GetUserGoal, null, options, request);
      }
      /// <summary>
      /// GetUserGoal returns a single weekly goal based on the current date.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.UserGoal> GetUserGoalAsync(global::Privaria.Gateway.V1.GetUserGoalRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
      {
        // The optional arguments become CallOptions before the lookup is started.
        return GetUserGoalAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      /// GetUserGoal returns a single weekly goal based on the current date.
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.UserGoal> GetUserGoalAsync(global::Privaria.Gateway.V1.GetUserGoalRequest request, grpc::CallOptions options)
      {
        // This starts the goal lookup without blocking. Errors surface only when the response is
        // awaited.
        return CallInvoker.AsyncUnaryCall(__Method_GetUserGoal, null, options, request);
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Method name should be PascalCase.")]
      protected override UsersClient NewInstance(ClientBaseConfiguration configuration)
      {
        // This builds configured copies of the client. Subclasses must override it to keep their
        // own type.
        return new UsersClient(configuration);
      }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    public static grpc::ServerServiceDefinition BindService(UsersBase serviceImpl)
    {
      // This registers all three Users handlers on one service definition, which the server must
      // add before it starts.
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_GetUser, serviceImpl.GetUser)
          .AddMethod(__Method_SetUserGoal, serviceImpl.SetUserGoal)
          .AddMethod(__Method_GetUserGoal, serviceImpl.GetUserGoal).Build();
    }

  }
}
#endregion
