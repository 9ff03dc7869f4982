// Stand-in for the engine's coroutine types: what a coroutine may yield. Host resumes them.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// A running coroutine (from StartCoroutine); yielding it waits until it ends.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        internal object _wait;
        internal double _resumeAt;
        internal int _lastFrame;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
        }
    }

    /// Resumes after this much game time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    /// Resumes at the end of the frame, after the Updates, coroutines and Invokes.
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// Yielding it waits until isDone (the networking stand-in finishes it).
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
