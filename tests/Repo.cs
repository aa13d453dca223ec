using System.IO;

//Paths in the repository and its bin/ folder, from the test assembly's folder (tests/bin/Debug/)
static class Repo
{
    public static readonly string Root = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../.."));

    public static string Path(string relative)
    {
        return System.IO.Path.Combine(Root, relative);
    }
}
