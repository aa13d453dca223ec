// Stand-in for NetFwTypeLib, the Windows Firewall COM types (hnetcfg.dll): only what ProjectInstaller calls.
// The firewall is the OS's; on Mono Type.GetTypeFromProgID finds no COM class, so these are never implemented.
namespace NetFwTypeLib
{
    public enum NET_FW_SCOPE_
    {
        NET_FW_SCOPE_ALL = 0
    }

    public interface INetFwAuthorizedApplication
    {
        string Name { get; set; }
        bool Enabled { get; set; }
        string ProcessImageFileName { get; set; }
        NET_FW_SCOPE_ Scope { get; set; }
    }

    public interface INetFwAuthorizedApplications
    {
        void Add(INetFwAuthorizedApplication app);
    }

    public interface INetFwProfile
    {
        INetFwAuthorizedApplications AuthorizedApplications { get; }
    }

    public interface INetFwPolicy
    {
        INetFwProfile CurrentProfile { get; }
    }

    public interface INetFwMgr
    {
        INetFwPolicy LocalPolicy { get; }
    }
}
