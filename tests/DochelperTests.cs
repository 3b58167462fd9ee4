using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using Xunit;

public class DochelperTests
{
    private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

    private static int Run(params string[] args)
    {
        MethodInfo main = Assembly.Load("dochelper").GetType("dochelper.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
        return (int)main.Invoke(null, new object[] { args });
    }

    private string Docx(string name = "in.docx", string protection = "")
    {
        string path = Path.Combine(dir, name);
        using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
        {
            foreach (string part in new[] { "word/document.xml", "word/settings.xml" })
            {
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry(part).Open()))
                {
                    writer.Write("<w:settings xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\">" + protection + "</w:settings>");
                }
            }
        }
        return path;
    }

    private static string Settings(string path)
    {
        using (ZipArchive zip = ZipFile.OpenRead(path))
        {
            return new StreamReader(zip.GetEntry("word/settings.xml").Open()).ReadToEnd();
        }
    }

    [Fact]
    public void ProtectsCopyReadOnlyThenReportsItAlreadyProtected()
    {
        string source = Docx(), dest = Path.Combine(dir, "out.docx");
        Assert.Equal(0, Run(source, dest, "secret"));
        Assert.Contains("w:edit=\"readOnly\" w:enforcement=\"1\"", Settings(dest));
        Assert.DoesNotContain("documentProtection", Settings(source));
        Assert.Equal(4, Run(dest, Path.Combine(dir, "again.docx"), "secret"));
    }

    [Fact]
    public void ErrorPathsGiveTheirCodes()
    {
        string source = Docx(), text = Path.Combine(dir, "text.docx");
        File.WriteAllText(text, "no document");
        Assert.Equal(6, Run(source, "x"));
        Assert.Equal(1, Run(Path.Combine(dir, "missing.docx"), Path.Combine(dir, "a.docx"), "p"));
        Assert.Equal(2, Run(source, text, "p"));
        Assert.Equal(5, Run(text, Path.Combine(dir, "b.docx"), "p"));
        string comments = Docx("comments.docx", "<w:documentProtection w:edit=\"comments\" w:enforcement=\"1\"/>");
        Assert.Equal(5, Run(comments, Path.Combine(dir, "c.docx"), "p"));
    }

    [Fact]
    public void NoWordProcessorGivesThree()
    {
        string bin = AppDomain.CurrentDomain.BaseDirectory;
        foreach (string file in new[] { "dochelper.exe", "libdochelper.dll" })
        {
            File.Copy(Path.Combine(bin, file), Path.Combine(dir, file));
        }
        Docx();
        Process process = Process.Start(new ProcessStartInfo("mono", "dochelper.exe in.docx out.docx p") { WorkingDirectory = dir, UseShellExecute = false });
        process.WaitForExit();
        Assert.Equal(3, process.ExitCode);
    }
}
