/*
 * Stand-in for the AR SDK, which needs a camera and a licence and which no registry serves. The
 * licence stays in force: every key is refused and no engine is ever built. Behind that check,
 * the example reports what the camera sees straight to the image targets, and videos keep time
 * without being decoded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyAR
{
    public class ARBuilder
    {
        public static ARBuilder Instance { get; } = new ARBuilder();
        public string Key { get; private set; }

        public void InitializeEasyAR(string key) => Key = key;

        /// <summary>No licence can be checked here, so every key is refused.</summary>
        public bool EasyBuild() => false;
    }

    public static class Engine
    {
        public static void Pause() => Debug.Log("AR: camera and tracking paused");
        public static void Resume() => Debug.Log("AR: camera and tracking resumed");
        public static void OnApplicationQuit() => Debug.Log("AR: camera and tracking stopped");
    }

    public class ImageTrackerBaseBehaviour : MonoBehaviour
    {
        public bool Tracking { get; private set; }

        public void StartTrack() => Tracking = true;
        public void StopTrack() => Tracking = false;
    }

    public class ImageTarget
    {
        public int Id;
        public string Name;
    }

    public class ImageTargetBaseBehaviour : MonoBehaviour
    {
        static int lastId;
        public string Name;
        public ImageTarget Target { get; private set; }
        ImageTrackerBaseBehaviour tracker;
        public event Action<ImageTargetBaseBehaviour> TargetFound, TargetLost;
        public event Action<ImageTargetBaseBehaviour, ImageTrackerBaseBehaviour, bool> TargetLoad, TargetUnload;

        protected virtual void Awake()
        {
        }

        /// <summary>Loads the target into the level's tracker; the status is false, as no engine is built.</summary>
        protected virtual void Start()
        {
            Target = new ImageTarget { Id = ++lastId, Name = Name };
            tracker = (ImageTrackerBaseBehaviour)FindObjectOfType(typeof(ImageTrackerBaseBehaviour));
            TargetLoad?.Invoke(this, tracker, false);
        }

        void OnDestroy()
        {
            TargetUnload?.Invoke(this, tracker, false);
        }

        /// <summary>The camera sees the printed image come into view (true) or leave it (false), once the target is loaded.</summary>
        public void Seen(bool inView)
        {
            if (Target != null)
            {
                (inView ? TargetFound : TargetLost)?.Invoke(this);
            }
        }
    }

    public enum StorageType { App, Assets, Absolute }

    public class VideoPlayerBaseBehaviour : MonoBehaviour
    {
        public string Path;
        public StorageType Storage;
        public bool EnableLoop;
        /// <summary>Each video's length in seconds, by path, set by whoever builds the level.</summary>
        public readonly Dictionary<string, float> Lengths = new Dictionary<string, float>();
        public string Opened { get; private set; }
        public bool Playing { get; private set; }
        public bool Finished { get; private set; }
        float time;

        public void Open()
        {
            Opened = Path;
            time = 0;
            Finished = false;
        }

        public bool Play()
        {
            return Playing = Opened != null && !Finished;
        }

        public void Stop()
        {
            Playing = Finished = false;
            time = 0;
        }

        /// <summary>The video runs while its object is active.</summary>
        void Update()
        {
            if (!Playing || (time += Time.deltaTime) < Lengths[Opened])
            {
                return;
            }
            time = EnableLoop ? time - Lengths[Opened] : 0;
            Playing = EnableLoop;
            Finished = !EnableLoop;
        }
    }

    public class AugmenterBaseBehaviour : MonoBehaviour
    {
    }

    public class BarCodeScannerBaseBehaviour : MonoBehaviour
    {
    }

    public class CameraDeviceBaseBehaviour : MonoBehaviour
    {
    }

    public class RealityPlaneBaseBehaviour : MonoBehaviour
    {
    }

    public class RenderCameraBaseBehaviour : MonoBehaviour
    {
    }
}
