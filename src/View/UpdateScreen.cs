/*
 * A Screen subclass that adds no members or behavior of its own.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class UpdateScreen : Screen
    {
    }
}
