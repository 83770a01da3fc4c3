using RenterelSDK;

/// <summary>The engine sound a team window plays while a team with vehicles is shown: one sound at a time, per team mode.</summary>
public class VehicleSound
{
    public static VehicleSound TeamEditVehicleSound { get; } = new VehicleSound();

    int _playingId = -1;

    public void PlayVehicleSound(TeamMode mode)
    {
        CloseVehicleSound();
        _playingId = AudioManager.Instance.PlayAudio("VehicleIdle_" + mode, EAudioType.Se, null, true);
    }

    public void CloseVehicleSound()
    {
        if (_playingId >= 0) AudioManager.Instance.StopByID(_playingId);
        _playingId = -1;
    }
}
