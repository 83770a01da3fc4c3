namespace RenterelSDK
{
    /// <summary>The CRI audio spelling of the play types: each names the AudioManager's type.</summary>
    public static class AudioCriManager
    {
        public static class EPlayType
        {
            public const EAudioType SE = EAudioType.Se;
        }
    }
}
