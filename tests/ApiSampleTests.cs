using System;
using System.IO;
using System.Reflection;
using Xunit;

public class ApiSampleTests
{
    private static string Run(string input, params string[] args)
    {
        StringWriter output = new StringWriter();
        Console.SetIn(new StringReader(input));
        Console.SetOut(output);
        typeof(ApiSample.Sample).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
        return output.ToString();
    }

    [Fact]
    public void RefusedCallPrintsHandlerAndExceptionAndKeepsLooping()
    {
        string output = Run("2\n3\nQ\n", "2", "0");
        Assert.Contains("Handler will return with status StatusThrowException.", output);
        Assert.Contains("Exception!", output);
        Assert.DoesNotContain("2 + 3 = 5", output);
        Assert.EndsWith("Input first number (or Q to quit):" + Environment.NewLine, output);
    }

    [Fact]
    public void StatusBranches()
    {
        Assert.StartsWith("Usage:", Run(""));
        string nothing = Run("7\n0\nQ\n", "3", "0");
        Assert.Contains("7 + 0 = 0", nothing);
        Assert.Contains("7 / 0 = 0", nothing);
        Assert.DoesNotContain("Exception!", nothing);
        string abort = Run("1\n1\nQ\n", "0", "3");
        Assert.Contains("Logging delegate:", abort);
        Assert.Contains("Continue count left 2", abort);
        Assert.Contains("Exception!", abort);
        string retry = Run("1\n1\nQ\n", "1", "1");
        Assert.Contains("Continue count left 0", retry);
        Assert.Contains("Exception!", retry);
    }
}
