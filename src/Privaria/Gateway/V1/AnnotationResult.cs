/*
 * Holds one annotation's outcome as a protobuf message: an identifier string, an optional range
 * sub-message, a list of per-note results and two integer scores, encoded and decoded against the
 * Google.Protobuf runtime. Parsing goes through the static Parser, which creates an empty instance
 * and fills it with MergeFrom(CodedInputStream). Serialising uses CalculateSize and WriteTo, which
 * must check the same fields under the same conditions, or the declared length will not match the
 * bytes written. Fields at their default value (empty string, null range, zero) are not put on the
 * wire. Unrecognised fields are kept in _unknownFields, so they survive a read-write round trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Privaria.Gateway.V1 {

  /// <summary>
  /// A result for an annotation
  /// </summary>
  public sealed class AnnotationResult : pb::IMessage<AnnotationResult>
  {
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<AnnotationResult> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Privaria.Gateway.V1.AnnotationResultReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>Field number for the "annotation_id" field.</summary>
    public const int AnnotationIdFieldNumber = 1;
    /// <summary>
    /// Starts as the empty string rather than null, so the Length checks below never throw; the
    /// setter rejects null to keep that true.
    /// </summary>
    private string annotationId_ = "";

    /// <summary>Field number for the "annotation_range" field.</summary>
    public const int AnnotationRangeFieldNumber = 2;
    /// <summary>
    /// Null means the range is absent: it is skipped on the wire and left out of the hash, and both
    /// MergeFrom overloads create it on demand.
    /// </summary>
    private global::Privaria.Gateway.V1.AnnotationRange annotationRange_;

    /// <summary>Field number for the "note_results" field.</summary>
    public const int NoteResultsFieldNumber = 3;
    /// <summary>
    /// Tag 26 is (3 &lt;&lt; 3) | 2, which is field 3 with the length-delimited wire type; the
    /// codec writes each NoteResult under that tag and parses entries with NoteResult.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Privaria.Gateway.V1.NoteResult> _repeated_noteResults_codec
        = pb::FieldCodec.ForMessage(26, global::Privaria.Gateway.V1.NoteResult.Parser);
    /// <summary>
    /// Readonly and exposed without a setter, so callers change the list in place; only the copy
    /// constructor replaces it, and then with a clone.
    /// </summary>
    private readonly pbc::RepeatedField<global::Privaria.Gateway.V1.NoteResult> noteResults_ = new pbc::RepeatedField<global::Privaria.Gateway.V1.NoteResult>();

    /// <summary>Field number for the "overall_score" field.</summary>
    public const int OverallScoreFieldNumber = 4;
    private int overallScore_;

    /// <summary>Field number for the "tempo_pct" field.</summary>
    public const int TempoPctFieldNumber = 5;
    private int tempoPct_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AnnotationResult() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AnnotationResult(AnnotationResult other) : this() {
      annotationId_ = other.annotationId_;
      annotationRange_ = other.annotationRange_ != null ? other.annotationRange_.Clone() : null;
      noteResults_ = other.noteResults_.Clone();
      overallScore_ = other.overallScore_;
      tempoPct_ = other.tempoPct_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public AnnotationResult Clone() {
      return new AnnotationResult(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string AnnotationId {
      get { return annotationId_; }
      set {
        annotationId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Privaria.Gateway.V1.AnnotationRange AnnotationRange {
      get { return annotationRange_; }
      set {
        annotationRange_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::Privaria.Gateway.V1.NoteResult> NoteResults {
      get { return noteResults_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int OverallScore {
      get { return overallScore_; }
      set {
        overallScore_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int TempoPct {
      get { return tempoPct_; }
      set {
        tempoPct_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as AnnotationResult);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(AnnotationResult other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares field by field. The range uses object.Equals, so two null ranges count as equal,
      // and the note list compares element by element in order.
      if (AnnotationId != other.AnnotationId) return false;
      if (!object.Equals(AnnotationRange, other.AnnotationRange)) return false;
      if(!noteResults_.Equals(other.noteResults_)) return false;
      if (OverallScore != other.OverallScore) return false;
      if (TempoPct != other.TempoPct) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      // Fields at their default are skipped, the same rule WriteTo uses, and the remaining values
      // are combined with XOR starting from 1.
      if (AnnotationId.Length != 0) hash ^= AnnotationId.GetHashCode();
      if (annotationRange_ != null) hash ^= AnnotationRange.GetHashCode();
      hash ^= noteResults_.GetHashCode();
      if (OverallScore != 0) hash ^= OverallScore.GetHashCode();
      if (TempoPct != 0) hash ^= TempoPct.GetHashCode();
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
      if (AnnotationId.Length != 0) {
        // Tag 10 is (1 << 3) | 2, which is field 1 as length-delimited; the string follows as a
        // length prefix and its UTF-8 bytes.
        output.WriteRawTag(10);
        output.WriteString(AnnotationId);
      }
      if (annotationRange_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(AnnotationRange);
      }
      noteResults_.WriteTo(output, _repeated_noteResults_codec);
      if (OverallScore != 0) {
        // Tag 32 is (4 << 3) | 0, which is field 4 as a varint; a negative score takes ten bytes
        // because int32 values are sign-extended on the wire.
        output.WriteRawTag(32);
        output.WriteInt32(OverallScore);
      }
      if (TempoPct != 0) {
        output.WriteRawTag(40);
        output.WriteInt32(TempoPct);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (AnnotationId.Length != 0) {
        // Every field number here is at most 5, so each tag fits in one varint byte, which is the
        // 1 added before the value's own size.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AnnotationId);
      }
      if (annotationRange_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AnnotationRange);
      }
      size += noteResults_.CalculateSize(_repeated_noteResults_codec);
      if (OverallScore != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(OverallScore);
      }
      if (TempoPct != 0) {
        size += 1 + pb::CodedOutputStream.ComputeInt32Size(TempoPct);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(AnnotationResult other) {
      if (other == null) {
        return;
      }
      // Only non-default scalars overwrite. Merging a message whose id is empty or whose scores
      // are zero leaves this instance's values in place, so a zero can never replace a non-zero
      // score this way.
      if (other.AnnotationId.Length != 0) {
        AnnotationId = other.AnnotationId;
      }
      if (other.annotationRange_ != null) {
        if (annotationRange_ == null) {
          // An existing range is merged into field by field rather than replaced; when this side
          // has none, an empty range is created first.
          AnnotationRange = new global::Privaria.Gateway.V1.AnnotationRange();
        }
        AnnotationRange.MergeFrom(other.AnnotationRange);
      }
      // Note results are appended, not replaced: merging a message with 2 notes into one with 3
      // yields 5.
      noteResults_.Add(other.noteResults_);
      if (other.OverallScore != 0) {
        OverallScore = other.OverallScore;
      }
      if (other.TempoPct != 0) {
        TempoPct = other.TempoPct;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed below is kept as an unknown field instead of failing, including a
            // known field number sent with an unexpected wire type, since that produces a
            // different tag value.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
            break;
          case 10: {
            AnnotationId = input.ReadString();
            break;
          }
          case 18: {
            if (annotationRange_ == null) {
              AnnotationRange = new global::Privaria.Gateway.V1.AnnotationRange();
            }
            input.ReadMessage(AnnotationRange);
            break;
          }
          case 26: {
            // Each occurrence of tag 26 adds one NoteResult, so the input order is kept.
            noteResults_.AddEntriesFrom(input, _repeated_noteResults_codec);
            break;
          }
          case 32: {
            OverallScore = input.ReadInt32();
            break;
          }
          case 40: {
            TempoPct = input.ReadInt32();
            break;
          }
        }
      }
    }

    private static readonly pb::MessageParser<AnnotationResult> _parser = new pb::MessageParser<AnnotationResult>(() => new AnnotationResult());
  }

}

#endregion Designer generated code
