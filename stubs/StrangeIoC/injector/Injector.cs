// Stand-in for StrangeIoC's injector.impl.Injector: creates instances (non-public classes too), fills
// public [Inject] properties from the binder and calls [PostConstruct] methods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
    public class Injector : IInjector
    {
        private const BindingFlags CreateFlags =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions;

        private readonly IInjectionBinder _binder;

        private readonly Dictionary<Type, Point[]> _points = new Dictionary<Type, Point[]>();

        private readonly Dictionary<Type, MethodInfo[]> _postConstructs = new Dictionary<Type, MethodInfo[]>();

        public Injector(IInjectionBinder binder)
        {
            _binder = binder;
        }

        public static object Create(Type type)
        {
            // This stub always uses the parameterless constructor, public or not, so a class
            // without one fails here. StrangeIoC picks a [Construct] constructor, or else the one
            // with the fewest parameters, and injects that constructor's arguments.
            return Activator.CreateInstance(type, CreateFlags, null, null, null);
        }

        public object Instantiate(Type type, IDictionary<Type, object> values)
        {
            return Inject(Create(type), values);
        }

        public object Inject(object target, IDictionary<Type, object> values = null)
        {
            Type type = target.GetType();
            foreach (Point point in GetPoints(type))
            {
                object value;
                if (point.Name != null || values == null || !values.TryGetValue(point.Property.PropertyType, out value))
                {
                    try
                    {
                        value = _binder.GetInstance(point.Property.PropertyType, point.Name);
                    }
                    catch (InjectionException e)
                    {
                        throw new InjectionException(type.FullName + "." + point.Property.Name + ": " + e.Message);
                    }
                }
                point.Property.SetValue(target, value);
            }
            foreach (MethodInfo method in GetPostConstructs(type))
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            return target;
        }

        private Point[] GetPoints(Type type)
        {
            Point[] points;
            if (!_points.TryGetValue(type, out points))
            {
                points = type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                    .Select(p => new Point(p, (InjectAttribute)Attribute.GetCustomAttribute(p, typeof(InjectAttribute), true)))
                    .Where(p => p.Attribute != null && p.Property.CanWrite)
                    .ToArray();
                _points[type] = points;
            }
            return points;
        }

        /// <summary>Base class methods first.</summary>
        private MethodInfo[] GetPostConstructs(Type type)
        {
            MethodInfo[] methods;
            if (!_postConstructs.TryGetValue(type, out methods))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null; t = t.BaseType)
                {
                    list.InsertRange(0, t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                        .Where(m => m.IsDefined(typeof(PostConstructAttribute), false) && m.GetParameters().Length == 0));
                }
                methods = list.ToArray();
                _postConstructs[type] = methods;
            }
            return methods;
        }

        private sealed class Point
        {
            public Point(PropertyInfo property, InjectAttribute attribute)
            {
                Property = property;
                Attribute = attribute;
            }

            public PropertyInfo Property { get; private set; }

            public InjectAttribute Attribute { get; private set; }

            public object Name
            {
                get { return Attribute.name; }
            }
        }
    }
}
