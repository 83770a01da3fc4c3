#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace FENRATIA {

  /// <summary>Holder for reflection information generated from MessageId.proto</summary>
  public static class MessageIdReflection {

    #region Descriptor
    /// <summary>
    /// Set only by the static constructor and never reassigned afterward. Every reader therefore
    /// gets the same FileDescriptor instance for the life of the application domain. Because the
    /// getter reads it only after type initialization has finished, a null is not observable
    /// through the property.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    /// <summary>
    /// The property has a getter only, so outside code cannot swap the descriptor. That keeps the
    /// MSGID binding made in the static constructor fixed. Protobuf reflection, such as enum value
    /// names or numbers, has to reach this descriptor through this property.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // The first read of this getter is one of the triggers that runs the static constructor.
      // Touching it is enough to build the descriptor, and no separate setup call is needed. Later
      // reads just return the cached field without parsing again.
      get { return descriptor; }
    }
    /// <summary>
    /// The CLR runs this constructor at most once per application domain and blocks other threads
    /// until it finishes, so the descriptor is parsed a single time even under concurrent first
    /// access. If any step throws, the exception is wrapped in a TypeInitializationException. Every
    /// later use of this class then throws again, because a failed type initializer is not retried.
    /// A corrupt string or a mismatched type list therefore makes the class unusable for the whole
    /// process. It does not fail only on one call.
    /// </summary>
    static MessageIdReflection() {
      // The string chunks are joined in order by string.Concat into one Base64 text, which is then
      // decoded into the serialized descriptor bytes. The split into lines only keeps each literal
      // short and carries no meaning. Dropping, reordering or editing any chunk changes the bytes.
      // Convert.FromBase64String throws a FormatException when the joined text has an invalid
      // character or a length that is not a whole number of Base64 groups. Text that still decodes
      // can instead fail when FromGeneratedCode parses it, or can describe a different enum than
      // MSGID expects. The text should only be replaced as a whole, never patched by hand.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChBtZXNzYWdlX2lkLnByb3RvEgdOTERfTUlEKrMmCgVNU0dJRBIICgROb25l",
            "EAASFAoQQ2x0X0d0X0hhbmRzaGFrZRABEhQKEEd0X0NsdF9IYW5kc2hha2UQ",
            "AhIUChBDbHRfR3RfSGVhcnRiZWF0EAMSFAoQR3RfQ2x0X0hlYXJ0YmVhdBAE",
            "EhUKEUd0X0NsdF9EaXNjb25uZWN0EAUSDwoLQ2x0X0xfTG9naW4QBhIVChFM",
            "X0NsdF9Mb2dpblJlc3VsdBAHEhUKEUdfQ2x0X0xvZ2luUmVzdWx0EAkSEgoO",
            "R19DbHRfT3BSZXN1bHQQChITCg9HX0NsdF9BY3RvckJhc2UQCxITCg9HX0Ns",
            "dF9BY3Rvckl0ZW0QDBIYChRHX0NsdF9BY3RvckNoYXJhY3RlchANEhoKFkNs",
            "dF9HX0NoYXJhY3RlclVwZ3JhZGUQDhIUChBHX0NsdF9BY3RvckxvZ2ljEA8S",
            "EwoPR19DbHRfQWN0b3JUYXNrEBASFQoRQ2x0X0dfU2V0Tmlja25hbWUQERIU",
            "ChBHX0NsdF9BY3RvckxldmVsEBISFAoQQ2x0X0dfRW50ZXJMZXZlbBATEhMK",
            "D0NsdF9HX0V4aXRMZXZlbBAUEhUKEUdfQ2x0X0FjdG9yUmFmZmxlEBUSEAoM",
            "Q2x0X0dfUmFmZmxlEBYSEgoOR19DbHRfSXRlbUxpc3QQFxIVChFDbHRfR19H",
            "cm91cFJld2FyZBAYEhgKFENsdF9HX1ZlaGljbGVVcGdyYWRlEBkSEwoPR19D",
            "bHRfQWN0b3JUZWFtEBoSFAoQQ2x0X0dfQ3JlYXRlVGVhbRAbEhEKDUNsdF9H",
            "X1VzZUl0ZW0QHBISCg5DbHRfR19UZXN0SW5pdBAdEhIKDkNsdF9HX0dpZnRD",
            "b2RlEB4SEwoPTWxfQ2x0X01haWxJbmZvEB8SFgoSQ2x0X01sX01haWxSZXF1",
            "ZXN0ECASEwoPTWxfQ2x0X01haWxEYXRhECESEwoPQ2x0X01sX09wZW5NYWls",
            "ECISGAoUTWxfQ2x0X05ld0dsb2JhbE1haWwQIxISCg5HX0NsdF9Mb2dpbktl",
            "eRAkEhEKDUNsdF9HX1JlbG9naW4QJRIZChVDbHRfTWxfQ2xhaW1NYWlsSXRl",
            "bXMQJhIVChFDbHRfTWxfRGVsZXRlTWFpbBAnEhMKD0NsdF9HX1Rhc2tDbGFp",
            "bRAoEhgKFENsdF9HX0dldFNob3BDb250ZW50ECkSEwoPR19DbHRfU2hvcERh",
            "dGFzECoSFgoSQ2x0X0dfU2hvcFB1cmNoYXNlECsSGgoWR19DbHRfQWN0b3JQ",
            "bGF5ZXJTa2lsbBAsEhwKGENsdF9HX1BsYXllclNraWxsVXBncmFkZRAtEh4K",
            "GkNsdF9HX1NldERlZmVuY2VUZWFtRm9yUHZwEC4SGAoUQ2x0X0dfUHZwSW5m",
            "b3JtYXRpb24QLxIYChRHX0NsdF9QdnBJbmZvcm1hdGlvbhAwEhIKDkNsdF9H",
            "X1B2cFN0YXJ0EDESEwoPQ2x0X0dfUHZwUmVzdWx0EDISEgoOR19DbHRfQWN0",
            "b3JQdnAQMxIUChBDbHRfR19QdnBSZWNvcmRzEDQSFwoTQ2x0X01nX1B2cE9y",
            "ZGVyTGlzdBA1EhsKF01nX0NsdF9QdnBPcmRlckxpc3REYXRhEDYSFwoTQ2x0",
            "X0dfUGF0aW9FeGNoYW5nZRA3EhcKE0NsdF9HX0luQXBwUHVyY2hhc2UQOBIX",
            "ChNHX0NsdF9BY3RvclB1cmNoYXNlEDkSFgoSQ2x0X0dfRXhjaGFuZ2VJdGVt",
            "EDoSGgoWQ2x0X0dfTmV3R3VpZGVQcm9ncmVzcxA7EhUKEUNsdF9HX1NldEhl",
            "YWRpY29uEDwSEgoOQ2x0X0dfQnV5QWxidW0QPRITCg9DbHRfR19BZHVsdEF1",
            "dGgQPhIUChBDbHRfR19MZXZlbFN3ZWVwED8SFAoQR19DbHRfSG9yc2VMaWdo",
            "dBBAEhYKEkNsdF9HX1NldEFjdG9yQmFzZRBBEhUKEUNsdF9HX1N0cmluZ0No",
            "ZWNrEEISGwoXQ2x0X0dfSW5BcHBQdXJjaGFzZVRlc3QQQxIcChhDbHRfR19W",
            "ZWhpY2xlRGV2ZWxvcG1lbnQQRBIZChVDbHRfR19WZWhpY2xlQnV5UGFpbnQQ",
            "RRIZChVDbHRfR19WZWhpY2xlU2V0UGFpbnQQRhISCg5MX0NsdF9ObGRUb2tl",
            "bhBHEhUKEUNsdF9MZ19MZWdpb25MaXN0EEgSGQoVTGdfQ2x0X0xlZ2lvbkxp",
            "c3REYXRhEEkSFwoTQ2x0X0xnX0NyZWF0ZUxlZ2lvbhBKEhcKE0NsdF9MZ19V",
            "cGRhdGVMZWdpb24QSxIVChFDbHRfTGdfSm9pbkxlZ2lvbhBMEhwKGENsdF9M",
            "Z19FeGFtaW5lSm9pbkxlZ2lvbhBNEhUKEUNsdF9MZ19RdWl0TGVnaW9uEE4S",
            "FwoTQ2x0X0xnX1VwZGF0ZU1lbWJlchBPEhgKFENsdF9MZ19EaXNtaXNzTWVt",
            "YmVyEFASGgoWQ2x0X0xnX0dldE15TGVnaW9uSW5mbxBREhUKEUxnX0NsdF9M",
            "ZWdpb25CYXNlEFISFwoTTGdfQ2x0X0xlZ2lvbk1lbWJlchBTEhQKEExnX0Ns",
            "dF9MZWdpb25Mb2cQVBIWChJMZ19DbHRfTGVnaW9uQXBwbHkQVRIVChFDbHRf",
            "TGdfTGVnaW9uUGFydBBWEhgKFENsdF9HX0NoZWNrQ2hhcmFjdGVyEFcSFQoR",
            "R19DbHRfQWN0b3JMZWdpb24QWBIdChlDbHRfTGdfTGVnaW9uQmF0dGxlU2ln",
            "blVwEFkSFAoQR19DbHRfUHZwUmVjb3JkcxBaEhoKFkNsdF9HX0JhdHRsZVBh",
            "c3NSZXdhcmQQWxIgChxDbHRfQl9FbnRlckxlZ2lvbkJhdHRsZWZpZWxkEFwS",
            "HAoYQ2x0X0dfQnV5QmF0dGxlUGFzc0xldmVsEF0SHwobQl9DbHRfTGVnaW9u",
            "QmF0dGxlZmllbGRJbmZvEF4SGwoXQl9DbHRfTGVnaW9uQmF0dGxlZmllbGQQ",
            "XxIXChNMZ19DbHRfSm9pbmVkTGVnaW9uEGASFQoRTGdfQ2x0X0xvc2VMZWdp",
            "b24QYRIiCh5DbHRfQl9FbnRlckxlZ2lvbkJhdHRsZWZpZWxkT2sQYxIdChlD",
            "bHRfQl9MZWdpb25CYXR0bGVDb21tYW5kEGQSIwofQl9DbHRfTGVnaW9uQmF0",
            "dGxlZmllbGRCdWlsZGluZxBlEiAKHEJfQ2x0X0xlZ2lvbkJhdHRsZWZpZWxk",
            "QWN0b3IQZhImCiJCX0NsdF9MZWdpb25CYXR0bGVmaWVsZEFjdG9yVXBkYXRl",
            "EGcSJwojQl9DbHRfTGVnaW9uQmF0dGxlZmllbGRBY3RvckNvbW1hbmQQaBIm",
            "CiJCX0NsdF9MZWdpb25CYXR0bGVmaWVsZENvbWJhdFN0YXJ0EGkSJAogQl9D",
            "bHRfTGVnaW9uQmF0dGxlZmllbGRDb21iYXRFbmQQahIiCh5DbHRfQl9MZWdp",
            "b25CYXR0bGVDYXB0YWluT3JkZXIQaxIiCh5CX0NsdF9MZWdpb25CYXR0bGVD",
            "YXB0YWluT3JkZXIQbBIpCiVCX0NsdF9MZWdpb25CYXR0bGVmaWVsZEJ1aWxk",
            "aW5nVXBkYXRlEG0SGQoVQ2x0X0JfTGVnaW9uQmF0dGxlTG9nEG4SGQoVQl9D",
            "bHRfTGVnaW9uQmF0dGxlTG9nEG8SGwoXQ2x0X0xnX0xlZ2lvblBvc3RIaXJp",
            "bmcQcBIaChZDbHRfTGdfTWVyY2VuYXJ5U2lnblVwEHESHwobQ2x0X0xnX0xl",
            "Z2lvbk1lcmNlbmFyeUFwcGx5EHISIQodQ2x0X0xnX0xlZ2lvbk1lcmNlbmFy",
            "eUFwcHJvdmUQcxIeChpDbHRfTGdfTGVnaW9uTWVyY2VuYXJ5SGlyZRB0EiMK",
            "H0NsdF9MZ19MZWdpb25NZXJjZW5hcnlIaXJlRGF0YXMQdRIjCh9MZ19DbHRf",
            "TGVnaW9uTWVyY2VuYXJ5SGlyZURhdGFzEHYSJQohQ2x0X0xnX0xlZ2lvbk1l",
            "cmNlbmFyeVNpZ25VcERhdGFzEHcSJQohTGdfQ2x0X0xlZ2lvbk1lcmNlbmFy",
            "eVNpZ25VcERhdGFzEHgSHAoYQl9DbHRfTGVnaW9uQmF0dGxlU3RhdHVzEHkS",
            "HwobQ2x0X0JfRXhpdExlZ2lvbkJhdHRsZWZpZWxkEHoSHgoaQ2x0X0JfR2V0",
            "TGVnaW9uQmF0dGxlVGVhbXMQexIeChpCX0NsdF9HZXRMZWdpb25CYXR0bGVU",
            "ZWFtcxB8EiAKHENsdF9MZ19MZWdpb25NZXJjZW5hcnlTZWFyY2gQfRIgChxM",
            "Z19DbHRfTGVnaW9uTWVyY2VuYXJ5U2VhcmNoEH4SHwobTGdfQ2x0X0xlZ2lv",
            "bk1lcmNlbmFyeUFjdG9yEH8SFgoRQ2x0X0dfUmVmcmVzaFNob3AQgAESGgoV",
            "Ql9DbHRfTGVnaW9uQmF0dGxlRW5kEIEBEiEKHENsdF9HX0NsYWltTW9udGhs",
            "eVBhc3NSZXdhcmQQggESIAobQ2x0X0xnX0xlZ2lvbk1lcmNlbmFyeURhdGFz",
            "EIMBEiAKG0xnX0NsdF9MZWdpb25NZXJjZW5hcnlEYXRhcxCEARIhChxCX0Ns",
            "dF9MZWdpb25CYXR0bGVmaWVsZEhleGVzEIUBEh4KGUJfQ2x0X0xlZ2lvbkNv",
            "bWJhdFJlY29yZHMQhgESDwoKQ2x0X0dfU2lnbhCHARIXChJDbHRfR19UYXNr",
            "Q2xhaW1BbGwQiAESIgodQ2x0X0JfU2V0TGVnaW9uQmF0dGxlVGVhbUxvY2sQ",
            "iQESIQocQ2x0X0JfU2VsZWN0TGVnaW9uQmF0dGxlVGVhbRCKARIpCiRCX0Ns",
            "dF9MZWdpb25CYXR0bGVmaWVsZEJ1aWxkaW5nU2NvcmUQiwESFAoPQ2x0X0df",
            "U2V0QXZhdGFyEIwBEhcKEkNsdF9HX1BoeGhHaWZ0Q29kZRCNARIaChVDbHRf",
            "R19BY3Rpdml0eVJlcXVlc3QQjgESFgoRQ2x0X0dfR2V0U2hvcExpc3QQjwES",
            "FgoRR19DbHRfR2V0U2hvcExpc3QQkAESEwoOQ2x0X0dfVXNlSXRlbXMQkQES",
            "GAoTQ2x0X0dfU2V0TG9ja1N0YXR1cxCSARIYChNHX0NsdF9BY3RvckFjdGl2",
            "aXR5EJMBEhUKEEdfQ2x0X0xvZ2luUmVhZHkQlAESEAoLQ2x0X0dfTG9naW4Q",
            "lQESFQoQR19DbHRfU2hvcFJlZERvdBCWARIYChNDbHRfR19Qb3N0RmlnaHRE",
            "YXRhEJcBEhgKE0dfQ2x0X0FjdG9yTXVzaWNCb3gQmAESHwoaQ2x0X0dfQWN0",
            "b3JNdXNpY0JveENvbGxlY3QQmQESEwoOQ2x0X0dfUG9zdFRhc2sQmgESFAoP",
            "R19DbHRfRGF5Q2hhbmdlEJsBEhcKEkNsdF9HX0JpbmRGYWNlYm9vaxCcARIT",
            "Cg5DbHRfR19CaW5kTWFpbBCdARIhChxDbHRfR19DaGFyYWN0ZXJDb2xsZWN0",
            "UmV3YXJkEJ4BEh0KGENsdF9HX0VudGVyVHJhaW5pbmdMZXZlbBCfARIcChdD",
            "bHRfR19FeGl0VHJhaW5pbmdMZXZlbBCgARIZChRDbHRfR19MZWdpb25QdmVT",
            "dGFydBChARIXChJDbHRfR19MZWdpb25QdmVFbmQQogESJwoiQ2x0X0dfTGVn",
            "aW9uUHZlVXNlUmVzdXJyZWN0aW9uSXRlbRCjARIYChNHX0NsdF9BY3RvckRp",
            "c3BhdGNoEKQBEhgKE0NsdF9HX0Rpc3BhdGNoU3RhcnQQpQESGQoUQ2x0X0df",
            "RGlzcGF0Y2hDYW5jZWwQpgESGAoTQ2x0X0dfRGlzcGF0Y2hDbGFpbRCnARId",
            "ChhDbHRfR19DcmVhdGVUcmFpbmluZ1RlYW0QqAESGgoVQ2x0X0dfRGlzYXNz",
            "ZW1ibGVJdGVtEKkBEh4KGUNsdF9HX0xlZ2lvblB2ZUJhdHRsZURhdGEQqgES",
            "GQoUR19DbHRfQWN0b3JMZWdpb25QdmUQqwESHQoYQ2x0X0dfQ3JlYXRlRGlz",
            "cGF0Y2hUZWFtEKwBEh0KGENsdF9HX0Rpc3BhdGNoQWNjZWxlcmF0ZRCtARIb",
            "ChZDbHRfR19JbkFwcFByZVB1cmNoYXNlEK4BEhQKD0NsdF9HX0NoZWNrSXRl",
            "bRCvARIUCg9DbHRfR19SYWZmbGVMb2cQsAESFAoPR19DbHRfUmFmZmxlTG9n",
            "ELEBEhgKE0NsdF9HX1B2cFNlYXNvblZpZXcQsgESGQoUQ2x0X0dfVGFza0V2",
            "ZW50Q291bnQQswESGgoVQ2x0X0dfTGV2ZWxTdGFyUmV3YXJkELQBEh8KGkNs",
            "dF9HX0JhdHRsZVBhc3NTZWFzb25WaWV3ELUBEiQKH0NsdF9NbF9DbGFpbUJh",
            "dHRsZVBhc3NNYWlsSXRlbXMQtgESFwoSR19DbHRfUmVmdW5kUHVuaXNoELcB",
            "EhYKEUNsdF9HX0ludGVyYWN0aW9uELgBEg4KCU1TR0lEX01heBC5AUILWglw",
            "Yi94c2ZfcGJiBnByb3RvMw=="));
      // The empty dependency array means this descriptor resolves against no other proto files. If
      // the .proto starts importing another file, this list has to name that file's descriptor, or
      // the build fails. The GeneratedClrTypeInfo binds the single enum in the descriptor to
      // FENRATIA.MSGID by position, so the enum order here must match the declaration order in the
      // file. The two nulls say the file declares no top-level messages and no extensions. Enum
      // values are looked up by their wire number, so the numbers given to MSGID entries must not
      // be reused for other kinds once clients and servers exchange them.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::FENRATIA.MSGID), }, null, null));
    }
    #endregion

  }
}

#endregion Designer generated code
