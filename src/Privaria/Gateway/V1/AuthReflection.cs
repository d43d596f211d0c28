/*
 * Builds, once, the protobuf file descriptor behind the authentication messages. The static
 * constructor decodes an embedded serialized descriptor from Base64 and links it to the Timestamp
 * well-known type it depends on. It then binds the Auth and AuthAttempt classes, plus
 * AuthAttempt's two nested types, to their parsers and property names. Callers reach the result
 * through Descriptor.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Privaria.Gateway.V1 {

  /// <summary>Holder for reflection information generated from privaria/gateway/v1/auth.proto</summary>
  public static class AuthReflection {
    #region Descriptor
    /// <summary>File descriptor for privaria/gateway/v1/auth.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Set only by the static constructor, which runs before any access to Descriptor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static AuthReflection() {
      // The chunks are joined and decoded from Base64 into the serialized descriptor bytes before
      // parsing.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Chltb3MvZ2F0ZXdheS92MS9hdXRoLnByb3RvEg5tb3MuZ2F0ZXdheS52MRof",
            "Z29vZ2xlL3Byb3RvYnVmL3RpbWVzdGFtcC5wcm90byKTAQoEQXV0aBIKCgJp",
            "ZBgBIAEoCRINCgV0b2tlbhgCIAEoCRIOCgZtZXRob2QYAyABKAkSLwoLY3Jl",
            "YXRlX3RpbWUYBCABKAsyGi5nb29nbGUucHJvdG9idWYuVGltZXN0YW1wEi8K",
            "C2V4cGlyZV90aW1lGAUgASgLMhouZ29vZ2xlLnByb3RvYnVmLlRpbWVzdGFt",
            "cCLYAQoLQXV0aEF0dGVtcHQSRwoRdXNlcm5hbWVfcGFzc3dvcmQYASABKAsy",
            "LC5tb3MuZ2F0ZXdheS52MS5BdXRoQXR0ZW1wdC5Vc2VybmFtZVBhc3N3b3Jk",
            "EjAKBXRva2VuGAIgASgLMiEubW9zLmdhdGV3YXkudjEuQXV0aEF0dGVtcHQu",
            "VG9rZW4aNgoQVXNlcm5hbWVQYXNzd29yZBIQCgh1c2VybmFtZRgBIAEoCRIQ",
            "CghwYXNzd29yZBgCIAEoCRoWCgVUb2tlbhINCgV0b2tlbhgBIAEoCUJOWjtn",
            "aXRsYWIuY29tL21vc2JlcmdldC9tb3MtZG9tYWluL2dlbnByb3RvL2dhdGV3",
            "YXkvdjE7Z2F0ZXdheaoCDk1vcy5HYXRld2F5LlYxYgZwcm90bzM="));
      // The null first argument means no top-level enums are registered. The nested Token type's
      // single property is named Token_ because C# forbids a member with the same name as its
      // enclosing type.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.Auth), global::Privaria.Gateway.V1.Auth.Parser, new[]{ "Id", "Token", "Method", "CreateTime", "ExpireTime" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.AuthAttempt), global::Privaria.Gateway.V1.AuthAttempt.Parser, new[]{ "UsernamePassword", "Token" }, null, null, new pbr::GeneratedClrTypeInfo[] { new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.AuthAttempt.Types.UsernamePassword), global::Privaria.Gateway.V1.AuthAttempt.Types.UsernamePassword.Parser, new[]{ "Username", "Password" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.AuthAttempt.Types.Token), global::Privaria.Gateway.V1.AuthAttempt.Types.Token.Parser, new[]{ "Token_" }, null, null, null)})
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
