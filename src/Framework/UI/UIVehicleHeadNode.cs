using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>What a vehicle head shows: the vehicle, and what its tap calls (with the head's click param).</summary>
public class UIVehicleHeadInfo
{
    public uint VehicleId;
    public Action<int> ClickFunc;

    public UIVehicleHeadInfo(uint vehicleId) => VehicleId = vehicleId;
}

/// <summary>A vehicle head in a view: its icon (Icon) and its tap.</summary>
public class UIVehicleHeadNode : MonoBehaviour
{
    Image _icon;
    Button _button;
    UIVehicleHeadInfo _info;
    int _clickParam;

    public void Init()
    {
        if (_button != null) return;
        _icon = CommonUtils.GetComponent<Image>(gameObject, "Icon");
        _button = gameObject.GetComponentOrAdd<Button>();
        _button.onClick.AddListener(() => _info?.ClickFunc?.Invoke(_clickParam));
    }

    public void SetData(UIVehicleHeadInfo info) => _info = info;

    public void SetClickFuncParam(int param) => _clickParam = param;

    public void Refresh()
    {
        if (_icon) AssetManager.Instance.LoadAssetAsync<Sprite>($"Assets/Art_Out/UI/Texture/Icon/Vehicle/{_info.VehicleId}.png", s => _icon.sprite = s).Forget();
    }
}
