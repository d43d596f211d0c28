/*
 * Defines the app-version-check message, with an update time, a deadline duration, an update link
 * string and a status enum, plus the reflection holder that builds its descriptor.
 * AppVersionCheckReflection decodes an embedded serialized file descriptor in its static
 * constructor and links it to the Duration and Timestamp well-known types.
 * AppVersionCheck.Descriptor reads the first message type from that descriptor. The message class
 * encodes and decodes its four fields against the Google.Protobuf runtime, leaves out fields at
 * their default, and keeps unrecognised fields so they are written back out.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Privaria.Gateway.V1 {

  /// <summary>Holder for reflection information generated from privaria/gateway/v1/app_version_check.proto</summary>
  public static class AppVersionCheckReflection {
    #region Descriptor
    /// <summary>File descriptor for privaria/gateway/v1/app_version_check.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned once by the static constructor, which the runtime runs before the first access to
    /// any static member of this class.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static AppVersionCheckReflection() {
      // The text is the serialized descriptor in Base64, split into chunks that string.Concat
      // rejoins before decoding.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiZtb3MvZ2F0ZXdheS92MS9hcHBfdmVyc2lvbl9jaGVjay5wcm90bxIObW9z",
            "LmdhdGV3YXkudjEaHmdvb2dsZS9wcm90b2J1Zi9kdXJhdGlvbi5wcm90bxof",
            "Z29vZ2xlL3Byb3RvYnVmL3RpbWVzdGFtcC5wcm90byLHAQoPQXBwVmVyc2lv",
            "bkNoZWNrEjUKEWNoZWNrX3VwZGF0ZV90aW1lGAEgASgLMhouZ29vZ2xlLnBy",
            "b3RvYnVmLlRpbWVzdGFtcBIvCgxhcHBfZGVhZGxpbmUYAiABKAsyGS5nb29n",
            "bGUucHJvdG9idWYuRHVyYXRpb24SFQoNQXBwVXBkYXRlSHJlZhgDIAEoCRI1",
            "CgZzdGF0dXMYBCABKA4yJS5tb3MuZ2F0ZXdheS52MS5BcHBWZXJzaW9uQ2hl",
            "Y2tTdGF0dXMqUQoIT3NGYW1pbHkSCwoHVU5LTk9XThAAEgcKA2lvcxABEgsK",
            "B2FuZHJvaWQQAhILCgd3aW5kb3dzEAMSCgoGbWFjb3N4EAQSCQoFbGludXgQ",
            "BSpSChVBcHBWZXJzaW9uQ2hlY2tTdGF0dXMSCgoGTEFURVNUEAASCgoGVVBE",
            "QVRFEGUSDwoKREVQUkVDQVRFRBDJARIQCgtVTlNVUFBPUlRFRBCtAkJOWjtn",
            "aXRsYWIuY29tL21vc2JlcmdldC9tb3MtZG9tYWluL2dlbnByb3RvL2dhdGV3",
            "YXkvdjE7Z2F0ZXdheaoCDk1vcy5HYXRld2F5LlYxYgZwcm90bzM="));
      // The dependencies are passed as already-built descriptors so the Timestamp and Duration
      // field types resolve. The type info binds the two enums and the message class, together
      // with its parser and C# property names, for reflection-based access such as the JSON
      // formatting used by ToString.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.DurationReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Privaria.Gateway.V1.OsFamily), typeof(global::Privaria.Gateway.V1.AppVersionCheckStatus), }, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.AppVersionCheck), global::Privaria.Gateway.V1.AppVersionCheck.Parser, new[]{ "CheckUpdateTime", "AppDeadline", "AppUpdateHref", "Status" }, null, null, null)
          }));
    }
    #endregion
  }
  #region Messages
  public sealed class AppVersionCheck : pb::IMessage<AppVersionCheck>
  {
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<AppVersionCheck> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Privaria.Gateway.V1.AppVersionCheckReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>Field number for the "check_update_time" field.</summary>
    public const int CheckUpdateTimeFieldNumber = 1;
    /// <summary>
    /// Timestamp and Duration are message types, so null means absent; each is written as a
    /// length-delimited sub-message under tag 10 or 18.
    /// </summary>
    private global::Google.Protobuf.WellKnownTypes.Timestamp checkUpdateTime_;

    /// <summary>Field number for the "app_deadline" field.</summary>
    public const int AppDeadlineFieldNumber = 2;
    private global::Google.Protobuf.WellKnownTypes.Duration appDeadline_;

    /// <summary>Field number for the "AppUpdateHref" field.</summary>
    public const int AppUpdateHrefFieldNumber = 3;
    /// <summary>
    /// Empty by default and never null, since the setter runs CheckNotNull; an empty link is not
    /// sent.
    /// </summary>
    private string appUpdateHref_ = "";

    /// <summary>Field number for the "status" field.</summary>
    public const int StatusFieldNumber = 4;
    /// <summary>
    /// Enum values travel as varints; the member with value 0 is the default and is left off the
    /// wire.
    /// </summary>
    private global::Privaria.Gateway.V1.AppVersionCheckStatus status_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AppVersionCheck() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AppVersionCheck(AppVersionCheck other) : this() {
      // Timestamp and Duration are cloned so that edits to the copy's time fields do not reach the
      // source.
      checkUpdateTime_ = other.checkUpdateTime_ != null ? other.checkUpdateTime_.Clone() : null;
      appDeadline_ = other.appDeadline_ != null ? other.appDeadline_.Clone() : null;
      appUpdateHref_ = other.appUpdateHref_;
      status_ = other.status_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AppVersionCheck Clone() {
      return new AppVersionCheck(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Google.Protobuf.WellKnownTypes.Timestamp CheckUpdateTime {
      get { return checkUpdateTime_; }
      set {
        checkUpdateTime_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Google.Protobuf.WellKnownTypes.Duration AppDeadline {
      get { return appDeadline_; }
      set {
        appDeadline_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string AppUpdateHref {
      get { return appUpdateHref_; }
      set {
        appUpdateHref_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Privaria.Gateway.V1.AppVersionCheckStatus Status {
      get { return status_; }
      set {
        status_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as AppVersionCheck);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(AppVersionCheck other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Time fields compare by value through object.Equals, which treats two missing values as
      // equal and one missing value as unequal.
      if (!object.Equals(CheckUpdateTime, other.CheckUpdateTime)) return false;
      if (!object.Equals(AppDeadline, other.AppDeadline)) return false;
      if (AppUpdateHref != other.AppUpdateHref) return false;
      if (Status != other.Status) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (checkUpdateTime_ != null) hash ^= CheckUpdateTime.GetHashCode();
      if (appDeadline_ != null) hash ^= AppDeadline.GetHashCode();
      if (AppUpdateHref.Length != 0) hash ^= AppUpdateHref.GetHashCode();
      // Status is compared with 0 through the enum, so the zero-valued member counts as unset for
      // hashing, writing, sizing and merging alike.
      if (Status != 0) hash ^= Status.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      if (checkUpdateTime_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(CheckUpdateTime);
      }
      if (appDeadline_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(AppDeadline);
      }
      if (AppUpdateHref.Length != 0) {
        output.WriteRawTag(26);
        output.WriteString(AppUpdateHref);
      }
      if (Status != 0) {
        output.WriteRawTag(32);
        // Tag 32 is (4 << 3) | 0, a varint. The enum is cast to int, so values outside the
        // declared members are written as their number.
        output.WriteEnum((int) Status);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (checkUpdateTime_ != null) {
        // The 1 covers the single-byte tag; ComputeMessageSize adds the nested message's length
        // prefix to its body size.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CheckUpdateTime);
      }
      if (appDeadline_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AppDeadline);
      }
      if (AppUpdateHref.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AppUpdateHref);
      }
      if (Status != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Status);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(AppVersionCheck other) {
      if (other == null) {
        return;
      }
      if (other.checkUpdateTime_ != null) {
        if (checkUpdateTime_ == null) {
          CheckUpdateTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
        }
        // Merging into an existing Timestamp overwrites only its non-zero parts, so the two sides
        // can mix. For example, this {seconds 10, nanos 5} merged with other {seconds 20, nanos 0}
        // gives {seconds 20, nanos 5}.
        CheckUpdateTime.MergeFrom(other.CheckUpdateTime);
      }
      if (other.appDeadline_ != null) {
        if (appDeadline_ == null) {
          AppDeadline = new global::Google.Protobuf.WellKnownTypes.Duration();
        }
        AppDeadline.MergeFrom(other.AppDeadline);
      }
      if (other.AppUpdateHref.Length != 0) {
        AppUpdateHref = other.AppUpdateHref;
      }
      // A zero status in the source never overrides this one, so merging cannot reset Status to
      // its default member.
      if (other.Status != 0) {
        Status = other.Status;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Each pass reads one tag. The switch matches the full tag value, so a case applies only
      // when both the field number and the wire type match.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unrecognised tags are stored rather than rejected, and WriteTo emits them after the
            // known fields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            if (checkUpdateTime_ == null) {
              // A Timestamp seen twice is read into the same object, so the second occurrence
              // merges over the first rather than replacing it.
              CheckUpdateTime = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            }
            input.ReadMessage(CheckUpdateTime);
            break;
          }
          case 18: {
            if (appDeadline_ == null) {
              AppDeadline = new global::Google.Protobuf.WellKnownTypes.Duration();
            }
            input.ReadMessage(AppDeadline);
            break;
          }
          case 26: {
            AppUpdateHref = input.ReadString();
            break;
          }
          case 32: {
            // The integer read is cast straight to the enum. C# allows values with no named
            // member, so a status number unknown here is kept and written back unchanged.
            Status = (global::Privaria.Gateway.V1.AppVersionCheckStatus) input.ReadEnum();
            break;
          }
        }
      }
    }

    /// <summary>
    /// Parser builds each message from this empty-instance factory and then fills it with
    /// MergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<AppVersionCheck> _parser = new pb::MessageParser<AppVersionCheck>(() => new AppVersionCheck());
  }

  #endregion

}

#endregion Designer generated code
