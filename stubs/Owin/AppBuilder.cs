// Stand-in for the Owin package, which is not served here: a plain builder that an application
// passes to its startup where an OWIN host would.

namespace Owin
{
    /// <summary>
    /// A builder with nothing to build; it only lets a startup's Configuration run.
    /// </summary>
    public class AppBuilder : IAppBuilder
    {
    }
}
