// Stand-in for the maker's SDK (RenterelSDK: pre-config download, packaged local info, BI switch,
// device ids) and its HTTP helpers, as AppConfig and the account code call them. There is no
// config server and no web service here: the config is the server-list XML the client ships
// (Resources/Config/AppConfig.xml), and every HTTP post is answered as refused.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace RenterelSDK.AOT.PreConfig
{
    public sealed class PreConfig
    {
        public static readonly PreConfig instance = new PreConfig();
        public const string ConfigPath = "Config/AppConfig";
        public string appConfigText;

        /// <summary>Reads the shipped config; leaves the text empty when it is missing.</summary>
        public UniTask DownloadConfig()
        {
            appConfigText = Resources.Load<TextAsset>(ConfigPath)?.text;
            return UniTask.CompletedTask;
        }
    }
}

namespace RenterelSDK.AOT.VersionUpdate
{
    /// <summary>The package's own data: the HTTP keys of a build without a server entry, its channel.</summary>
    public sealed class PackDataInst
    {
        public static readonly PackDataInst Inst = new PackDataInst();
        public readonly LocalInfo localInfo = new LocalInfo { httpAccessKey = "local", httpKey = "local", workSpace = "local" };

        public sealed class LocalInfo
        {
            public string httpAccessKey;
            public string httpKey;
            public string workSpace;
        }
    }
}

namespace Assets.RenterelSDK.AOT.BI
{
    public static class RenterelBIService
    {
        public static bool Enabled { get; set; } = true;
    }
}

namespace LC.Newtonsoft.Json
{
    /// <summary>The SDK's vendored copy of Newtonsoft.Json: forwards to the package.</summary>
    public static class JsonConvert
    {
        public static T DeserializeObject<T>(string value) => global::Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value);
        public static string SerializeObject(object value) => global::Newtonsoft.Json.JsonConvert.SerializeObject(value);
    }
}

/// <summary>A finished HTTP request: code 0 when the service accepted it, and the body.</summary>
public sealed class WebRequestResult
{
    public int code;
    public string message;
}

public static class HttpHelper
{
    public const int Refused = 403;

    /// <summary>A web service a test puts in place (url and body to the answer); none otherwise.</summary>
    public static Func<string, object, WebRequestResult> TestService;

    /// <summary>No web service is reachable: every post is refused, with a JSON body that says so (unless a test put a service in place).</summary>
    public static UniTask<WebRequestResult> PostAsync(string url, object data, Dictionary<string, string> head)
    {
        if (TestService != null) return UniTask.FromResult(TestService(url, data));
        Debug.Log($"HTTP POST {url} refused (no service)");
        string body = global::Newtonsoft.Json.JsonConvert.SerializeObject(new { code = Refused, trace_id = "", message = "refused: no service" });
        return UniTask.FromResult(new WebRequestResult { code = Refused, message = body });
    }

    public static bool IsValidJson(string text)
    {
        if (string.IsNullOrWhiteSpace(text)) return false;
        try { global::Newtonsoft.Json.Linq.JToken.Parse(text); return true; }
        catch (global::Newtonsoft.Json.JsonReaderException) { return false; }
    }
}

public static class PostHeader
{
    /// <summary>The signed header: the access key, and an HMAC-SHA256 (with the key) of the fields sorted by name.</summary>
    /// <summary>Signed with the package's own keys.</summary>
    public static Dictionary<string, string> PostHeaderInfo(Dictionary<string, string> fields) =>
        PostHeaderInfo(fields, RenterelSDK.AOT.VersionUpdate.PackDataInst.Inst.localInfo.httpKey, RenterelSDK.AOT.VersionUpdate.PackDataInst.Inst.localInfo.httpAccessKey);

    public static Dictionary<string, string> PostHeaderInfo(Dictionary<string, string> fields, string key, string accessKey)
    {
        string plain = string.Join("&", fields.OrderBy(f => f.Key, StringComparer.Ordinal).Select(f => f.Key + "=" + f.Value));
        using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key ?? ""));
        string sign = Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(plain))).ToLowerInvariant();
        return new Dictionary<string, string> { ["access-key"] = accessKey ?? "", ["sign"] = sign };
    }
}

/// <summary>The device's advertising and vendor ids: a desktop has none.</summary>
public sealed class DeviceIdHandle
{
    public static readonly DeviceIdHandle Instance = new DeviceIdHandle();

    public string GetCAIDDeviceInfoJSON() => "{}";

    public sealed class DeviceIdInfo
    {
        public string adjust_adid = "", caid = "", oaid = "", idfv = "", idfa = "", imei = "", android_id = "";
        public string channel = "", identity_key = "", caid_device_info_str = "";
        public string package_name = Application.identifier;
        public RuntimePlatform platform = Application.platform;
    }
}
