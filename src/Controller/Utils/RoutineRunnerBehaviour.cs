using UnityEngine;

namespace ELVABEX.MVCS.Controller.Utils
{
    // Backend for routine runner to provide startcoroutine and stopcoroutine to every connected class
    public class RoutineRunnerBehaviour : MonoBehaviour
    {
    }
}
