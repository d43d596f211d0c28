/*
 * Describes the Exercises gRPC service for both client and server: three unary calls named
 * GetExercise, ListExercises and FindRecommendedExercises. Six marshallers, one per message type,
 * move protobuf messages to and from bytes, and three Method objects bind each call name to its
 * request and response marshallers. ExercisesClient sends through its CallInvoker using those
 * Method objects, while BindService maps the same objects to an ExercisesBase subclass. A call
 * therefore reaches the server only when both sides agree on service name, call name and message
 * types.
 */
#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;
namespace Privaria {
  namespace Gateway {
    namespace V1 {
      /// <summary>
      /// Static entry point for the "privaria.gateway.v1.Exercises" service, with one client, one
      /// server base and the shared method table that both sides must agree on.
      /// </summary>
      public static class Exercises
      {
        /// <summary>
        /// Protobuf package plus service name. gRPC joins it with each call name into a path such
        /// as /privaria.gateway.v1.Exercises/ListExercises, which the server matches exactly, so
        /// editing it on one side only makes every call fail as unimplemented.
        /// </summary>
        static readonly string __ServiceName = "privaria.gateway.v1.Exercises";

        /// <summary>
        /// Serialises through MessageExtensions.ToByteArray and parses with the static Parser of
        /// the message type. Malformed bytes make ParseFrom throw, so the call fails instead of
        /// yielding a partial message.
        /// </summary>
        static readonly grpc::Marshaller<global::Privaria.Gateway.V1.GetExerciseRequest> __Marshaller_privaria_gateway_v1_GetExerciseRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.GetExerciseRequest.Parser.ParseFrom);
        /// <summary>
        /// Exercise appears only as a response in this service, as the reply to GetExercise.
        /// </summary>
        static readonly grpc::Marshaller<global::Privaria.Gateway.V1.Exercise> __Marshaller_privaria_gateway_v1_Exercise = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.Exercise.Parser.ParseFrom);
        static readonly grpc::Marshaller<global::Privaria.Gateway.V1.ListExercisesRequest> __Marshaller_privaria_gateway_v1_ListExercisesRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.ListExercisesRequest.Parser.ParseFrom);
        static readonly grpc::Marshaller<global::Privaria.Gateway.V1.ListExercisesResponse> __Marshaller_privaria_gateway_v1_ListExercisesResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.ListExercisesResponse.Parser.ParseFrom);
        /// <summary>
        /// The recommendation call has separate request and response marshallers, each tied to its
        /// own message type, so the two cannot be mixed up at compile time.
        /// </summary>
        static readonly grpc::Marshaller<global::Privaria.Gateway.V1.FindRecommendedExercisesRequest> __Marshaller_privaria_gateway_v1_FindRecommendedExercisesRequest = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.FindRecommendedExercisesRequest.Parser.ParseFrom);
        static readonly grpc::Marshaller<global::Privaria.Gateway.V1.FindRecommendedExercisesResponse> __Marshaller_privaria_gateway_v1_FindRecommendedExercisesResponse = grpc::Marshallers.Create((arg) => global::Google.Protobuf.MessageExtensions.ToByteArray(arg), global::Privaria.Gateway.V1.FindRecommendedExercisesResponse.Parser.ParseFrom);

        /// <summary>
        /// Unary method with one GetExerciseRequest in and one Exercise out. These static readonly
        /// fields are built once, when the class is first used, and reused by every client instance
        /// and by BindService.
        /// </summary>
        static readonly grpc::Method<global::Privaria.Gateway.V1.GetExerciseRequest, global::Privaria.Gateway.V1.Exercise> __Method_GetExercise = new grpc::Method<global::Privaria.Gateway.V1.GetExerciseRequest, global::Privaria.Gateway.V1.Exercise>(
            grpc::MethodType.Unary,
            __ServiceName,
            "GetExercise",
            __Marshaller_privaria_gateway_v1_GetExerciseRequest,
            __Marshaller_privaria_gateway_v1_Exercise);

        /// <summary>
        /// The list call has its own response message, so the reply is one ListExercisesResponse
        /// rather than a stream of Exercise messages.
        /// </summary>
        static readonly grpc::Method<global::Privaria.Gateway.V1.ListExercisesRequest, global::Privaria.Gateway.V1.ListExercisesResponse> __Method_ListExercises = new grpc::Method<global::Privaria.Gateway.V1.ListExercisesRequest, global::Privaria.Gateway.V1.ListExercisesResponse>(
            grpc::MethodType.Unary,
            __ServiceName,
            "ListExercises",
            __Marshaller_privaria_gateway_v1_ListExercisesRequest,
            __Marshaller_privaria_gateway_v1_ListExercisesResponse);

        /// <summary>
        /// Static initialisers run in textual order, so this field must stay below its two
        /// marshallers; moved above them, it would pass null marshallers to the constructor.
        /// </summary>
        static readonly grpc::Method<global::Privaria.Gateway.V1.FindRecommendedExercisesRequest, global::Privaria.Gateway.V1.FindRecommendedExercisesResponse> __Method_FindRecommendedExercises = new grpc::Method<global::Privaria.Gateway.V1.FindRecommendedExercisesRequest, global::Privaria.Gateway.V1.FindRecommendedExercisesResponse>(
            grpc::MethodType.Unary,
            __ServiceName,
            "FindRecommendedExercises",
            __Marshaller_privaria_gateway_v1_FindRecommendedExercisesRequest,
            __Marshaller_privaria_gateway_v1_FindRecommendedExercisesResponse);

        /// <summary>Service descriptor</summary>
        public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
        {
          // Index 5 selects the sixth service in the reflection file descriptor. The index follows
          // declaration order in that file, so services added or reordered there would shift it to
          // another service.
          get { return global::Privaria.Gateway.V1.GatewayRpcReflection.Descriptor.Services[5]; }
        }

        /// <summary>Base class for server-side implementations of Exercises</summary>
        public abstract class ExercisesBase
        {
          /// <summary>
          /// The default handler throws an RpcException that the server reports to the caller as
          /// Unimplemented with empty detail text, so a subclass must override each call it
          /// supports.
          /// </summary>
          public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.Exercise> GetExercise(global::Privaria.Gateway.V1.GetExerciseRequest request, grpc::ServerCallContext context)
          {
            throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
          }

          public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.ListExercisesResponse> ListExercises(global::Privaria.Gateway.V1.ListExercisesRequest request, grpc::ServerCallContext context)
          {
            throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
          }

          /// <summary>
          /// The recommendation handler has the same default. A server built from a subclass that
          /// overrides only GetExercise and ListExercises answers this call with Unimplemented.
          /// </summary>
          public virtual global::System.Threading.Tasks.Task<global::Privaria.Gateway.V1.FindRecommendedExercisesResponse> FindRecommendedExercises(global::Privaria.Gateway.V1.FindRecommendedExercisesRequest request, grpc::ServerCallContext context)
          {
            throw new grpc::RpcException(new grpc::Status(grpc::StatusCode.Unimplemented, ""));
          }

        }

        /// <summary>Client for Exercises</summary>
        public class ExercisesClient : grpc::ClientBase<ExercisesClient>
        {
          /// <summary>Creates a new client for Exercises</summary>
          /// <param name="channel">The channel to use to make remote calls.</param>
          public ExercisesClient(grpc::Channel channel) : base(channel)
          {
          }
          /// <summary>Creates a new client for Exercises that uses a custom <c>CallInvoker</c>.</summary>
          /// <param name="callInvoker">The callInvoker to use to make remote calls.</param>
          public ExercisesClient(grpc::CallInvoker callInvoker) : base(callInvoker)
          {
          }
          /// <summary>Protected parameterless constructor to allow creation of test doubles.</summary>
          protected ExercisesClient() : base()
          {
          }
          /// <summary>Protected constructor to allow creation of configured clients.</summary>
          /// <param name="configuration">The client configuration.</param>
          protected ExercisesClient(ClientBaseConfiguration configuration) : base(configuration)
          {
          }

          /// <summary>
          /// Packs headers, deadline and cancellation token into CallOptions and delegates to the
          /// CallOptions overload, so the two forms behave identically. The defaults mean no extra
          /// headers, no deadline and a token that never cancels.
          /// </summary>
          public virtual global::Privaria.Gateway.V1.Exercise GetExercise(global::Privaria.Gateway.V1.GetExerciseRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
          {
            return GetExercise(request, new grpc::CallOptions(headers, deadline, cancellationToken));
          }
          public virtual global::Privaria.Gateway.V1.Exercise GetExercise(global::Privaria.Gateway.V1.GetExerciseRequest request, grpc::CallOptions options)
          {
            // Blocking call that waits for the reply on the calling thread. It throws RpcException
            // when the status is not OK, for example DeadlineExceeded once the deadline passes.
            return CallInvoker.BlockingUnaryCall(__Method_GetExercise, null, options, request);
          }
          public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.Exercise> GetExerciseAsync(global::Privaria.Gateway.V1.GetExerciseRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
          {
            return GetExerciseAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
          }
          public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.Exercise> GetExerciseAsync(global::Privaria.Gateway.V1.GetExerciseRequest request, grpc::CallOptions options)
          {
            // Non-blocking call that returns an AsyncUnaryCall at once. Awaiting it gives the
            // Exercise or throws RpcException, and disposing it before completion cancels the
            // call.
            return CallInvoker.AsyncUnaryCall(__Method_GetExercise, null, options, request);
          }
          public virtual global::Privaria.Gateway.V1.ListExercisesResponse ListExercises(global::Privaria.Gateway.V1.ListExercisesRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
          {
            return ListExercises(request, new grpc::CallOptions(headers, deadline, cancellationToken));
          }
          public virtual global::Privaria.Gateway.V1.ListExercisesResponse ListExercises(global::Privaria.Gateway.V1.ListExercisesRequest request, grpc::CallOptions options)
          {
            // Takes the same path as GetExercise but with the list Method object. The null host
            // argument leaves the target to the channel.
            return CallInvoker.BlockingUnaryCall(__Method_ListExercises, null, options, request);
          }
          public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.ListExercisesResponse> ListExercisesAsync(global::Privaria.Gateway.V1.ListExercisesRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
          {
            return ListExercisesAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
          }
          public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.ListExercisesResponse> ListExercisesAsync(global::Privaria.Gateway.V1.ListExercisesRequest request, grpc::CallOptions options)
          {
            return CallInvoker.AsyncUnaryCall(__Method_ListExercises, null, options, request);
          }
          public virtual global::Privaria.Gateway.V1.FindRecommendedExercisesResponse FindRecommendedExercises(global::Privaria.Gateway.V1.FindRecommendedExercisesRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
          {
            return FindRecommendedExercises(request, new grpc::CallOptions(headers, deadline, cancellationToken));
          }
          public virtual global::Privaria.Gateway.V1.FindRecommendedExercisesResponse FindRecommendedExercises(global::Privaria.Gateway.V1.FindRecommendedExercisesRequest request, grpc::CallOptions options)
          {
            // Blocking recommendation call. The full FindRecommendedExercisesResponse arrives as a
            // single message.
            return CallInvoker.BlockingUnaryCall(__Method_FindRecommendedExercises, null, options, request);
          }
          public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.FindRecommendedExercisesResponse> FindRecommendedExercisesAsync(global::Privaria.Gateway.V1.FindRecommendedExercisesRequest request, grpc::Metadata headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
          {
            return FindRecommendedExercisesAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
          }
          public virtual grpc::AsyncUnaryCall<global::Privaria.Gateway.V1.FindRecommendedExercisesResponse> FindRecommendedExercisesAsync(global::Privaria.Gateway.V1.FindRecommendedExercisesRequest request, grpc::CallOptions options)
          {
            // Async recommendation call. Besides the response, ResponseHeadersAsync and GetStatus
            // give access to the response metadata and the final status.
            return CallInvoker.AsyncUnaryCall(__Method_FindRecommendedExercises, null, options, request);
          }
          /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
          protected override ExercisesClient NewInstance(ClientBaseConfiguration configuration)
          {
            // Lets ClientBase build a reconfigured copy that is still an ExercisesClient, so the
            // typed call methods remain available on the copy.
            return new ExercisesClient(configuration);
          }
        }

        /// <summary>Creates service definition that can be registered with a server</summary>
        /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
        public static grpc::ServerServiceDefinition BindService(ExercisesBase serviceImpl)
        {
          // Binds each Method object to the matching virtual on serviceImpl. All three are
          // registered, so calls the subclass leaves alone still reach the base defaults and
          // return Unimplemented. The returned definition is what gets added to a server.
          return grpc::ServerServiceDefinition.CreateBuilder()
              .AddMethod(__Method_GetExercise, serviceImpl.GetExercise)
              .AddMethod(__Method_ListExercises, serviceImpl.ListExercises)
              .AddMethod(__Method_FindRecommendedExercises, serviceImpl.FindRecommendedExercises).Build();
        }

      }
    }
  }
}
#endregion
