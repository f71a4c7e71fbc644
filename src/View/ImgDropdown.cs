/*
 * A dropdown whose only addition is that Items is an empty list rather than null once Start has
 * run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using ArabicSupport;

namespace ELVABEX.MVCS.View
{
    public class ImgDropdown : Dropdown
    {
        protected override void Start()
        {
            base.Start();

            // This runs after base.Start, so a list that is already assigned is kept.
            if (Items == null)
            {
                Items = new List<string>();
            }
        }
    }
}
