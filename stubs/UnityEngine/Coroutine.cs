// Stand-in for the Unity engine's coroutines: Coroutine, WaitForSeconds, CustomYieldInstruction and WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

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

    /// <summary>Loads a file:// URL from the disk.</summary>
    public class WWW : CustomYieldInstruction
    {
        readonly Task<byte[]> task;

        public WWW(string url)
        {
            // The file is read at once; a failure is kept as the error.
            var uri = new Uri(url);
            task = new Task<byte[]>(() => File.ReadAllBytes(uri.LocalPath));
            task.RunSynchronously();
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public bool isDone { get { return task.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }

        public string error
        {
            get { return task.IsFaulted ? task.Exception.GetBaseException().Message : null; }
        }
    }
}
