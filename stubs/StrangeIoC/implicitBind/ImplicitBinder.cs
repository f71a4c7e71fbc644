// Stand-in for StrangeIoC's implicitBind: scans the game's namespaces for [Implements] (bound as
// singletons) and [Mediates] (bound in the mediation binder).
using System;
using System.Linq;
using System.Reflection;
using strange.extensions.implicitBind.api;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;

namespace strange.extensions.implicitBind.api
{
    public interface IImplicitBinder
    {
        void ScanForAnnotatedClasses(string[] usingNamespaces);
    }
}

namespace strange.extensions.implicitBind.impl
{
    public class ImplicitBinder : IImplicitBinder
    {
        private readonly IInjectionBinder _injectionBinder;

        private readonly IMediationBinder _mediationBinder;

        private readonly Assembly _assembly;

        public ImplicitBinder(IInjectionBinder injectionBinder, IMediationBinder mediationBinder, Assembly assembly)
        {
            _injectionBinder = injectionBinder;
            _mediationBinder = mediationBinder;
            _assembly = assembly;
        }

        public void ScanForAnnotatedClasses(string[] usingNamespaces)
        {
            foreach (Type type in _assembly.GetTypes())
            {
                if (type.Namespace == null || !usingNamespaces.Any(ns => type.Namespace == ns || type.Namespace.StartsWith(ns + ".")))
                {
                    continue;
                }
                foreach (ImplementsAttribute implements in type.GetCustomAttributes(typeof(ImplementsAttribute), false))
                {
                    // A name or cross-context scope given on [Implements] is not applied here,
                    // unlike StrangeIoC, which binds the type under that name and scope.
                    _injectionBinder.Bind(implements.DefaultInterface ?? type).To(type).ToSingleton();
                }
                var mediates = (MediatesAttribute)Attribute.GetCustomAttribute(type, typeof(MediatesAttribute), false);
                if (mediates != null)
                {
                    _mediationBinder.Bind(mediates.ViewType).To(type);
                }
            }
        }
    }
}
