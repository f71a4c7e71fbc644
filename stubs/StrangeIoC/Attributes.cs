// Stand-in for StrangeIoC's injection attributes ([Inject], [PostConstruct], [Implements], [Mediates]),
// which live in the global namespace: markers read by the injector and the implicit binder.
using System;
using strange.extensions.injector.api;

/// <summary>Marks a property to be filled by the injector; an optional name selects a named binding.</summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
public class InjectAttribute : Attribute
{
    public InjectAttribute() { }

    public InjectAttribute(object name)
    {
        this.name = name;
    }

    public object name { get; set; }
}

/// <summary>Marks a method the injector calls after all injections into the instance are done.</summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
public class PostConstructAttribute : Attribute { }

/// <summary>Implicit binding: the annotated class is bound (as a singleton) to the given interface.</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
public class ImplementsAttribute : Attribute
{
    public ImplementsAttribute(Type t, InjectionBindingScope scope)
    {
        DefaultInterface = t;
        Scope = scope;
    }

    public Type DefaultInterface { get; set; }

    public InjectionBindingScope Scope { get; set; }
}

/// <summary>Implicit binding: the annotated mediator is attached to every view of the given type.</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public class MediatesAttribute : Attribute
{
    public MediatesAttribute(Type t)
    {
        ViewType = t;
    }

    public Type ViewType { get; set; }
}
