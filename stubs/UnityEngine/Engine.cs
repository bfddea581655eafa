// Stand-in for Unity's engine: time, input, camera, audio, log and the player loop that runs the frames.
// There is no renderer: whoever drives the frames shows the screen in words.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Fixed at 1/60 s per frame, unlike Unity, where deltaTime follows the real frame time.
        /// </summary>
        public static float deltaTime => timeScale / 60;  // a fixed frame step
        public static float time { get; internal set; }
    }

    public enum KeyCode { A, D, Q, R, Mouse0 }

    public static class Input
    {
        // Stand-in only: whoever drives the frames holds the keys and moves the mouse (pixels, origin bottom left)
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);

        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public static class Application
    {
        internal static bool quit;

        public static void Quit() => quit = true;
    }

    // an orthographic camera over a 1280x720-pixel screen
    public class Camera : Component
    {
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;

        /// <summary>
        /// This stub gives the first camera of any tag. Unity's Camera.main wants the tag
        /// "MainCamera".
        /// </summary>
        public static Camera main => SceneManager.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var c = transform.position;
            return new Vector3(c.x + (position.x / 1280 - 0.5f) * orthographicSize * 2 * 1280 / 720,
                c.y + (position.y / 720 - 0.5f) * orthographicSize * 2, c.z + position.z);
        }
    }

    // the audio device: prints what it plays
    public class AudioSource : Component
    {
        float playingUntil;

        public bool isPlaying => Time.time < playingUntil;

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine($"{name} plays {clip.name}");
            playingUntil = Time.time + clip.length;
        }
    }

    // a blank placeholder: a name and a length
    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    // Stand-in only: the host runs the frames one call at a time
    public static class PlayerLoop
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // one frame; false when Application.Quit was called in it
        public static bool RunFrame()
        {
            Application.quit = false;
            if (SceneManager.LoadPending()) touching.Clear();
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            Triggers();
            foreach (var behaviour in Behaviours().Where(b => b.started))
                behaviour.Send("Update");
            Object.DestroyPending();
            Time.time += Time.deltaTime;
            return !Application.quit;
        }

        static MonoBehaviour[] Behaviours() =>
            SceneManager.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();

        static void Triggers()
        {
            var colliders = SceneManager.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Any two colliders trigger, with no Rigidbody needed, and OnTriggerExit is
                    // never sent; Unity needs a Rigidbody and sends it.
                    if (!a.Overlaps(b)) continue;
                    now.Add((a, b));
                    var message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                    a.gameObject.Send(message, b);
                    b.gameObject.Send(message, a);
                }
            touching = now;
        }
    }
}
