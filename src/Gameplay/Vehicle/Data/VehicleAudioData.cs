/*
 * Audio id strings for a vehicle's death, walk loop, walk stop, idle loop and ready sounds.
 */
namespace Gameplay.Vehicle.Data
{
    public class VehicleAudioData
    {
        public string deadAudioId;
        public string walkLoopAudioId;
        public string walkStopAudioId;
        public string IdleLoopAudioId;
        public string ReadyAudioId;
    }
}
