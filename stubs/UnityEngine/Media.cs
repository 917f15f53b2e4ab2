// Stand-in for the Unity engine: camera, animator, sound and particles keep their state only;
// nothing is drawn or heard. A non-looping AudioSource stops after its clip's length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// Any name is accepted and an unset one reads false; Unity warns when the parameter does
        /// not exist in the controller.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        [NonSerialized] float time;
        [NonSerialized] bool playing;

        public bool isPlaying => playing;

        public void Play()
        {
            playing = true;
            time = 0f;
        }

        public void Stop() => playing = false;

        internal void Advance(float deltaTime)
        {
            time += deltaTime;
            if (playing && !loop && (clip == null || time >= clip.length)) playing = false;
        }
    }

    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear,
        StopEmitting,
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;

        public bool isPlaying => playing;
        public void Play() => playing = true;
        /// <summary>
        /// Both arguments are ignored; Unity also stops child systems when withChildren is true.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => playing = false;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }
}
