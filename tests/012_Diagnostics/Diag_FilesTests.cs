using EVRINO.BelsaTix.Infos.Diagnostics;

namespace EVRINO.Belsatix.Tests.Diagnostics;

[Collection("Process environment")]
public class Diag_FilesTests : IDisposable
{
    private const long MB100 = 100L * 1024 * 1024;
    private readonly DirectoryInfo _root = Directory.CreateTempSubdirectory("diag_files_");

    public void Dispose() => _root.Delete(true);

    private string Write(string relative, string content)
    {
        string path = Path.Combine(_root.FullName, relative);
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, content);
        return path;
    }

    /// <summary>Sparse files: the size is set, no data is written.</summary>
    private string Sized(string name, long size)
    {
        string path = Path.Combine(_root.FullName, name);
        using var fs = File.Create(path);
        fs.SetLength(size);
        return path;
    }

    [Fact]
    public void Garbage_lists_every_file_under_the_temp_folders_once()
    {
        string top = Write("garbage/a.tmp", "a");
        string nested = Write("garbage/sub/b.log", "b");
        string garbage = Path.Combine(_root.FullName, "garbage");
        using var env = new EnvScope().Set("TMP", garbage).Set("TEMP", garbage);

        List<string> files = Diag_Files_Garbage.Get_TempDirs_Files();

        Assert.Single(files, top);
        Assert.Single(files, nested);
    }

    [Fact]
    public void Large_files_are_those_over_100_MB_with_a_listed_extension_in_any_case()
    {
        string movie = Sized("movie.MP4", MB100 + 1);
        string iso = Sized("disk.iso", MB100 + 1);
        List<string> all = [movie, iso, Sized("exact.zip", MB100), Sized("notes.txt", MB100 + 1), Sized("small.mp4", 1024)];

        var large = Diag_Files_Large.GetLargeFiles(all);

        Assert.Equal([movie, iso], large.Select(f => f.FilePath));
        Assert.All(large, f => Assert.Equal(MB100 + 1, f.Size));
    }

    [Fact]
    public void Duplicates_are_grouped_by_size_then_only_same_content_is_kept()
    {
        string a = Write("dup/a.png", "same-bytes");
        string b = Write("dup/sub/b.PNG", "same-bytes");
        string c = Write("dup/c.png", "diff-bytes");
        string d = Write("dup/d.txt", "same-bytes");

        var bySize = Diag_Files_Dublicates.GetDublicates_BySize([a, b, c, d]);
        var group = Assert.Single(bySize);
        Assert.Equal(10, group.FileLength);
        Assert.Equal([a, b, c], group.List_FileNames);

        var byHash = Diag_Files_Dublicates.GetDublicates_ByHash(group.List_FileNames);
        var same = Assert.Single(byHash);
        Assert.Equal([a, b], same.Lins_FileNames);
        Assert.Equal(Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(File.ReadAllBytes(a))), same.FileHash);
    }

    [Fact]
    public void Full_list_of_a_tree_skips_only_excluded_folders()
    {
        string x = Write("tree/x.txt", "x");
        string y = Write("tree/sub/y.txt", "y");
        string z = Write("tree/sub/deeper/z.txt", "z");
        Write("tree/OneDrive/w.txt", "w");
        // The temp folder is on the exclusion list; it is moved off the tree while it is read. Other
        // tests may create files in the moved one meanwhile, so it is removed only when empty.
        var tmp = Directory.CreateTempSubdirectory("diag_tmp_");
        List<string> files;
        using (new EnvScope().Set("TMPDIR", tmp.FullName + "/"))
            files = Diag_Files.GetAllFiles(Path.Combine(_root.FullName, "tree"));
        try { tmp.Delete(); } catch (IOException) { }

        Assert.Equal(new[] { x, y, z }.Order(), files.Order());
    }
}
