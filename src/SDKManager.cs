using System.Collections.Generic;

/// <summary>The outside SDKs the game registers helpers for (analytics ...); none is present in this build.</summary>
public class SDKManager : Singlenton<SDKManager>
{
    public enum SdkName { ThinkData }

    readonly Dictionary<SdkName, object> _helpers = new Dictionary<SdkName, object>();

    /// <summary>The store's user name for this device, made once when the store first initialises.</summary>
    public string ApplicationUserName { get; set; }

    public void RegisterSdkHelper(SdkName name, object helper) => _helpers[name] = helper;
    public object GetSdkHelper(SdkName name) => _helpers.TryGetValue(name, out var helper) ? helper : null;
}

/// <summary>The analytics SDK's helper: the device's distinct id.</summary>
public class ThikingDataHelper
{
    readonly string _distinctId;
    public ThikingDataHelper(string distinctId) { _distinctId = distinctId; }
    public string GetDistinctId() => _distinctId;
}
