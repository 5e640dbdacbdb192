// Stand-in for the Unity engine's coroutines: Coroutine, the yield instructions and the scheduler's per-routine state.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// In this stub this is a plain abstract class, unlike Unity, where CustomYieldInstruction
    /// implements IEnumerator.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        readonly IEnumerator _routine;
        internal bool _done;
        object _wait;
        int _frame;
        double _until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
        }

        // Runs the routine to its next yield and records what it waits for.
        internal void Resume()
        {
            bool more;
            try
            {
                more = _routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (_done) return;
            if (!more)
            {
                _done = true;
                return;
            }
            _wait = _routine.Current;
            _frame = Engine._frameCount;
            if (_wait is WaitForSeconds s)
            {
                _until = Engine._time + s._seconds;
            }
            else if (_wait is WaitForEndOfFrame && Engine._inEndOfFrame)
            {
                _frame++;
            }
        }

        internal bool Ready(bool endOfFrame)
        {
            if (_wait is WaitForEndOfFrame) return endOfFrame && Engine._frameCount >= _frame;
            if (endOfFrame || Engine._frameCount <= _frame) return false;
            if (_wait is WaitForSeconds) return Engine._time + 1e-5 >= _until;
            // Any other yielded value resumes on the next frame in this stub, unlike Unity, which
            // waits for a yielded Coroutine or nested IEnumerator to finish first.
            return !(_wait is CustomYieldInstruction y) || !y.keepWaiting;
        }

        internal void Stop()
        {
            _done = true;
        }
    }
}
