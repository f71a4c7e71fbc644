/*
 * Mirrors Unity's coroutine start and stop calls; a routine can be stopped by its IEnumerator or
 * by the returned Coroutine.
 */
using System.Collections;
using UnityEngine;

namespace ELVABEX.MVCS.Controller.Utils
{
    public interface IRoutineRunner
    {
        Coroutine StartCoroutine(IEnumerator method);
        void StopCoroutine(IEnumerator method);
        void StopCoroutine(Coroutine method);
    }
}
