// Stand-in for the Unity engine, not the engine itself: sound, art and canvas parts. Nothing is
// rendered or heard; what a sound source plays or stops is written to the log.
using System;

namespace UnityEngine
{
    /// <summary>A named sound asset.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>A named picture asset.</summary>
    public class Sprite : Object
    {
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public class Animator : Behaviour
    {
        /// <summary>The stand-in's own: the clip that the host gives it in place of an animator controller.</summary>
        public AnimationClip clip;
        internal bool evaluated;

        /// <summary>Empty until the animator has been evaluated in a frame since it was enabled.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
            => evaluated && enabled ? new[] { new AnimatorClipInfo { clip = clip } } : new AnimatorClipInfo[0];
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public void Play() => Debug.Log("[audio] play " + clip?.name + (loop ? " (loop)" : ""));

        public void PlayOneShot(AudioClip clip) => Debug.Log("[audio] sound " + clip?.name);

        public void Stop() => Debug.Log("[audio] stop");
    }

    public class CanvasGroup : Component
    {
        private float alphaValue = 1;

        public float alpha { get => alphaValue; set => alphaValue = Math.Clamp(value, 0, 1); }
    }

    public class CanvasRenderer : Component
    {
        private float alpha = 1;

        public void SetAlpha(float alpha) => this.alpha = alpha;

        public float GetAlpha() => alpha;
    }
}
