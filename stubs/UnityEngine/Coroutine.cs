// Stand-in for the Unity engine's coroutines: Coroutine, WaitForSeconds, CustomYieldInstruction and WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>Waits in scaled game time.</summary>
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Waits while keepWaiting is true, checked once a frame.</summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        float resumeAt;
        int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>True when what the routine last yielded allows it to go on in this frame.</summary>
        internal bool Ready()
        {
            if (done || Time.frameCount <= yieldFrame)
                return false;
            if (waitingFor is WaitForSeconds)
                return Time.time >= resumeAt;
            if (waitingFor is CustomYieldInstruction)
                return !((CustomYieldInstruction)waitingFor).keepWaiting;
            if (waitingFor is Coroutine)
                return ((Coroutine)waitingFor).done;
            return true;
        }

        internal void Step()
        {
            while (!done)
            {
                if (stack.Count == 0)
                {
                    done = true;
                    return;
                }
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    stack.Push((IEnumerator)y);
                    continue;
                }
                waitingFor = y;
                yieldFrame = Time.frameCount;
                if (y is WaitForSeconds)
                    resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
        }
    }

    /// <summary>Loads a file:// URL from the disk, at once.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string m_Error;

        public WWW(string url)
        {
            var uri = new Uri(url);
            // A failure to read the file is kept as the error.
            try
            {
                File.ReadAllBytes(uri.LocalPath);
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public override bool keepWaiting { get { return false; } }
        public string error { get { return m_Error; } }
        // The stand-in keeps no native data to free.
        public void Dispose() { }
    }
}
