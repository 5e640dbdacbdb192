// Replacement for the Atlas IoC container: singletons by type and [Dependency] field injection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Atlas {
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DependencyAttribute : Attribute { }

    public interface IIocContainer {
        void RegisterSingleton<T>(T instance);
    }

    public interface IServiceLocator {
        object Resolve(Type type);
    }

    public interface IDependencyInjector {
        void Inject(object target);
    }

    public class AtlasIoCContainer : IIocContainer, IServiceLocator, IDependencyInjector {
        private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();

        public void RegisterSingleton<T>(T instance) {
            _singletons[typeof(T)] = instance;
        }

        public object Resolve(Type type) {
            if (!_singletons.TryGetValue(type, out object instance)) {
                throw new InvalidOperationException("Atlas: no singleton registered for " + type.FullName);
            }
            return instance;
        }

        public void Inject(object target) {
            const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = target.GetType(); type != null; type = type.BaseType) {
                foreach (var field in type.GetFields(fields)) {
                    if (field.IsDefined(typeof(DependencyAttribute), false)) {
                        field.SetValue(target, Resolve(field.FieldType));
                    }
                }
            }
        }
    }

    public static class AtlasExtensions {
        private static IIocContainer _container;
        private static IDependencyInjector _injector;
        private static IServiceLocator _locator;

        public static void SetIocContainer(IIocContainer container) {
            _container = container;
        }

        public static void SetDependencyInjector(IDependencyInjector injector) {
            _injector = injector;
        }

        public static void SetServiceLocator(IServiceLocator locator) {
            _locator = locator;
        }

        public static void RegisterSingleton<T>(T instance) {
            _container.RegisterSingleton(instance);
        }

        public static T Resolve<T>() {
            return (T)_locator.Resolve(typeof(T));
        }

        public static void Inject(this object target) {
            _injector.Inject(target);
        }
    }
}
