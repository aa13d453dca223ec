using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

//Paths in the repository, from the test assembly's folder (tests/bin/Debug/), and a program folder for the UI
static class Repo
{
    public static readonly string Root = System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../.."));

    public static string Path(string relative)
    {
        return System.IO.Path.Combine(Root, relative);
    }

    [DllImport("__Internal")]
    private static extern int mono_runtime_set_main_args(int argc, string[] argv);

    //the UI's folder: the language files, Data.sql, config.co with 2 UPSes and the SMS lines (the form's DES of "secret");
    //Application.StartupPath is the folder of the command line's program (here Mono's testhost): point it here
    public static string UiFolder(string name, params string[] files)
    {
        string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), name, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(System.IO.Path.Combine(dir, "Language"));
        foreach (string file in new[] { "Language/11.txt", "Language/12.txt", "Data.sql" }.Concat(files))
            File.Copy(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), System.IO.Path.Combine(dir, file));
        mono_runtime_set_main_args(1, new[] { System.IO.Path.Combine(dir, "UserInterface.exe") });
        string[] config = Enumerable.Repeat("False,text", 45).ToArray();
        config[0] = "127.0.0.1";
        config[1] = "2";
        config[2] = "UPS-A,Q1,USB,1,2400";
        config[3] = "UPS-B,Q1,USB,2,2400";
        config[24] = "http://www.every8d.com/,";
        config[25] = "user,8D+U4JeoASs=";
        config[26] = "";
        File.WriteAllLines(System.IO.Path.Combine(dir, "config.co"), config);
        return dir;
    }
}
