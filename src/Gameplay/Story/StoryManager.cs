using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Timeline;

namespace Gameplay.Story
{
    /// <summary>The story player as its animation parts reach it: the first-show flag (animation waits while it is set) and the story camera.</summary>
    public partial class StoryManager
    {
        public static StoryManager instance { get; } = new StoryManager();
        public bool isFirstShowFlag;
        public readonly StoryCameraManager cameraManager = new StoryCameraManager();
    }

    /// <summary>The camera the story is filmed with (made on first use).</summary>
    public class StoryCameraManager
    {
        Camera _mainCamera;
        public Camera mainCamera => _mainCamera != null ? _mainCamera : _mainCamera = new GameObject("StoryCamera").AddComponent<Camera>();
    }

    /// <summary>A Timeline track of a story, as its players read it.</summary>
    public class TimelineTrackWrapper<T> where T : TrackAsset
    {
        public readonly T track;
        public TimelineTrackWrapper(T track) { this.track = track; }
        public IEnumerable<TimelineClip> GetClips() => track.GetClips();
    }
}
