// Stand-in for the Unity engine's coroutines: Coroutine, the yield instructions and the scheduler's per-routine state.
using System;
using System.Collections;
using System.Collections.Generic;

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

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly double _until;

        public WaitForSecondsRealtime(float time) { _until = Engine._unscaledTime + time; }

        public override bool keepWaiting => Engine._unscaledTime + 1e-5 < _until;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        readonly IEnumerator _routine;
        readonly List<Coroutine> _waiters = new List<Coroutine>();
        internal bool _done;
        Coroutine _child;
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
            _child = null;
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
                foreach (var w in _waiters.ToArray())
                {
                    if (!w._done && w._wait == this) w.Resume();
                }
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
            else if (_wait is Coroutine c)
            {
                if (c._done) _wait = null;
                else c._waiters.Add(this);
            }
            else if (_wait is IEnumerator e && !(_wait is CustomYieldInstruction))
            {
                _child = new Coroutine(_owner, e);
                _wait = _child;
                _child._waiters.Add(this);
                Engine._coroutines.Add(_child);
                _child.Resume();
            }
        }

        internal bool Ready(bool endOfFrame)
        {
            if (_wait is WaitForEndOfFrame) return endOfFrame && Engine._frameCount >= _frame;
            if (endOfFrame || Engine._frameCount <= _frame || _wait is Coroutine) return false;
            if (_wait is WaitForSeconds) return Engine._time + 1e-5 >= _until;
            return !(_wait is CustomYieldInstruction y) || !y.keepWaiting;
        }

        internal void Stop()
        {
            _done = true;
            _child?.Stop();
        }
    }
}
