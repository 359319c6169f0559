// Stand-in for the Owin package, which is not served here: only the type that the library names.

namespace Owin
{
    /// <summary>
    /// The application builder an OWIN host hands to a startup class; the library calls none of
    /// its members.
    /// </summary>
    public interface IAppBuilder
    {
    }
}
