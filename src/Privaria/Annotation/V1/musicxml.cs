#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Privaria.Annotation.V1 {

#region Enums
/// <summary>
/// Protobuf enums: the numbers are what goes on the wire, so renumbering or reusing one breaks
/// existing messages; Unspecified = 0 is the default when a field is unset.
/// </summary>
public enum MuteType {
  [pbr::OriginalName("MUTE_TYPE_UNSPECIFIED")] Unspecified = 0,
  /// <summary>
  /// Palm, Lift and Play are wire values 1 to 3. Google.Protobuf keeps an unknown number as an
  /// unnamed MuteType value and does not fail to parse.
  /// </summary>
  [pbr::OriginalName("MUTE_TYPE_PALM")] Palm = 1,
  [pbr::OriginalName("MUTE_TYPE_LIFT")] Lift = 2,
  [pbr::OriginalName("MUTE_TYPE_PLAY")] Play = 3,
}

/// <summary>
/// The named durations run from Whole = 1 to _128Th = 8, and each step halves the note. So a larger
/// number means a shorter note: Quarter = 3 is longer than Eighth = 4.
/// </summary>
public enum NoteDurationType {
  [pbr::OriginalName("NOTE_DURATION_TYPE_UNSPECIFIED")] Unspecified = 0,
  [pbr::OriginalName("NOTE_DURATION_TYPE_WHOLE")] Whole = 1,
  [pbr::OriginalName("NOTE_DURATION_TYPE_HALF")] Half = 2,
  [pbr::OriginalName("NOTE_DURATION_TYPE_QUARTER")] Quarter = 3,
  [pbr::OriginalName("NOTE_DURATION_TYPE_EIGHTH")] Eighth = 4,
  /// <summary>
  /// A C# identifier cannot start with a digit, so 16TH becomes _16Th, while OriginalName keeps the
  /// schema spelling for name lookups.
  /// </summary>
  [pbr::OriginalName("NOTE_DURATION_TYPE_16TH")] _16Th = 5,
  [pbr::OriginalName("NOTE_DURATION_TYPE_32ND")] _32Nd = 6,
  [pbr::OriginalName("NOTE_DURATION_TYPE_64TH")] _64Th = 7,
  [pbr::OriginalName("NOTE_DURATION_TYPE_128TH")] _128Th = 8,
}

/// <summary>
/// Vibrato, Bend and TremoloBar are wire values 1 to 3.
/// </summary>
public enum PitchShiftType {
  [pbr::OriginalName("PITCH_SHIFT_TYPE_UNSPECIFIED")] Unspecified = 0,
  [pbr::OriginalName("PITCH_SHIFT_TYPE_VIBRATO")] Vibrato = 1,
  [pbr::OriginalName("PITCH_SHIFT_TYPE_BEND")] Bend = 2,
  [pbr::OriginalName("PITCH_SHIFT_TYPE_TREMOLO_BAR")] TremoloBar = 3,
}

public enum SlurActionType {
  [pbr::OriginalName("SLUR_ACTION_TYPE_UNSPECIFIED")] Unspecified = 0,
  [pbr::OriginalName("SLUR_ACTION_TYPE_HAMMER")] Hammer = 1,
  [pbr::OriginalName("SLUR_ACTION_TYPE_PULL")] Pull = 2,
}

/// <summary>
/// Start, Middle and End mark where a note sits within a slur, while SlurActionType names the
/// hammer or pull technique.
/// </summary>
public enum SlurType {
  [pbr::OriginalName("SLUR_TYPE_UNSPECIFIED")] Unspecified = 0,
  [pbr::OriginalName("SLUR_TYPE_START")] Start = 1,
  [pbr::OriginalName("SLUR_TYPE_MIDDLE")] Middle = 2,
  [pbr::OriginalName("SLUR_TYPE_END")] End = 3,
}

/// <summary>
/// Down = 1 and Up = 2; an unset direction reads as Unspecified.
/// </summary>
public enum StrokeDirection {
  [pbr::OriginalName("STROKE_DIRECTION_UNSPECIFIED")] Unspecified = 0,
  [pbr::OriginalName("STROKE_DIRECTION_DOWN")] Down = 1,
  [pbr::OriginalName("STROKE_DIRECTION_UP")] Up = 2,
}

#endregion

}

#endregion Designer generated code
