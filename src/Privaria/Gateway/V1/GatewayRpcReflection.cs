#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Privaria.Gateway.V1 {

  /// <summary>Holder for reflection information generated from privaria/gateway/v1/gateway_rpc.proto</summary>
  public static class GatewayRpcReflection {
    #region Descriptor
    /// <summary>File descriptor for privaria/gateway/v1/gateway_rpc.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // No lazy check or lock is needed here. The CLR runs the static constructor exactly once,
      // thread-safely, before any static member of the class is used. Because of that, this getter
      // never observes the field before assignment.
      get { return descriptor; }
    }
    /// <summary>
    /// Only the static constructor writes this field, and only once, so every caller shares the
    /// same descriptor instance after initialization. It is not marked readonly, but nothing in
    /// this class assigns it again.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Everything below runs inside type initialization. If any step throws, such as a malformed
    /// payload or a dependency mismatch, the CLR records the failure. Every later access to this
    /// class, including the Descriptor property, then throws TypeInitializationException instead of
    /// retrying. A fault here therefore makes the whole schema unusable for the life of the
    /// process, not just one call.
    /// </summary>
    static GatewayRpcReflection() {
      // The payload is split into many short literals and joined with string.Concat before
      // decoding; the split carries no meaning of its own. Convert.FromBase64String throws
      // FormatException if the joined text is not valid base64, for example if a chunk is edited
      // or truncated. The decoded bytes are the serialized descriptor that FromGeneratedCode
      // expects as its first argument. They must stay consistent with the dependency list and the
      // type table that follow.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiBtb3MvZ2F0ZXdheS92MS9nYXRld2F5X3JwYy5wcm90bxIObW9zLmdhdGV3",
            "YXkudjEaG2dvb2dsZS9wcm90b2J1Zi9lbXB0eS5wcm90bxoebW9zL21vc3R5",
            "cGVzL3YxL29yZGVyX2J5LnByb3RvGhltb3MvbW9zdHlwZXMvdjEvdGFnLnBy",
            "b3RvGhxtb3MvZ2F0ZXdheS92MS9hY2NvdW50LnByb3RvGiltb3MvZ2F0ZXdh",
            "eS92MS9hY2NvdW50X3ZlcmlmaWNhdGlvbi5wcm90bxombW9zL2dhdGV3YXkv",
            "djEvYW5ub3RhdGlvbl9yZXN1bHQucHJvdG8aGW1vcy9nYXRld2F5L3YxL2F1",
            "dGgucHJvdG8aKm1vcy9nYXRld2F5L3YxL2NsaWVudF90cmFja2luZ19ldmVu",
            "dC5wcm90bxodbW9zL2dhdGV3YXkvdjEvZXhlcmNpc2UucHJvdG8aJG1vcy9n",
            "YXRld2F5L3YxL2V4ZXJjaXNlX3Jlc3VsdC5wcm90bxofbW9zL2dhdGV3YXkv",
            "djEvcHVzaF90b2tlbi5wcm90bxoebW9zL2dhdGV3YXkvdjEvc21zX3Rva2Vu",
            "LnByb3RvGhltb3MvZ2F0ZXdheS92MS9zb25nLnByb3RvGiBtb3MvZ2F0ZXdh",
            "eS92MS9zb25nX3Jlc3VsdC5wcm90bxolbW9zL2dhdGV3YXkvdjEvdGVsZXBo",
            "b25lX251bWJlci5wcm90bxoZbW9zL2dhdGV3YXkvdjEvdXNlci5wcm90bxom",
            "bW9zL2dhdGV3YXkvdjEvYXBwX3ZlcnNpb25fY2hlY2sucHJvdG8iNAoaQmF0",
            "Y2hHZXRBbm5vdGF0aW9uc1JlcXVlc3QSFgoOYW5ub3RhdGlvbl9pZHMYASAD",
            "KAkiUgobQmF0Y2hHZXRBbm5vdGF0aW9uc1Jlc3BvbnNlEjMKB3Jlc3VsdHMY",
            "ASADKAsyIi5tb3MuZ2F0ZXdheS52MS5Bbm5vdGF0aW9uUmVzcG9uc2UiVAoS",
            "QW5ub3RhdGlvblJlc3BvbnNlEg4KBnN0YXR1cxgBIAEoBRIuCgphbm5vdGF0",
            "aW9uGAIgASgLMhoubW9zLmdhdGV3YXkudjEuQW5ub3RhdGlvbiJaChFDcmVh",
            "dGVBdXRoUmVxdWVzdBISCgpyZXF1ZXN0X2lkGAEgASgJEjEKDGF1dGhfYXR0",
            "ZW1wdBgCIAEoCzIbLm1vcy5nYXRld2F5LnYxLkF1dGhBdHRlbXB0IhIKEFJl",
            "bmV3QXV0aFJlcXVlc3QiJAoRRGVsZXRlQXV0aFJlcXVlc3QSDwoHYXV0aF9p",
            "ZBgBIAEoCSIqChRDcmVhdGVBY2NvdW50UmVxdWVzdBISCgpyZXF1ZXN0X2lk",
            "GAEgASgJIokBChVDcmVhdGVBY2NvdW50UmVzcG9uc2USKAoHYWNjb3VudBgB",
            "IAEoCzIXLm1vcy5nYXRld2F5LnYxLkFjY291bnQSIgoEdXNlchgCIAEoCzIU",
            "Lm1vcy5nYXRld2F5LnYxLlVzZXISIgoEYXV0aBgDIAEoCzIULm1vcy5nYXRl",
            "d2F5LnYxLkF1dGgiZQoUVmVyaWZ5QWNjb3VudFJlcXVlc3QSEgoKcmVxdWVz",
            "dF9pZBgBIAEoCRI5CgZtZXRob2QYAiABKAsyKS5tb3MuZ2F0ZXdheS52MS5B",
            "Y2NvdW50VmVyaWZpY2F0aW9uTWV0aG9kIhcKFVZlcmlmeUFjY291bnRSZXNw",
            "b25zZSJ6Ch9TZW5kQ2xpZW50VHJhY2tpbmdFdmVudHNSZXF1ZXN0EhIKCnJl",
            "cXVlc3RfaWQYASABKAkSQwoWY2xpZW50X3RyYWNraW5nX2V2ZW50cxgCIAMo",
            "CzIjLm1vcy5nYXRld2F5LnYxLkNsaWVudFRyYWNraW5nRXZlbnQiIgogU2Vu",
            "ZENsaWVudFRyYWNraW5nRXZlbnRzUmVzcG9uc2UiKQoSR2V0RXhlcmNpc2VS",
            "ZXF1ZXN0EhMKC2V4ZXJjaXNlX2lkGAEgASgJIhYKFExpc3RFeGVyY2lzZXNS",
            "ZXF1ZXN0IkQKFUxpc3RFeGVyY2lzZXNSZXNwb25zZRIrCglleGVyY2lzZXMY",
            "ASADKAsyGC5tb3MuZ2F0ZXdheS52MS5FeGVyY2lzZSIhCh9GaW5kUmVjb21t",
            "ZW5kZWRFeGVyY2lzZXNSZXF1ZXN0Ik8KIEZpbmRSZWNvbW1lbmRlZEV4ZXJj",
            "aXNlc1Jlc3BvbnNlEisKCWV4ZXJjaXNlcxgBIAMoCzIYLm1vcy5nYXRld2F5",
            "LnYxLkV4ZXJjaXNlIqoBChtDcmVhdGVFeGVyY2lzZVJlc3VsdFJlcXVlc3QS",
            "EwoLZXhlcmNpc2VfaWQYASABKAkSEgoGcmVzdWx0GAIgASgFQgIYARIRCgV0",
            "ZW1wbxgDIAEoBUICGAESOwoRYW5ub3RhdGlvbl9yZXN1bHQYBCABKAsyIC5t",
            "b3MuZ2F0ZXdheS52MS5Bbm5vdGF0aW9uUmVzdWx0EhIKCnJlcXVlc3RfaWQY",
            "BSABKAkiNgoYR2V0RXhlcmNpc2VSZXN1bHRSZXF1ZXN0EhoKEmV4ZXJjaXNl",
            "X3Jlc3VsdF9pZBgBIAEoCSIxChpMaXN0RXhlcmNpc2VSZXN1bHRzUmVxdWVz",
            "dBITCgtleGVyY2lzZV9pZBgBIAEoCSJXChtMaXN0RXhlcmNpc2VSZXN1bHRz",
            "UmVzcG9uc2USOAoQZXhlcmNpc2VfcmVzdWx0cxgBIAMoCzIeLm1vcy5nYXRl",
            "d2F5LnYxLkV4ZXJjaXNlUmVzdWx0Ik0KFkNyZWF0ZVB1c2hUb2tlblJlcXVl",
            "c3QSEgoKcmVxdWVzdF9pZBgBIAEoCRIQCghwcm92aWRlchgCIAEoCRINCgV0",
            "b2tlbhgDIAEoCSIXChVMaXN0UHVzaFRva2Vuc1JlcXVlc3QiSAoWTGlzdFB1",
            "c2hUb2tlbnNSZXNwb25zZRIuCgtwdXNoX3Rva2VucxgBIAMoCzIZLm1vcy5n",
            "YXRld2F5LnYxLlB1c2hUb2tlbiIhCg5HZXRTb25nUmVxdWVzdBIPCgdzb25n",
            "X2lkGAEgASgJInkKEExpc3RTb25nc1JlcXVlc3QSOQoVYW5ub3RhdGlvbl90",
            "YWdfZmlsdGVyGAEgAygLMhoubW9zLm1vc3R5cGVzLnYxLlRhZ0ZpbHRlchIq",
            "CghvcmRlcl9ieRgCIAEoCzIYLm1vcy5tb3N0eXBlcy52MS5PcmRlckJ5IjgK",
            "EUxpc3RTb25nc1Jlc3BvbnNlEiMKBXNvbmdzGAEgAygLMhQubW9zLmdhdGV3",
            "YXkudjEuU29uZyJ7ChdDcmVhdGVTb25nUmVzdWx0UmVxdWVzdBISCgpyZXF1",
            "ZXN0X2lkGAEgASgJEg8KB3NvbmdfaWQYAiABKAkSOwoRYW5ub3RhdGlvbl9y",
            "ZXN1bHQYAyABKAsyIC5tb3MuZ2F0ZXdheS52MS5Bbm5vdGF0aW9uUmVzdWx0",
            "Ii4KFEdldFNvbmdSZXN1bHRSZXF1ZXN0EhYKDnNvbmdfcmVzdWx0X2lkGAEg",
            "ASgJIikKFkxpc3RTb25nUmVzdWx0c1JlcXVlc3QSDwoHc29uZ19pZBgBIAEo",
            "CSJLChdMaXN0U29uZ1Jlc3VsdHNSZXNwb25zZRIwCgxzb25nX3Jlc3VsdHMY",
            "ASADKAsyGi5tb3MuZ2F0ZXdheS52MS5Tb25nUmVzdWx0ImYKFUNyZWF0ZVNN",
            "U1Rva2VuUmVxdWVzdBISCgpyZXF1ZXN0X2lkGAEgASgJEjkKEHRlbGVwaG9u",
            "ZV9udW1iZXIYAiABKAsyHy5tb3MuZ2F0ZXdheS52MS5UZWxlcGhvbmVOdW1i",
            "ZXIiVwoVVmVyaWZ5U01TVG9rZW5SZXF1ZXN0Eg0KBXRva2VuGAEgASgJEhkK",
            "EWNvbmZpcm1hdGlvbl9jb2RlGAIgASgJEhQKDHNtc190b2tlbl9pZBgDIAEo",
            "CSIYChZWZXJpZnlTTVNUb2tlblJlc3BvbnNlIiEKDkdldFVzZXJSZXF1ZXN0",
            "Eg8KB3VzZXJfaWQYASABKAkiPAoSU2V0VXNlckdvYWxSZXF1ZXN0Eg8KB3Nv",
            "bmdfaWQYASABKAkSFQoNYW5ub3RhdGlvbl9pZBgCIAEoCSIUChJHZXRVc2Vy",
            "R29hbFJlcXVlc3QibgoWQ2hlY2tBcHBWZXJzaW9uUmVxdWVzdBITCgthcHBf",
            "dmVyc2lvbhgBIAEoCRIrCglvc19mYW1pbHkYAiABKA4yGC5tb3MuZ2F0ZXdh",
            "eS52MS5Pc0ZhbWlseRISCgpvc192ZXJzaW9uGAMgASgJMsoBCghBY2NvdW50",
            "cxJeCg1DcmVhdGVBY2NvdW50EiQubW9zLmdhdGV3YXkudjEuQ3JlYXRlQWNj",
            "b3VudFJlcXVlc3QaJS5tb3MuZ2F0ZXdheS52MS5DcmVhdGVBY2NvdW50UmVz",
            "cG9uc2UiABJeCg1WZXJpZnlBY2NvdW50EiQubW9zLmdhdGV3YXkudjEuVmVy",
            "aWZ5QWNjb3VudFJlcXVlc3QaJS5tb3MuZ2F0ZXdheS52MS5WZXJpZnlBY2Nv",
            "dW50UmVzcG9uc2UiADJ/CgtBbm5vdGF0aW9ucxJwChNCYXRjaEdldEFubm90",
            "YXRpb25zEioubW9zLmdhdGV3YXkudjEuQmF0Y2hHZXRBbm5vdGF0aW9uc1Jl",
            "cXVlc3QaKy5tb3MuZ2F0ZXdheS52MS5CYXRjaEdldEFubm90YXRpb25zUmVz",
            "cG9uc2UiADJqCgpBcHBTZXJ2aWNlElwKD0NoZWNrQXBwVmVyc2lvbhImLm1v",
            "cy5nYXRld2F5LnYxLkNoZWNrQXBwVmVyc2lvblJlcXVlc3QaHy5tb3MuZ2F0",
            "ZXdheS52MS5BcHBWZXJzaW9uQ2hlY2siADLoAQoLQXV0aFNlcnZpY2USRwoK",
            "Q3JlYXRlQXV0aBIhLm1vcy5nYXRld2F5LnYxLkNyZWF0ZUF1dGhSZXF1ZXN0",
            "GhQubW9zLmdhdGV3YXkudjEuQXV0aCIAEkkKCkRlbGV0ZUF1dGgSIS5tb3Mu",
            "Z2F0ZXdheS52MS5EZWxldGVBdXRoUmVxdWVzdBoWLmdvb2dsZS5wcm90b2J1",
            "Zi5FbXB0eSIAEkUKCVJlbmV3QXV0aBIgLm1vcy5nYXRld2F5LnYxLlJlbmV3",
            "QXV0aFJlcXVlc3QaFC5tb3MuZ2F0ZXdheS52MS5BdXRoIgAylwEKFENsaWVu",
            "dFRyYWNraW5nRXZlbnRzEn8KGFNlbmRDbGllbnRUcmFja2luZ0V2ZW50cxIv",
            "Lm1vcy5nYXRld2F5LnYxLlNlbmRDbGllbnRUcmFja2luZ0V2ZW50c1JlcXVl",
            "c3QaMC5tb3MuZ2F0ZXdheS52MS5TZW5kQ2xpZW50VHJhY2tpbmdFdmVudHNS",
            "ZXNwb25zZSIAMrsCCglFeGVyY2lzZXMSTQoLR2V0RXhlcmNpc2USIi5tb3Mu",
            "Z2F0ZXdheS52MS5HZXRFeGVyY2lzZVJlcXVlc3QaGC5tb3MuZ2F0ZXdheS52",
            "MS5FeGVyY2lzZSIAEl4KDUxpc3RFeGVyY2lzZXMSJC5tb3MuZ2F0ZXdheS52",
            "MS5MaXN0RXhlcmNpc2VzUmVxdWVzdBolLm1vcy5nYXRld2F5LnYxLkxpc3RF",
            "eGVyY2lzZXNSZXNwb25zZSIAEn8KGEZpbmRSZWNvbW1lbmRlZEV4ZXJjaXNl",
            "cxIvLm1vcy5nYXRld2F5LnYxLkZpbmRSZWNvbW1lbmRlZEV4ZXJjaXNlc1Jl",
            "cXVlc3QaMC5tb3MuZ2F0ZXdheS52MS5GaW5kUmVjb21tZW5kZWRFeGVyY2lz",
            "ZXNSZXNwb25zZSIAMssCCg9FeGVyY2lzZVJlc3VsdHMSZQoUQ3JlYXRlRXhl",
            "cmNpc2VSZXN1bHQSKy5tb3MuZ2F0ZXdheS52MS5DcmVhdGVFeGVyY2lzZVJl",
            "c3VsdFJlcXVlc3QaHi5tb3MuZ2F0ZXdheS52MS5FeGVyY2lzZVJlc3VsdCIA",
            "El8KEUdldEV4ZXJjaXNlUmVzdWx0EigubW9zLmdhdGV3YXkudjEuR2V0RXhl",
            "cmNpc2VSZXN1bHRSZXF1ZXN0Gh4ubW9zLmdhdGV3YXkudjEuRXhlcmNpc2VS",
            "ZXN1bHQiABJwChNMaXN0RXhlcmNpc2VSZXN1bHRzEioubW9zLmdhdGV3YXku",
            "djEuTGlzdEV4ZXJjaXNlUmVzdWx0c1JlcXVlc3QaKy5tb3MuZ2F0ZXdheS52",
            "MS5MaXN0RXhlcmNpc2VSZXN1bHRzUmVzcG9uc2UiADLDAQoJU01TVG9rZW5z",
            "ElMKDkNyZWF0ZVNNU1Rva2VuEiUubW9zLmdhdGV3YXkudjEuQ3JlYXRlU01T",
            "VG9rZW5SZXF1ZXN0GhgubW9zLmdhdGV3YXkudjEuU01TVG9rZW4iABJhCg5W",
            "ZXJpZnlTTVNUb2tlbhIlLm1vcy5nYXRld2F5LnYxLlZlcmlmeVNNU1Rva2Vu",
            "UmVxdWVzdBomLm1vcy5nYXRld2F5LnYxLlZlcmlmeVNNU1Rva2VuUmVzcG9u",
            "c2UiADLHAQoKUHVzaFRva2VucxJWCg9DcmVhdGVQdXNoVG9rZW4SJi5tb3Mu",
            "Z2F0ZXdheS52MS5DcmVhdGVQdXNoVG9rZW5SZXF1ZXN0GhkubW9zLmdhdGV3",
            "YXkudjEuUHVzaFRva2VuIgASYQoOTGlzdFB1c2hUb2tlbnMSJS5tb3MuZ2F0",
            "ZXdheS52MS5MaXN0UHVzaFRva2Vuc1JlcXVlc3QaJi5tb3MuZ2F0ZXdheS52",
            "MS5MaXN0UHVzaFRva2Vuc1Jlc3BvbnNlIgAyngEKBVNvbmdzEkEKB0dldFNv",
            "bmcSHi5tb3MuZ2F0ZXdheS52MS5HZXRTb25nUmVxdWVzdBoULm1vcy5nYXRl",
            "d2F5LnYxLlNvbmciABJSCglMaXN0U29uZ3MSIC5tb3MuZ2F0ZXdheS52MS5M",
            "aXN0U29uZ3NSZXF1ZXN0GiEubW9zLmdhdGV3YXkudjEuTGlzdFNvbmdzUmVz",
            "cG9uc2UiADKjAgoLU29uZ1Jlc3VsdHMSWQoQQ3JlYXRlU29uZ1Jlc3VsdBIn",
            "Lm1vcy5nYXRld2F5LnYxLkNyZWF0ZVNvbmdSZXN1bHRSZXF1ZXN0GhoubW9z",
            "LmdhdGV3YXkudjEuU29uZ1Jlc3VsdCIAElMKDUdldFNvbmdSZXN1bHQSJC5t",
            "b3MuZ2F0ZXdheS52MS5HZXRTb25nUmVzdWx0UmVxdWVzdBoaLm1vcy5nYXRl",
            "d2F5LnYxLlNvbmdSZXN1bHQiABJkCg9MaXN0U29uZ1Jlc3VsdHMSJi5tb3Mu",
            "Z2F0ZXdheS52MS5MaXN0U29uZ1Jlc3VsdHNSZXF1ZXN0GicubW9zLmdhdGV3",
            "YXkudjEuTGlzdFNvbmdSZXN1bHRzUmVzcG9uc2UiADLoAQoFVXNlcnMSQQoH",
            "R2V0VXNlchIeLm1vcy5nYXRld2F5LnYxLkdldFVzZXJSZXF1ZXN0GhQubW9z",
            "LmdhdGV3YXkudjEuVXNlciIAEk0KC1NldFVzZXJHb2FsEiIubW9zLmdhdGV3",
            "YXkudjEuU2V0VXNlckdvYWxSZXF1ZXN0GhgubW9zLmdhdGV3YXkudjEuVXNl",
            "ckdvYWwiABJNCgtHZXRVc2VyR29hbBIiLm1vcy5nYXRld2F5LnYxLkdldFVz",
            "ZXJHb2FsUmVxdWVzdBoYLm1vcy5nYXRld2F5LnYxLlVzZXJHb2FsIgBCTlo7",
            "Z2l0bGFiLmNvbS9tb3NiZXJnZXQvbW9zLWRvbWFpbi9nZW5wcm90by9nYXRl",
            "d2F5L3YxO2dhdGV3YXmqAg5Nb3MuR2F0ZXdheS5WMWIGcHJvdG8z"));
      // FromGeneratedCode parses the bytes and links them to the 17 dependency descriptors given
      // here, from the protobuf Empty type through the app version check file. The library checks
      // that these dependencies match the imports recorded in the bytes, by name and in order. A
      // missing, extra or reordered entry therefore fails descriptor building and, through the
      // static constructor, the whole type. The GeneratedClrTypeInfo tree then maps descriptor
      // messages to CLR types. Its first argument is null because there are no top-level enums to
      // bind. The inner array lists one entry per top-level message, positionally in the same
      // order as the messages in the descriptor.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.EmptyReflection.Descriptor, global::Privaria.PrivariaTypes.V1.OrderByReflection.Descriptor, global::Privaria.PrivariaTypes.V1.TagReflection.Descriptor, global::Privaria.Gateway.V1.AccountReflection.Descriptor, global::Privaria.Gateway.V1.AccountVerificationReflection.Descriptor, global::Privaria.Gateway.V1.AnnotationResultReflection.Descriptor, global::Privaria.Gateway.V1.AuthReflection.Descriptor, global::Privaria.Gateway.V1.ClientTrackingEventReflection.Descriptor, global::Privaria.Gateway.V1.ExerciseReflection.Descriptor, global::Privaria.Gateway.V1.ExerciseResultReflection.Descriptor, global::Privaria.Gateway.V1.PushTokenReflection.Descriptor, global::Privaria.Gateway.V1.SmsTokenReflection.Descriptor, global::Privaria.Gateway.V1.SongReflection.Descriptor, global::Privaria.Gateway.V1.SongResultReflection.Descriptor, global::Privaria.Gateway.V1.TelephoneNumberReflection.Descriptor, global::Privaria.Gateway.V1.UserReflection.Descriptor, global::Privaria.Gateway.V1.AppVersionCheckReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.BatchGetAnnotationsRequest), global::Privaria.Gateway.V1.BatchGetAnnotationsRequest.Parser, new[]{ "AnnotationIds" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.BatchGetAnnotationsResponse), global::Privaria.Gateway.V1.BatchGetAnnotationsResponse.Parser, new[]{ "Results" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.AnnotationResponse), global::Privaria.Gateway.V1.AnnotationResponse.Parser, new[]{ "Status", "Annotation" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.CreateAuthRequest), global::Privaria.Gateway.V1.CreateAuthRequest.Parser, new[]{ "RequestId", "AuthAttempt" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.RenewAuthRequest), global::Privaria.Gateway.V1.RenewAuthRequest.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.DeleteAuthRequest), global::Privaria.Gateway.V1.DeleteAuthRequest.Parser, new[]{ "AuthId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.CreateAccountRequest), global::Privaria.Gateway.V1.CreateAccountRequest.Parser, new[]{ "RequestId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.CreateAccountResponse), global::Privaria.Gateway.V1.CreateAccountResponse.Parser, new[]{ "Account", "User", "Auth" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.VerifyAccountRequest), global::Privaria.Gateway.V1.VerifyAccountRequest.Parser, new[]{ "RequestId", "Method" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.VerifyAccountResponse), global::Privaria.Gateway.V1.VerifyAccountResponse.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.SendClientTrackingEventsRequest), global::Privaria.Gateway.V1.SendClientTrackingEventsRequest.Parser, new[]{ "RequestId", "ClientTrackingEvents" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.SendClientTrackingEventsResponse), global::Privaria.Gateway.V1.SendClientTrackingEventsResponse.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.GetExerciseRequest), global::Privaria.Gateway.V1.GetExerciseRequest.Parser, new[]{ "ExerciseId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.ListExercisesRequest), global::Privaria.Gateway.V1.ListExercisesRequest.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.ListExercisesResponse), global::Privaria.Gateway.V1.ListExercisesResponse.Parser, new[]{ "Exercises" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.FindRecommendedExercisesRequest), global::Privaria.Gateway.V1.FindRecommendedExercisesRequest.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.FindRecommendedExercisesResponse), global::Privaria.Gateway.V1.FindRecommendedExercisesResponse.Parser, new[]{ "Exercises" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.CreateExerciseResultRequest), global::Privaria.Gateway.V1.CreateExerciseResultRequest.Parser, new[]{ "ExerciseId", "Result", "Tempo", "AnnotationResult", "RequestId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.GetExerciseResultRequest), global::Privaria.Gateway.V1.GetExerciseResultRequest.Parser, new[]{ "ExerciseResultId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.ListExerciseResultsRequest), global::Privaria.Gateway.V1.ListExerciseResultsRequest.Parser, new[]{ "ExerciseId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.ListExerciseResultsResponse), global::Privaria.Gateway.V1.ListExerciseResultsResponse.Parser, new[]{ "ExerciseResults" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.CreatePushTokenRequest), global::Privaria.Gateway.V1.CreatePushTokenRequest.Parser, new[]{ "RequestId", "Provider", "Token" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.ListPushTokensRequest), global::Privaria.Gateway.V1.ListPushTokensRequest.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.ListPushTokensResponse), global::Privaria.Gateway.V1.ListPushTokensResponse.Parser, new[]{ "PushTokens" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.GetSongRequest), global::Privaria.Gateway.V1.GetSongRequest.Parser, new[]{ "SongId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.ListSongsRequest), global::Privaria.Gateway.V1.ListSongsRequest.Parser, new[]{ "AnnotationTagFilter", "OrderBy" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.ListSongsResponse), global::Privaria.Gateway.V1.ListSongsResponse.Parser, new[]{ "Songs" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.CreateSongResultRequest), global::Privaria.Gateway.V1.CreateSongResultRequest.Parser, new[]{ "RequestId", "SongId", "AnnotationResult" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.GetSongResultRequest), global::Privaria.Gateway.V1.GetSongResultRequest.Parser, new[]{ "SongResultId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.ListSongResultsRequest), global::Privaria.Gateway.V1.ListSongResultsRequest.Parser, new[]{ "SongId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.ListSongResultsResponse), global::Privaria.Gateway.V1.ListSongResultsResponse.Parser, new[]{ "SongResults" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.CreateSMSTokenRequest), global::Privaria.Gateway.V1.CreateSMSTokenRequest.Parser, new[]{ "RequestId", "TelephoneNumber" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.VerifySMSTokenRequest), global::Privaria.Gateway.V1.VerifySMSTokenRequest.Parser, new[]{ "Token", "ConfirmationCode", "SmsTokenId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.VerifySMSTokenResponse), global::Privaria.Gateway.V1.VerifySMSTokenResponse.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.GetUserRequest), global::Privaria.Gateway.V1.GetUserRequest.Parser, new[]{ "UserId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.SetUserGoalRequest), global::Privaria.Gateway.V1.SetUserGoalRequest.Parser, new[]{ "SongId", "AnnotationId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.GetUserGoalRequest), global::Privaria.Gateway.V1.GetUserGoalRequest.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Privaria.Gateway.V1.CheckAppVersionRequest), global::Privaria.Gateway.V1.CheckAppVersionRequest.Parser, new[]{ "AppVersion", "OsFamily", "OsVersion" }, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
