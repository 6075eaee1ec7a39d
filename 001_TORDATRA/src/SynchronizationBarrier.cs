/*
 * Holds coroutines until a fixed count of them has arrived: each MoveNext call counts an arrival,
 * and shared byte counters track arrivals and departures. WaitForAllToLeaveAndReset waits until
 * the departures are done, then clears the counters for reuse.
 */
using System.Collections;

public class SynchronizationBarrier : IEnumerator {

    private readonly byte _total;
    private byte _counter;
    private byte _leaveCount;
    private bool _freePass;
    private bool _waitFlag;

    public object Current { get { return BarrierWait (); } }
    public bool hasAllLeft { get { return _leaveCount == 0; } }

    public SynchronizationBarrier (byte total) {
        _total = total;
        Reset ();
    }

    public void Reset () {
        _counter = 0;
        _leaveCount = 0;
        _waitFlag = false;
    }

    public bool MoveNext () {

        if (_freePass) {
            _leaveCount--;
            _freePass = false;
            return false;
        }

        if (_leaveCount > 0) {
            return true;
        }

        _counter++;

        if (_counter == _total) {
            // The arrival that completes the count leaves at once; the others leave later. With a
            // total of 3, the third arrival sets _leaveCount to 2.
            _leaveCount = (byte)(_total - 1);
            return false;
        }

        return true;
    }

    public IEnumerator WaitForAllToLeaveAndReset () {

        if (_waitFlag) {
            yield break;
        }

        _waitFlag = true;

        while (_leaveCount > 0) {
            yield return null;
        }

        Reset ();
    }

    private IEnumerator BarrierWait () {

        if (_leaveCount > 0) {
            yield break;
        }

        while (_counter < _total) {
            yield return null;
        }

        _freePass = true;
    }
}
