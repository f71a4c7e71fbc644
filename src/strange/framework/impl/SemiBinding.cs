using System;
using System.Collections.Generic;

namespace strange.framework.impl
{
        /// <summary>
        /// Holds one value or a growing array of values, depending on constraint. In ONE mode each
        /// Add replaces the previous value.
        /// </summary>
        public class SemiBinding : 
        strange.framework.api.IManagedList, 
        strange.framework.api.ISemiBinding
        {
                protected object[] objectValue;
                /// Constructor
                public SemiBinding()
                {
                        // By default the binding holds a single value and ignores repeated adds of
                        // an equal value.
                        constraint = strange.framework.api.BindingConstraintType.ONE;
                        uniqueValues = true;
                }//SemiBinding constructor

                /// <summary>
                /// Defines the number of Managed Targets allowed per binding and the modes that they operate in.
                /// Namely: One or Many (see BindingContraintType)
                /// </summary>
                public System.Enum constraint
                {
                        get;
                        set;
                }

                /// <summary>
                /// Whether one value can be applied twice in the same binding.
                /// Typically used to create bindings that only apply
                /// once per type, no matter how many times they're called.
                /// </summary>
                public bool uniqueValues
                {
                        get;
                        set;
                }

                /// <summary>
                /// In MANY mode each new value reallocates the array one slot larger, so adding n
                /// values copies O(n²) elements in total.
                /// </summary>
                public strange.framework.api.IManagedList Add(object o)
                {
                        //If this binding is a ONE or we haven't yet instantiated the list, just set the value
                        if (objectValue == null || (strange.framework.api.BindingConstraintType)constraint == strange.framework.api.BindingConstraintType.ONE)
                        {
                                // In ONE mode the previous value is discarded, not kept alongside
                                // the new one.
                                objectValue = new object[1];
                        }
                        //If this binding prohibits repeat values, check for this one
                        else 
                        {
                                if (uniqueValues == true)
                                {
                                        int len = objectValue.Length;
                                        for (int a = 0; a < len; a++)
                                        {
                                                object value = objectValue[a];
                                                // Equality is tested with the stored value's Equals,
                                                // so overridden Equals decides what counts as a
                                                // duplicate.
                                                if (value.Equals(o))
                                                {
                                                        //Found an extant value? Return this binding unchanged
                                                        return this;
                                                }
                                        }
                                }
                                //If this is a new value, preserve the old ones and increase the value size by 1.
                                object[] dest = objectValue;
                                // Example: with 2 stored values a 3-slot array is made, the 2 are
                                // copied, and o goes in slot 2.
                                int newsize = dest.Length;
                                objectValue = new object[newsize+1];
                                dest.CopyTo(objectValue, 0);
                        }
                        // The new value always lands in the last slot, which is slot 0 in ONE
                        // mode.
                        objectValue[objectValue.Length-1] = o;
                        return this;
                }

                /// <summary>
                /// Bind all of the items in a passed list
                /// 
                /// This is most often used to create ManagedList bindings
                /// </summary>
                /// <param name="list">A list of things to bind</param>
                public strange.framework.api.IManagedList Add(object[] list)
                {
                        // Each element goes through the single Add, so in ONE mode only the last
                        // element remains.
                        foreach (object o in list)
                        {
                                Add(o);
                        }
                        return this;
                }

                public strange.framework.api.IManagedList Remove(object o)
                {
                        //Are we removing the sole value for type ONE? If so, just set objectValue to null.
                        if (o.Equals(objectValue) || objectValue == null)
                        {
                                objectValue = null;
                                return this;
                        }

                        //Else check this binding's value array for the specific value
                        int len = objectValue.Length;
                        // Only the first equal value is removed. When uniqueValues is false,
                        // duplicates need one Remove call each.
                        for (int a = 0; a < len; a++)
                        {
                                object value = objectValue[a];
                                if (o.Equals(value))
                                {
                                        spliceValueAt(a);
                                        return this;
                                }
                        }
                        return this;
                }

                /// <summary>
                /// Remove all of the items in a passed list
                /// </summary>
                /// <param name="list">A list of things to remove</param>
                public strange.framework.api.IManagedList Remove(object[] list)
                {
                        foreach (object o in list)
                        {
                                Remove(o);
                        }
                        return this;
                }

                /// <summary>
                /// Return the bound value
                /// </summary>
                public virtual object value
                {
                        get
                        {
                                // ONE mode returns the single value or null. Otherwise the raw
                                // array is returned, which may be null.
                                if (constraint.Equals(strange.framework.api.BindingConstraintType.ONE))
                                {
                                        return objectValue == null ? null : objectValue[0];
                                }
                                return objectValue;
                        }
                }

                /// <summary>
                /// Line up the binding list where one or more values have been removed
                /// </summary>
                /// <param name="splicePos">Index of the item to be cut</param>
                protected void spliceValueAt(int splicePos)
                {
                        //Create a version of the list one smaller
                        object[] dest = new object[objectValue.Length - 1];

                        //Copy all of the values up to the splice
                        int offset = 0;
                        int len = objectValue.Length;
                        // Example: [a,b,c] spliced at 1. The offset turns -1 after index 1, so c
                        // shifts into slot 1, giving [a,c].
                        for (int a = 0; a < len; a++)
                        {
                                if (a == splicePos)
                                {
                                        offset = -1;
                                }
                                else
                                {
                                        dest[a + offset] = objectValue[a];
                                }
                        }
                        // An emptied binding goes back to null, so it reads the same as one never
                        // added to.
                        objectValue = dest.Length == 0 ? null : dest;
                }
        }
}
