#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Privaria.PrivariaTypes.V1 {

#region Enums
/// <summary>
/// ソートのやり方を表す列挙型
/// </summary>
public enum SortOrder {
  /// <summary>
  /// 昇順：小さい順
  /// </summary>
  [pbr::OriginalName("ASCENDING")] Ascending = 0,
  /// <summary>
  /// 降順：大きい順
  /// </summary>
  [pbr::OriginalName("DESCENDING")] Descending = 1,
}

/// <summary>
/// A single operation compares a value x against the tag; Equal = 0 is the default when the field
/// is unset.
/// </summary>
public enum TagOperation {
  /// <summary>
  /// x == tag
  /// </summary>
  [pbr::OriginalName("EQUAL")] Equal = 0,
  /// <summary>
  /// x &lt;= tag
  /// </summary>
  [pbr::OriginalName("LTE")] Lte = 1,
}
#endregion

}

#endregion Designer generated code
