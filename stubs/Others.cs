// Stand-ins for the engine's UI module, the tween library and the ad service, none of which can be had here.
using System;
using System.Collections;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = string.Empty; }
    public class Button : Behaviour { public bool interactable = true; }
}

namespace DG.Tweening
{
    public class Tweener
    {
        readonly Transform target;
        readonly float duration;
        Vector3 from, to;

        internal Tweener(Transform target, Vector3 to, float duration)
        {
            this.target = target;
            this.to = to;
            this.duration = duration;
            from = target.localScale;
            Engine.Start(null, Run());
        }

        IEnumerator Run()
        {
            for (float t = 0; t < duration;)
            {
                yield return null;
                t += Time.deltaTime;
                target.localScale = from + (to - from) * Math.Min(1, t / duration);
            }
        }

        /// <summary>Runs from the given value to the current one.</summary>
        public Tweener From()
        {
            (from, to) = (to, from);
            target.localScale = from;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) => new Tweener(target, endValue, duration);
    }
}

/// <summary>The ad service: no ad network here, so a reward video is reported as watched to the end.</summary>
public class AdManager
{
    public static AdManager instance = new AdManager();

    public delegate void RewardVideoCallback(bool result);

    public void ShowRewardVideoWithCallback(RewardVideoCallback callback) => callback(true);
}
