// Replacement of the missing part of the vendored TinyIoC library (the app's src/TinyIoC holds
// only its option enums). Written for this build from the calls the app makes; it is not the
// original TinyIoC source. Registrations: Register<T>() (multi-instance unless AsSingleton),
// Register<TReg,TImpl>() (singleton unless AsMultiInstance), Register<T>(instance) and
// Register<T>(factory). A concrete class that was never registered is built on Resolve.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TinyIoC
{
    /// <summary>
    /// Named parameters handed to a factory registration.
    /// </summary>
    public sealed class NamedParameterOverloads : Dictionary<string, object>
    {
        public static NamedParameterOverloads Default
        {
            get { return new NamedParameterOverloads(); }
        }

        public NamedParameterOverloads()
        {
        }

        public NamedParameterOverloads(IDictionary<string, object> oData) : base(oData)
        {
        }
    }

    public class TinyIoCResolutionException : Exception
    {
        public TinyIoCResolutionException(Type oType)
            : base("Unable to resolve type: " + oType.FullName)
        {
        }

        public TinyIoCResolutionException(Type oType, Exception oInnerException)
            : base("Unable to resolve type: " + oType.FullName, oInnerException)
        {
        }
    }

    public sealed class TinyIoCContainer
    {
        #region Registration

        private enum Lifetime
        {
            MultiInstance,
            Singleton,
            Instance,
            Factory
        }

        private sealed class Registration
        {
            public Type ImplementationType;
            public Lifetime Lifetime;
            public object Instance;
            public Func<TinyIoCContainer, NamedParameterOverloads, object> Factory;
            // Built on first resolve, under SingletonLock; a failed build is tried again next time.
            public readonly object SingletonLock = new object();
            public object SingletonValue;
        }

        /// <summary>
        /// Returned by Register to change the lifetime of the registration just made.
        /// </summary>
        public sealed class RegisterOptions
        {
            private readonly TinyIoCContainer m_oContainer;
            private readonly (Type, string) m_oKey;

            internal RegisterOptions(TinyIoCContainer oContainer, (Type, string) oKey)
            {
                m_oContainer = oContainer;
                m_oKey = oKey;
            }

            public RegisterOptions AsSingleton()
            {
                m_oContainer.ChangeLifetime(m_oKey, Lifetime.Singleton);
                return this;
            }

            public RegisterOptions AsMultiInstance()
            {
                m_oContainer.ChangeLifetime(m_oKey, Lifetime.MultiInstance);
                return this;
            }
        }

        #endregion

        private static readonly TinyIoCContainer c_oCurrent = new TinyIoCContainer();

        private readonly object m_oLock = new object();
        private readonly Dictionary<(Type, string), Registration> m_oRegistrations = new Dictionary<(Type, string), Registration>();

        public static TinyIoCContainer Current
        {
            get { return c_oCurrent; }
        }

        public TinyIoCContainer()
        {
        }

        #region Register

        /// <summary>
        /// Concrete type; a new instance per resolve unless AsSingleton is called.
        /// </summary>
        public RegisterOptions Register<RegisterType>() where RegisterType : class
        {
            return Add(typeof(RegisterType), "", new Registration { ImplementationType = typeof(RegisterType), Lifetime = Lifetime.MultiInstance });
        }

        /// <summary>
        /// Interface (or base) to implementation; one shared instance unless AsMultiInstance is called.
        /// </summary>
        public RegisterOptions Register<RegisterType, RegisterImplementation>() where RegisterType : class where RegisterImplementation : class, RegisterType
        {
            return Register<RegisterType, RegisterImplementation>("");
        }

        public RegisterOptions Register<RegisterType, RegisterImplementation>(string sName) where RegisterType : class where RegisterImplementation : class, RegisterType
        {
            return Add(typeof(RegisterType), sName, new Registration { ImplementationType = typeof(RegisterImplementation), Lifetime = Lifetime.Singleton });
        }

        /// <summary>
        /// Every resolve returns this instance.
        /// </summary>
        public RegisterOptions Register<RegisterType>(RegisterType oInstance) where RegisterType : class
        {
            return Register<RegisterType>(oInstance, "");
        }

        public RegisterOptions Register<RegisterType>(RegisterType oInstance, string sName) where RegisterType : class
        {
            if (oInstance == null)
            {
                throw new ArgumentNullException(nameof(oInstance));
            }
            return Add(typeof(RegisterType), sName, new Registration { ImplementationType = oInstance.GetType(), Lifetime = Lifetime.Instance, Instance = oInstance });
        }

        /// <summary>
        /// The factory runs on every resolve.
        /// </summary>
        public RegisterOptions Register<RegisterType>(Func<TinyIoCContainer, NamedParameterOverloads, RegisterType> oFactory) where RegisterType : class
        {
            if (oFactory == null)
            {
                throw new ArgumentNullException(nameof(oFactory));
            }
            return Add(typeof(RegisterType), "", new Registration { ImplementationType = typeof(RegisterType), Lifetime = Lifetime.Factory, Factory = (c, p) => oFactory(c, p) });
        }

        private RegisterOptions Add(Type oType, string sName, Registration oRegistration)
        {
            var oKey = (oType, sName ?? "");

            lock (m_oLock)
            {
                m_oRegistrations[oKey] = oRegistration;
            }
            return new RegisterOptions(this, oKey);
        }

        private void ChangeLifetime((Type, string) oKey, Lifetime eLifetime)
        {
            lock (m_oLock)
            {
                Registration oRegistration;
                if (!m_oRegistrations.TryGetValue(oKey, out oRegistration))
                {
                    throw new InvalidOperationException("No registration for " + oKey.Item1.FullName);
                }
                if ((oRegistration.Lifetime == Lifetime.Instance) || (oRegistration.Lifetime == Lifetime.Factory))
                {
                    throw new InvalidOperationException("Cannot change the lifetime of an instance or factory registration of " + oKey.Item1.FullName);
                }
                if (oRegistration.Lifetime != eLifetime)
                {
                    // Replaced, not changed in place, so a resolve in progress keeps a consistent view.
                    m_oRegistrations[oKey] = new Registration
                    {
                        ImplementationType = oRegistration.ImplementationType,
                        Lifetime = eLifetime
                    };
                }
            }
        }

        #endregion

        #region Resolve

        public ResolveType Resolve<ResolveType>() where ResolveType : class
        {
            return (ResolveType)Resolve(typeof(ResolveType), "", new HashSet<Type>());
        }

        /// <summary>
        /// Named registrations only: a name that was never registered throws.
        /// </summary>
        public ResolveType Resolve<ResolveType>(string sName) where ResolveType : class
        {
            return (ResolveType)Resolve(typeof(ResolveType), sName ?? "", new HashSet<Type>());
        }

        public bool TryResolve<ResolveType>(out ResolveType oResolvedType) where ResolveType : class
        {
            try
            {
                oResolvedType = Resolve<ResolveType>();
                return true;
            }
            catch (TinyIoCResolutionException)
            {
                oResolvedType = default(ResolveType);
                return false;
            }
        }

        private object Resolve(Type oType, string sName, HashSet<Type> oBuilding)
        {
            Registration oRegistration;

            lock (m_oLock)
            {
                m_oRegistrations.TryGetValue((oType, sName), out oRegistration);
            }

            if (oRegistration == null)
            {
                if ((sName.Length > 0) || !IsConstructable(oType))
                {
                    throw new TinyIoCResolutionException(oType);
                }
                return Construct(oType, oBuilding);
            }

            try
            {
                switch (oRegistration.Lifetime)
                {
                    case Lifetime.Instance:
                        return oRegistration.Instance;
                    case Lifetime.Factory:
                        return oRegistration.Factory(this, NamedParameterOverloads.Default);
                    case Lifetime.Singleton:
                        lock (oRegistration.SingletonLock)
                        {
                            if (oRegistration.SingletonValue == null)
                            {
                                oRegistration.SingletonValue = Construct(oRegistration.ImplementationType, oBuilding);
                            }
                            return oRegistration.SingletonValue;
                        }
                    default:
                        return Construct(oRegistration.ImplementationType, oBuilding);
                }
            }
            catch (TinyIoCResolutionException)
            {
                throw;
            }
            catch (Exception E)
            {
                throw new TinyIoCResolutionException(oType, E);
            }
        }

        private bool IsRegistered(Type oType)
        {
            lock (m_oLock)
            {
                return m_oRegistrations.ContainsKey((oType, ""));
            }
        }

        private static bool IsConstructable(Type oType)
        {
            return oType.IsClass && !oType.IsAbstract && !oType.ContainsGenericParameters && (oType != typeof(string)) && !typeof(Delegate).IsAssignableFrom(oType);
        }

        /// <summary>
        /// Uses the public constructor with the most parameters that can all be resolved.
        /// </summary>
        private object Construct(Type oType, HashSet<Type> oBuilding)
        {
            if (!oBuilding.Add(oType))
            {
                throw new TinyIoCResolutionException(oType);
            }

            try
            {
                foreach (ConstructorInfo oConstructor in oType.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
                {
                    ParameterInfo[] oParameters = oConstructor.GetParameters();

                    if (oParameters.All(p => IsRegistered(p.ParameterType) || IsConstructable(p.ParameterType)))
                    {
                        object[] oArguments;
                        try
                        {
                            oArguments = oParameters.Select(p => Resolve(p.ParameterType, "", oBuilding)).ToArray();
                        }
                        catch (TinyIoCResolutionException)
                        {
                            continue;
                        }

                        try
                        {
                            return oConstructor.Invoke(oArguments);
                        }
                        catch (TargetInvocationException E)
                        {
                            throw new TinyIoCResolutionException(oType, E.InnerException ?? E);
                        }
                    }
                }
            }
            finally
            {
                oBuilding.Remove(oType);
            }

            throw new TinyIoCResolutionException(oType);
        }

        #endregion
    }
}
