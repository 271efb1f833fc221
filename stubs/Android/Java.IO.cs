// Stand-in for Java.IO.File: a path on the stand-in device.
namespace Java.IO;

public class File
{
    public File(string path) => AbsolutePath = Path.GetFullPath(path);

    public string AbsolutePath { get; }

    public bool Exists() => System.IO.File.Exists(AbsolutePath) || Directory.Exists(AbsolutePath);

    public override string ToString() => AbsolutePath;
}
