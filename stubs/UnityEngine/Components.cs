// Stand-in for the Unity engine (UnityEngine): time, input, logging, attributes and the built-in
// components that the scripts use. Renderers, animator and particles keep the values they are given;
// AudioSource prints what it plays. Camera maps screen units 1:1 to world units around its position.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
    }

    public enum KeyCode
    {
        Space,
        LeftShift
    }

    /// <summary>
    /// Played from outside: the start and the tests set axes, the mouse and keys. A press or release
    /// counts as down or up in the next frame only.
    /// </summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> Axes = new();
        private static readonly Dictionary<string, (bool held, int frame)> Keys = new();
        public static Vector3 mousePosition;

        public static float GetAxisRaw(string axisName) => Axes.GetValueOrDefault(axisName);
        public static bool GetKeyDown(KeyCode key) => Changed(key.ToString(), true);
        public static bool GetButtonDown(string buttonName) => Changed(buttonName, true);
        public static bool GetButtonUp(string buttonName) => Changed(buttonName, false);

        public static void ResetInputAxes()
        {
            Axes.Clear();
            Keys.Clear();
            mousePosition = Vector3.zero;
        }

        /// <summary>The stand-in's own: presses or releases a key (by its KeyCode name) or a button.</summary>
        public static void SetKey(string name, bool held) => Keys[name] = (held, Time.frameCount + 1);

        public static void SetAxis(string axisName, float value) => Axes[axisName] = value;

        private static bool Changed(string name, bool held) =>
            Keys.TryGetValue(name, out var key) && key.held == held && key.frame == Time.frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    public class ScriptableObject : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) =>
            Debug.Log($"Sound: {clip?.name} at volume {volumeScale}");
    }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            new(transform.position.x + position.x, transform.position.y + position.y, 0);
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _parameters = new();

        public void SetBool(string name, bool value) => _parameters[name] = value;
        public void SetTrigger(string name) => _parameters[name] = true;
        public bool GetBool(string name) => _parameters.GetValueOrDefault(name);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class LineRenderer : Component
    {
        public Vector3[] positions = Array.Empty<Vector3>();

        public int positionCount => positions.Length;

        public Vector3 GetPosition(int index) => positions[index];
    }
}
