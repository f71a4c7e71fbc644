// Stand-in for StrangeIoC's framework.impl.Binding: a key, an optional name and the bound value(s),
// kept in the library's SemiBinding (src/strange/framework/impl/SemiBinding.cs).
using strange.framework.api;

namespace strange.framework.impl
{
    public class Binding
    {
        protected readonly SemiBinding _value = new SemiBinding();

        public Binding(object key, BindingConstraintType valueConstraint)
        {
            this.key = key;
            _value.constraint = valueConstraint;
        }

        public object key { get; private set; }

        public object name { get; protected set; }

        /// <summary>The single value (ONE) or the array of values (MANY); null when empty.</summary>
        public object value
        {
            get { return _value.value; }
        }
    }
}
