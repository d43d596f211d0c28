/*
 * Protobuf enums used with the gateway gRPC API, covering app version check results, exercise,
 * tutorial and song mode options, and operating system family. AppVersionCheckStatus uses sparse
 * values (0, 101, 201, 301), so code must not treat them as contiguous or use them as array
 * indexes.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using grpc = global::Grpc.Core;
namespace Privaria.Gateway.V1 {

#region Enums
/// <summary>
/// アプリのバージョンチェックの返却
/// </summary>
public enum AppVersionCheckStatus {
  /// <summary>
  /// 0 バージョンで通信成功
  /// </summary>
  [pbr::OriginalName("LATEST")] Latest = 0,
  /// <summary>
  /// アップデートを推奨
  /// </summary>
  [pbr::OriginalName("UPDATE")] Update = 101,
  /// <summary>
  /// 近いうちに使用不可能-非推奨版のためリリースしたときの情報重要
  /// </summary>
  [pbr::OriginalName("DEPRECATED")] Deprecated = 201,
  /// <summary>
  /// 次回以降アプリ使用不可能-ただし「今」はアプリを使用可能
  /// </summary>
  [pbr::OriginalName("UNSUPPORTED")] Unsupported = 301,
}

/// <summary>
/// Unknown is the only named value, so any other number from the wire arrives as an unnamed value.
/// </summary>
public enum ExerciseReason {
  [pbr::OriginalName("Unknown")] Unknown = 0,
}

/// <summary>
/// Default = 0 is the only named mode, so an unset field also reads as Default.
/// </summary>
public enum TutorialDisplayMode {
  /// <summary>
  /// クライアントが指定する
  /// </summary>
  [pbr::OriginalName("DEFAULT")] Default = 0,
}

/// <summary>
/// The OriginalName strings here are lowercase, and JSON text has to use those names.
/// </summary>
public enum ExerciseTaskSongMode {
  /// <summary>
  /// 通常モード
  /// </summary>
  [pbr::OriginalName("normal")] Normal = 0,
  /// <summary>
  /// ノートインスペクター
  /// </summary>
  [pbr::OriginalName("note_inspector")] NoteInspector = 1,
}

/// <summary>
/// Unknown = 0 is also what an unset field reads as. The OriginalName strings mix uppercase and
/// lowercase.
/// </summary>
public enum OsFamily {
  [pbr::OriginalName("UNKNOWN")] Unknown = 0,
  [pbr::OriginalName("ios")] Ios = 1,
  [pbr::OriginalName("android")] Android = 2,
  [pbr::OriginalName("windows")] Windows = 3,
  [pbr::OriginalName("macosx")] Macosx = 4,
  [pbr::OriginalName("linux")] Linux = 5,
}
#endregion

}

#endregion Designer generated code
