/*
 * Runs OWIN startup in two stages: the subclass's own Configure, then each other
 * IApplicationStartUp found in the client assemblies, created by its parameterless constructor and
 * given the same builder.
 */
using System;

using Owin;

using Jade.Client.Environment;

namespace Jade.Client.Web
{
    public interface IApplicationStartUp
    {
        void Configure(IAppBuilder app);
    }

    public abstract class ApplicationStartup : IApplicationStartUp
    {
        public void Configuration(IAppBuilder app)
        {
            Configure(app);

            ConfigureApplicationStartUps(app);
        }

        public abstract void Configure(IAppBuilder app);

        private void ConfigureApplicationStartUps(IAppBuilder app)
        {
            var types = ClientEnvironment.Assemblies.GetTypes<IApplicationStartUp>();
            IApplicationStartUp toLoad = null;

            foreach (Type type in types)
            {
                // Types deriving from ApplicationStartup, including this running one, are skipped
                // so it isn't configured twice.
                if (!typeof(ApplicationStartup).IsAssignableFrom(type))
                {
                    toLoad = (IApplicationStartUp)Activator.CreateInstance(type);

                    if (toLoad != null)
                    { toLoad.Configure(app); }
                }
            }
        }
    }
}
