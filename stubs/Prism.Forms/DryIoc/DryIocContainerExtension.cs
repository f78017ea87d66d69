// Stands in for Prism.DryIoc.DryIocContainerExtension (Prism.DryIoc.Forms 7.2) with the DryIoc
// container under it: a small reflection container. Registrations are kept by (type, name), a later
// one replacing the earlier, and may be added after resolving has begun. Types are built through
// the public constructor with the most parameters that can all be resolved; unregistered concrete
// classes are built the same way (except pages and views as parameters); singletons are built
// once, on first use. Instances given to Resolve fill parameters of their type down the graph of
// new objects (not into singletons): a view model and the helpers built for it get its page's
// navigation service.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Prism.Ioc;
using Xamarin.Forms;

namespace Prism.DryIoc
{
    public class DryIocContainerExtension : IContainerExtension, IServiceProvider
    {
        /// <summary>
        /// Cycles are caught here only by depth: any chain of more than 64 nested resolves throws,
        /// whether or not a type repeats. DryIoc instead reports a recursive dependency as soon as
        /// a type recurs, at any depth.
        /// </summary>
        private const int MaxDepth = 64;

        private readonly Dictionary<(Type, string), Registration> _registrations = new Dictionary<(Type, string), Registration>();
        private readonly object _singletonLock = new object();

        [ThreadStatic]
        private static int _depth;

        /// <summary>The container itself, as the service provider it is.</summary>
        public IServiceProvider Instance => this;

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            return Add(type, null, new Registration { Instance = instance, HasInstance = true });
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            return Add(from, null, new Registration { Implementation = to, IsSingleton = true });
        }

        public IContainerRegistry Register(Type from, Type to)
        {
            return Add(from, null, new Registration { Implementation = to });
        }

        public IContainerRegistry Register(Type from, Type to, string name)
        {
            return Add(from, name, new Registration { Implementation = to });
        }

        public bool IsRegistered(Type type)
        {
            return IsRegistered(type, null);
        }

        public bool IsRegistered(Type type, string name)
        {
            lock (_registrations)
            {
                return _registrations.ContainsKey((type, name));
            }
        }

        public object Resolve(Type type)
        {
            return Resolve(type, null, null);
        }

        public object Resolve(Type type, string name)
        {
            return Resolve(type, name, null);
        }

        public object Resolve(Type type, params (Type Type, object Instance)[] parameters)
        {
            return Resolve(type, null, parameters);
        }

        /// <summary>Null for a type that is neither registered nor buildable.</summary>
        public object GetService(Type serviceType)
        {
            return CanResolve(serviceType) ? Resolve(serviceType) : null;
        }

        private IContainerRegistry Add(Type type, string name, Registration registration)
        {
            lock (_registrations)
            {
                _registrations[(type, name)] = registration;
            }

            return this;
        }

        private Registration Find(Type type, string name)
        {
            lock (_registrations)
            {
                return _registrations.TryGetValue((type, name), out var registration) ? registration : null;
            }
        }

        private bool CanResolve(Type type)
        {
            return Find(type, null) != null || IsContainerType(type) || IsBuildable(type);
        }

        /// <summary>As CanResolve, but pages and views are never built to fill a constructor parameter.</summary>
        private bool CanResolveParameter(Type type)
        {
            // Prism's DryIoc rules build any unregistered concrete class to fill a parameter. Here
            // a page or view parameter is filled only when it is registered, given to Resolve, or
            // has a default value.
            return Find(type, null) != null || IsContainerType(type) || (IsBuildable(type) && !typeof(BindableObject).IsAssignableFrom(type));
        }

        private static bool IsContainerType(Type type)
        {
            return type == typeof(IContainerProvider) || type == typeof(IContainerRegistry) || type == typeof(IContainerExtension);
        }

        private static bool IsBuildable(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type != typeof(string)
                   && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructors().Length > 0;
        }

        private object Resolve(Type type, string name, (Type Type, object Instance)[] parameters)
        {
            if (++_depth > MaxDepth)
            {
                _depth = 0;
                throw new InvalidOperationException($"Unable to resolve {type}: the dependency chain is too deep (a cycle?).");
            }

            try
            {
                var registration = Find(type, name);
                if (registration == null)
                {
                    // Requests that cannot be met throw InvalidOperationException here, where
                    // DryIoc throws its own ContainerException.
                    if (name != null)
                    {
                        throw new InvalidOperationException($"Unable to resolve {type} named '{name}': nothing is registered under that name.");
                    }

                    if (IsContainerType(type))
                    {
                        return this;
                    }

                    if (!IsBuildable(type))
                    {
                        throw new InvalidOperationException($"Unable to resolve {type}: it is not registered and is not a concrete class.");
                    }

                    return Build(type, parameters);
                }

                if (registration.HasInstance)
                {
                    return registration.Instance;
                }

                if (!registration.IsSingleton)
                {
                    return Build(registration.Implementation, parameters);
                }

                lock (_singletonLock)
                {
                    if (!registration.HasInstance)
                    {
                        registration.Instance = Build(registration.Implementation, null);
                        registration.HasInstance = true;
                    }

                    return registration.Instance;
                }
            }
            finally
            {
                if (_depth > 0)
                {
                    _depth--;
                }
            }
        }

        private object Build(Type type, (Type Type, object Instance)[] parameters)
        {
            var constructors = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length);
            foreach (var constructor in constructors)
            {
                var constructorParameters = constructor.GetParameters();
                if (!constructorParameters.All(p => HasOverride(p, parameters) || CanResolveParameter(p.ParameterType) || p.HasDefaultValue))
                {
                    continue;
                }

                var arguments = new object[constructorParameters.Length];
                for (var i = 0; i < constructorParameters.Length; i++)
                {
                    var parameter = constructorParameters[i];
                    if (TryGetOverride(parameter, parameters, out var value))
                    {
                        arguments[i] = value;
                    }
                    else if (CanResolveParameter(parameter.ParameterType))
                    {
                        arguments[i] = Resolve(parameter.ParameterType, null, parameters);
                    }
                    else
                    {
                        arguments[i] = parameter.DefaultValue;
                    }
                }

                try
                {
                    return constructor.Invoke(arguments);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }

            var missing = constructors.FirstOrDefault()?.GetParameters().Where(p => !HasOverride(p, parameters) && !CanResolveParameter(p.ParameterType) && !p.HasDefaultValue).Select(p => p.ParameterType.Name);
            throw new InvalidOperationException($"Unable to resolve {type}: no public constructor has only resolvable parameters (missing: {string.Join(", ", missing ?? Enumerable.Empty<string>())}).");
        }

        private static bool HasOverride(ParameterInfo parameter, (Type Type, object Instance)[] parameters)
        {
            return TryGetOverride(parameter, parameters, out _);
        }

        private static bool TryGetOverride(ParameterInfo parameter, (Type Type, object Instance)[] parameters, out object value)
        {
            if (parameters != null)
            {
                foreach (var (overrideType, instance) in parameters)
                {
                    if (parameter.ParameterType.IsAssignableFrom(overrideType))
                    {
                        value = instance;
                        return true;
                    }
                }
            }

            value = null;
            return false;
        }

        private class Registration
        {
            public Type Implementation;
            public bool IsSingleton;
            public bool HasInstance;
            public object Instance;
        }
    }
}
