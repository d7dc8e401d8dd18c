/*
 * Adapts a Unity container to Web API's dependency resolver, so Web API asks Unity for controllers
 * and services. When Unity cannot build a type, the resolver falls back to Web API's own defaults.
 */
using System;
using System.Collections.Generic;
using System.Web.Http.Dependencies;
using Unity;
using Unity.Resolution;

namespace SOLROTIX.Client.API
{
    internal class UnityDependencyResolver : IDependencyResolver
    {
        protected IUnityContainer container;

        public UnityDependencyResolver(IUnityContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            this.container = container;
        }

        /// <summary>
        /// Returning null when resolution fails tells Web API to use its default for that service.
        /// </summary>
        public object GetService(Type serviceType)
        {
            try
            {
                return container.Resolve(serviceType, new ResolverOverride[] { });
            }
            catch (ResolutionFailedException)
            {
                return null;
            }
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            try
            {
                // An empty list on failure likewise means there are no registrations.
                return container.ResolveAll(serviceType, new ResolverOverride[] { });
            }
            catch (ResolutionFailedException)
            {
                return new List<object>();
            }
        }

        /// <summary>
        /// Each request scope gets a child container, which that scope's Dispose releases.
        /// </summary>
        public IDependencyScope BeginScope()
        {
            return new UnityDependencyResolver(container.CreateChildContainer());
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposing the root resolver disposes the root container and the instances registered in
        /// it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            container.Dispose();
        }
    }
}
