/*
 * Defines two protobuf message classes that carry annotation data and convert it to and from the
 * protobuf binary format. Technical holds an id string, string and fret numbers, two finger
 * strings, a harmonic fret value, three enum settings, optional Slur and PitchShift sub-messages,
 * and an integer finger stored under field number 1000. NoteRef holds only an id. In both classes
 * WriteTo and CalculateSize must agree byte for byte, and MergeFrom(CodedInputStream) reads the
 * same tags back. Fields at their default value are skipped on output and in merges. Fields with
 * tags the class does not recognise are kept in a side set so they survive a round trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Privaria.Annotation.V1 {

  /// <summary>
  /// A techinfal annotation has the same meaning as a note identified by Id,
  /// or rest identifed by Id if NoteRef is not specified.
  /// DO NOT add new field to links messages
  /// </summary>
  public sealed class Technical : pb::IMessage<Technical>
      , pb::IDeepCloneable<Technical> {
    /// <summary>
    /// The parser builds each instance with the parameterless constructor and then fills it through
    /// MergeFrom(CodedInputStream), so parsing always starts from all-default fields.
    /// </summary>
    private static readonly pb::MessageParser<Technical> _parser = new pb::MessageParser<Technical>(() => new Technical());
    /// <summary>
    /// Holds wire fields whose tags the switch in MergeFrom(CodedInputStream) does not match. It
    /// stays null until such a field arrives, and WriteTo emits it after the known fields, so data
    /// from a wider schema survives a parse-and-write round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<Technical> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 9 picks this type from the message list of the MusicSheet reflection descriptor, so
      // the result depends on the declaration order of messages in that schema.
      get { return global::Privaria.Annotation.V1.MusicSheetReflection.Descriptor.MessageTypes[9]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Technical() {
    }

    /// <summary>
    /// Strings and enums are copied directly, and strings are immutable, so sharing them is
    /// harmless. Slur and PitchShift are cloned, so the copy and the source never share a mutable
    /// sub-message, and a null sub-message stays null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Technical(Technical other) : this() {
      id_ = other.id_;
      stringNumber_ = other.stringNumber_;
      fret_ = other.fret_;
      lhFinger_ = other.lhFinger_;
      rhFinger_ = other.rhFinger_;
      harmonicFret_ = other.harmonicFret_;
      strokeDirection_ = other.strokeDirection_;
      slurActionType_ = other.slurActionType_;
      muteType_ = other.muteType_;
      slur_ = other.slur_ != null ? other.slur_.Clone() : null;
      pitchShift_ = other.pitchShift_ != null ? other.pitchShift_.Clone() : null;
      finger_ = other.finger_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Technical Clone() {
      return new Technical(this);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    /// <summary>
    /// The empty string is the proto3 default. It is not written, not hashed, and an empty Id in a
    /// merge source does not overwrite this one.
    /// </summary>
    private string id_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Id {
      get { return id_; }
      set {
        // The setter rejects null with an exception, so Id is never null and the Length checks
        // elsewhere can read it without a null test.
        id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "string_number" field.</summary>
    public const int StringNumberFieldNumber = 2;
    /// <summary>
    /// Zero counts as unset: WriteTo omits it, and MergeFrom(Technical) does not copy it over a
    /// non-zero value.
    /// </summary>
    private int stringNumber_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int StringNumber {
      get { return stringNumber_; }
      set {
        stringNumber_ = value;
      }
    }

    /// <summary>Field number for the "fret" field.</summary>
    public const int FretFieldNumber = 3;
    private int fret_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Fret {
      get { return fret_; }
      set {
        fret_ = value;
      }
    }

    /// <summary>Field number for the "lh_finger" field.</summary>
    public const int LhFingerFieldNumber = 4;
    private string lhFinger_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string LhFinger {
      get { return lhFinger_; }
      set {
        lhFinger_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "rh_finger" field.</summary>
    public const int RhFingerFieldNumber = 5;
    private string rhFinger_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string RhFinger {
      get { return rhFinger_; }
      set {
        rhFinger_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "harmonic_fret" field.</summary>
    public const int HarmonicFretFieldNumber = 6;
    /// <summary>
    /// Checks against 0D treat -0.0 as zero, so a negative zero is neither written, hashed nor
    /// merged. Equals uses a bitwise comparer, however, and tells -0.0 and 0.0 apart.
    /// </summary>
    private double harmonicFret_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public double HarmonicFret {
      get { return harmonicFret_; }
      set {
        harmonicFret_ = value;
      }
    }

    /// <summary>Field number for the "stroke_direction" field.</summary>
    public const int StrokeDirectionFieldNumber = 7;
    /// <summary>
    /// Unspecified is the default for each of the three enum fields and acts as unset in every
    /// write, size, hash and merge check.
    /// </summary>
    private global::Privaria.Annotation.V1.StrokeDirection strokeDirection_ = global::Privaria.Annotation.V1.StrokeDirection.Unspecified;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Privaria.Annotation.V1.StrokeDirection StrokeDirection {
      get { return strokeDirection_; }
      set {
        strokeDirection_ = value;
      }
    }

    /// <summary>Field number for the "slur_action_type" field.</summary>
    public const int SlurActionTypeFieldNumber = 8;
    private global::Privaria.Annotation.V1.SlurActionType slurActionType_ = global::Privaria.Annotation.V1.SlurActionType.Unspecified;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Privaria.Annotation.V1.SlurActionType SlurActionType {
      get { return slurActionType_; }
      set {
        slurActionType_ = value;
      }
    }

    /// <summary>Field number for the "mute_type" field.</summary>
    public const int MuteTypeFieldNumber = 9;
    private global::Privaria.Annotation.V1.MuteType muteType_ = global::Privaria.Annotation.V1.MuteType.Unspecified;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Privaria.Annotation.V1.MuteType MuteType {
      get { return muteType_; }
      set {
        muteType_ = value;
      }
    }

    /// <summary>Field number for the "slur" field.</summary>
    public const int SlurFieldNumber = 10;
    /// <summary>
    /// Null means the sub-message is absent. The setter accepts null, so assigning null clears the
    /// sub-message and removes it from the output.
    /// </summary>
    private global::Privaria.Annotation.V1.Slur slur_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Privaria.Annotation.V1.Slur Slur {
      get { return slur_; }
      set {
        slur_ = value;
      }
    }

    /// <summary>Field number for the "pitch_shift" field.</summary>
    public const int PitchShiftFieldNumber = 11;
    private global::Privaria.Annotation.V1.PitchShift pitchShift_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Privaria.Annotation.V1.PitchShift PitchShift {
      get { return pitchShift_; }
      set {
        pitchShift_ = value;
      }
    }

    /// <summary>Field number for the "finger" field.</summary>
    public const int FingerFieldNumber = 1000;
    /// <summary>
    /// Field number 1000 needs a two-byte tag on the wire, unlike the other fields, whose tags fit
    /// in one byte.
    /// </summary>
    private int finger_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int Finger {
      get { return finger_; }
      set {
        finger_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      // Any object that is not a Technical, including null, becomes null through the as cast and
      // so compares unequal.
      return Equals(other as Technical);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(Technical other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Id != other.Id) return false;
      if (StringNumber != other.StringNumber) return false;
      if (Fret != other.Fret) return false;
      if (LhFinger != other.LhFinger) return false;
      if (RhFinger != other.RhFinger) return false;
      // The bitwise comparison treats two NaN values with identical bits as equal, which the ==
      // operator would not.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(HarmonicFret, other.HarmonicFret)) return false;
      if (StrokeDirection != other.StrokeDirection) return false;
      if (SlurActionType != other.SlurActionType) return false;
      if (MuteType != other.MuteType) return false;
      // object.Equals treats two null sub-messages as equal and otherwise defers to the
      // sub-message's own Equals.
      if (!object.Equals(Slur, other.Slur)) return false;
      if (!object.Equals(PitchShift, other.PitchShift)) return false;
      if (Finger != other.Finger) return false;
      // Unknown fields take part in equality, so two messages with identical known fields still
      // differ if only one carries unrecognised data.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in only the fields that differ from their defaults, the same
      // set WriteTo emits. Because Equals compares every field, equal messages get equal hashes.
      int hash = 1;
      if (Id.Length != 0) hash ^= Id.GetHashCode();
      if (StringNumber != 0) hash ^= StringNumber.GetHashCode();
      if (Fret != 0) hash ^= Fret.GetHashCode();
      if (LhFinger.Length != 0) hash ^= LhFinger.GetHashCode();
      if (RhFinger.Length != 0) hash ^= RhFinger.GetHashCode();
      if (HarmonicFret != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(HarmonicFret);
      if (StrokeDirection != global::Privaria.Annotation.V1.StrokeDirection.Unspecified) hash ^= StrokeDirection.GetHashCode();
      if (SlurActionType != global::Privaria.Annotation.V1.SlurActionType.Unspecified) hash ^= SlurActionType.GetHashCode();
      if (MuteType != global::Privaria.Annotation.V1.MuteType.Unspecified) hash ^= MuteType.GetHashCode();
      if (slur_ != null) hash ^= Slur.GetHashCode();
      if (pitchShift_ != null) hash ^= PitchShift.GetHashCode();
      if (Finger != 0) hash ^= Finger.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      // The output is a JSON rendering meant for diagnostics, not the binary wire form.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // Each tag byte is the field number shifted left by three, ORed with the wire type. Id is
      // field 1 with length-delimited type 2, so 1<<3 | 2 = 10.
      if (Id.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Id);
      }
      if (StringNumber != 0) {
        output.WriteRawTag(16);
        output.WriteInt32(StringNumber);
      }
      if (Fret != 0) {
        output.WriteRawTag(24);
        output.WriteInt32(Fret);
      }
      if (LhFinger.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(LhFinger);
      }
      if (RhFinger.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(RhFinger);
      }
      if (HarmonicFret != 0D) {
        // 49 is field 6 with wire type 1, the fixed 64-bit encoding used for a double (6<<3 | 1 =
        // 49).
        output.WriteRawTag(49);
        output.WriteDouble(HarmonicFret);
      }
      if (StrokeDirection != global::Privaria.Annotation.V1.StrokeDirection.Unspecified) {
        // Enums are sent as varints with wire type 0, so field 7 gives 7<<3 = 56. The next two
        // enum fields follow the same rule, giving 64 and 72.
        output.WriteRawTag(56);
        output.WriteEnum((int) StrokeDirection);
      }
      if (SlurActionType != global::Privaria.Annotation.V1.SlurActionType.Unspecified) {
        output.WriteRawTag(64);
        output.WriteEnum((int) SlurActionType);
      }
      if (MuteType != global::Privaria.Annotation.V1.MuteType.Unspecified) {
        output.WriteRawTag(72);
        output.WriteEnum((int) MuteType);
      }
      if (slur_ != null) {
        // Sub-messages use wire type 2: 10<<3 | 2 = 82. WriteMessage prefixes the body with its
        // length.
        output.WriteRawTag(82);
        output.WriteMessage(Slur);
      }
      if (pitchShift_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(PitchShift);
      }
      if (Finger != 0) {
        // Field 1000 with wire type 0 gives tag 8000. As a varint this is 8000 mod 128 = 64 with
        // the continuation bit set (192), followed by 8000 / 128 = 62.
        output.WriteRawTag(192, 62);
        output.WriteInt32(Finger);
      }
      // Unknown fields are written last, after all known fields, in the order they were collected.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // This must stay in step with WriteTo field for field. Nested messages are length-prefixed
      // using this size before their bytes are written, so any mismatch corrupts the output.
      int size = 0;
      if (Id.Length != 0) {
        // One tag byte, plus the length varint and the UTF-8 bytes of the string.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
      }
      if (StringNumber != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(StringNumber);
      }
      if (Fret != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(Fret);
      }
      if (LhFinger.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(LhFinger);
      }
      if (RhFinger.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(RhFinger);
      }
      if (HarmonicFret != 0D) {
        // One tag byte plus the eight fixed bytes of a double, whatever its value.
        size += 1 + 8;
      }
      if (StrokeDirection != global::Privaria.Annotation.V1.StrokeDirection.Unspecified) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) StrokeDirection);
      }
      if (SlurActionType != global::Privaria.Annotation.V1.SlurActionType.Unspecified) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) SlurActionType);
      }
      if (MuteType != global::Privaria.Annotation.V1.MuteType.Unspecified) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) MuteType);
      }
      if (slur_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Slur);
      }
      if (pitchShift_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PitchShift);
      }
      if (Finger != 0) {
        // Two bytes for the two-byte tag 192, 62 that WriteTo emits for field 1000.
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(Finger);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Technical other) {
      // A null source merges nothing and leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Only non-default fields of the source overwrite this message, so a merge can never reset a
      // field back to zero, empty or Unspecified.
      if (other.Id.Length != 0) {
        Id = other.Id;
      }
      if (other.StringNumber != 0) {
        StringNumber = other.StringNumber;
      }
      if (other.Fret != 0) {
        Fret = other.Fret;
      }
      if (other.LhFinger.Length != 0) {
        LhFinger = other.LhFinger;
      }
      if (other.RhFinger.Length != 0) {
        RhFinger = other.RhFinger;
      }
      if (other.HarmonicFret != 0D) {
        HarmonicFret = other.HarmonicFret;
      }
      if (other.StrokeDirection != global::Privaria.Annotation.V1.StrokeDirection.Unspecified) {
        StrokeDirection = other.StrokeDirection;
      }
      if (other.SlurActionType != global::Privaria.Annotation.V1.SlurActionType.Unspecified) {
        SlurActionType = other.SlurActionType;
      }
      if (other.MuteType != global::Privaria.Annotation.V1.MuteType.Unspecified) {
        MuteType = other.MuteType;
      }
      if (other.slur_ != null) {
        // Sub-messages are merged field by field into an existing instance rather than replaced.
        // An instance is created first when this side has none.
        if (slur_ == null) {
          Slur = new global::Privaria.Annotation.V1.Slur();
        }
        Slur.MergeFrom(other.Slur);
      }
      if (other.pitchShift_ != null) {
        if (pitchShift_ == null) {
          PitchShift = new global::Privaria.Annotation.V1.PitchShift();
        }
        PitchShift.MergeFrom(other.PitchShift);
      }
      if (other.Finger != 0) {
        Finger = other.Finger;
      }
      // The source's unknown fields are added to this message's set.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. It also returns 0 at the
      // length limit when this message is read as a nested message.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unmatched tags are stored in the unknown set rather than rejected. This includes a
            // known field number arriving with a different wire type, for example field 1 as a
            // varint, whose tag is 8.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            // If a scalar field appears more than once in the input, the last value wins, because
            // each case simply overwrites the field.
            Id = input.ReadString();
            break;
          }
          case 16: {
            StringNumber = input.ReadInt32();
            break;
          }
          case 24: {
            Fret = input.ReadInt32();
            break;
          }
          case 34: {
            LhFinger = input.ReadString();
            break;
          }
          case 42: {
            RhFinger = input.ReadString();
            break;
          }
          case 49: {
            HarmonicFret = input.ReadDouble();
            break;
          }
          case 56: {
            // The wire integer is cast straight to the enum, so a number with no named member is
            // still kept in the field and written back unchanged.
            strokeDirection_ = (global::Privaria.Annotation.V1.StrokeDirection) input.ReadEnum();
            break;
          }
          case 64: {
            slurActionType_ = (global::Privaria.Annotation.V1.SlurActionType) input.ReadEnum();
            break;
          }
          case 72: {
            muteType_ = (global::Privaria.Annotation.V1.MuteType) input.ReadEnum();
            break;
          }
          case 82: {
            // A repeated occurrence of this field merges into the existing instance, so parts of
            // the sub-message split across occurrences combine.
            if (slur_ == null) {
              Slur = new global::Privaria.Annotation.V1.Slur();
            }
            input.ReadMessage(Slur);
            break;
          }
          case 90: {
            if (pitchShift_ == null) {
              PitchShift = new global::Privaria.Annotation.V1.PitchShift();
            }
            input.ReadMessage(PitchShift);
            break;
          }
          // 8000 is the tag for field 1000 with wire type 0, the value the two raw bytes written
          // in WriteTo decode to.
          case 8000: {
            Finger = input.ReadInt32();
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Carries a single Id string under field 1. Encoding, equality, hashing, merging and
  /// unknown-field handling follow the same rules as in Technical.
  /// </summary>
  public sealed class NoteRef : pb::IMessage<NoteRef>
      , pb::IDeepCloneable<NoteRef> {
    private static readonly pb::MessageParser<NoteRef> _parser = new pb::MessageParser<NoteRef>(() => new NoteRef());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<NoteRef> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Index 10 selects the message type declared directly after Technical in the same descriptor
      // list.
      get { return global::Privaria.Annotation.V1.MusicSheetReflection.Descriptor.MessageTypes[10]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NoteRef() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NoteRef(NoteRef other) : this() {
      // Only the id and the unknown fields need copying, and both need no deep copy of known
      // sub-messages because there are none.
      id_ = other.id_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public NoteRef Clone() {
      return new NoteRef(this);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    private string id_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Id {
      get { return id_; }
      set {
        // A null assignment throws, so Id always has a usable Length.
        id_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as NoteRef);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(NoteRef other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Equality requires the same Id and the same unknown fields. Two instances that both have an
      // empty Id and no unknown fields are equal.
      if (Id != other.Id) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // As in Technical, an empty Id leaves the hash at its starting value of 1 unless unknown
      // fields are present.
      if (Id.Length != 0) hash ^= Id.GetHashCode();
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
      // Tag 10 is field 1 as length-delimited data. An empty Id produces no bytes at all, so a
      // default NoteRef serializes to zero bytes.
      if (Id.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(Id);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      // One tag byte plus the string's length varint and UTF-8 bytes, the same bytes WriteTo
      // produces.
      if (Id.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Id);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(NoteRef other) {
      if (other == null) {
        return;
      }
      // An empty Id in the source never clears a non-empty Id here.
      if (other.Id.Length != 0) {
        Id = other.Id;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      // Reads tags until the end of input or of the enclosing length limit. Tag 10 sets Id, and
      // everything else is kept as unknown data.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            Id = input.ReadString();
            break;
          }
        }
      }
    }

  }

}

#endregion designer generated code
