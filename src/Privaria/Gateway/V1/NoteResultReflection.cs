/*
 * Builds the protobuf file descriptor for the NoteResult message once and exposes it through
 * Descriptor. The static constructor decodes embedded descriptor bytes, links them to the Duration
 * and Song descriptors they depend on, and registers the NoteResult type with its parser.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Privaria.Gateway.V1 {

  /// <summary>Holder for reflection information generated from privaria/gateway/v1/note_result.proto</summary>
  public static class NoteResultReflection {

    #region Descriptor
    /// <summary>File descriptor for privaria/gateway/v1/note_result.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Never null here, because the static constructor always finishes before any static member
      // is read.
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static NoteResultReflection() {
      // The serialized descriptor is kept as base64 chunks, joined and decoded into raw bytes.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiBtb3MvZ2F0ZXdheS92MS9ub3RlX3Jlc3VsdC5wcm90bxIObW9zLmdhdGV3",
            "YXkudjEaHmdvb2dsZS9wcm90b2J1Zi9kdXJhdGlvbi5wcm90bxoZbW9zL2dh",
            "dGV3YXkvdjEvc29uZy5wcm90byI6CgpOb3RlUmVzdWx0Eg8KB25vdGVfaWQY",
            "ASABKAkSCwoDaGl0GAIgASgIEg4KBnRpbWluZxgDIAEoBUJOWjtnaXRsYWIu",
            "Y29tL21vc2JlcmdldC9tb3MtZG9tYWluL2dlbnByb3RvL2dhdGV3YXkvdjE7",
            "Z2F0ZXdheaoCDk1vcy5HYXRld2F5LlYxYgZwcm90bzM="));
      // Reading the two dependency descriptors runs their own initializers first. The property
      // names must follow the message's field order.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.DurationReflection.Descriptor, global::Privaria.Gateway.V1.SongReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.NoteResult), global::Privaria.Gateway.V1.NoteResult.Parser, new[]{ "NoteId", "Hit", "Timing" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
