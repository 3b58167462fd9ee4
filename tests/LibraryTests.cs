using System;
using System.Linq;
using Xunit;

public class LibraryTests
{
    [Fact]
    public void ComparerOrdersPairsByName1()
    {
        Pair[] pairs = { new Pair("a", "pear"), new Pair("b", "apple"), new Pair("c", "fig") };
        Array.Sort(pairs, new Comparer());
        Assert.Equal(new[] { "b", "c", "a" }, Array.ConvertAll(pairs, p => p.name0));
    }

    [Fact]
    public void EncryptionArray1BuildsGridOf16ByteBuffers()
    {
        byte[,][] grid = new EncryptionArray1().encryptionArray;
        Assert.Equal(500, grid.GetLength(0));
        Assert.Equal(2, grid.GetLength(1));
        Assert.All(grid.Cast<byte[]>(), buffer => Assert.Equal(16, buffer.Length));
    }
}
