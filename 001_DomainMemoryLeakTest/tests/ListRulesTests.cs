using System;
using LanviLor;
using Xunit;

/// <summary>
/// The list rules, on lists made in a second AppDomain as the program makes them.
/// </summary>
public class ListRulesTests : IDisposable
{
    readonly AppDomain domain = AppDomain.CreateDomain ("SecondaryDomain");

    public void Dispose ()
    {
        AppDomain.Unload (domain);
    }

    T Create<T> ()
    {
        return (T)domain.CreateInstanceAndUnwrap (typeof (T).Assembly.FullName, typeof (T).FullName);
    }

    [Fact]
    public void DomainListRules ()
    {
        DomainList<string> list = Create<DomainList<string>> ();
        foreach (string text in new[] { "a", "b", "c", "d" })
            list.Add (text);
        Assert.Equal (4, list.Add ("e"));
        Assert.Equal (new[] { "c", "d", "e" }, list.Retrieve (9, 2));
        Assert.True (list.Remove (1, 2));
        Assert.Equal (new[] { "a", "d", "e" }, list.Retrieve (0, 2));

        Assert.Null (list[-1]);
        Assert.NotNull (list.LastException);
        Assert.False (list.Remove (-1, 1));
        Assert.NotNull (list.LastException);
        list[7] = "x";
        Assert.NotNull (list.LastException);
        list[0] = "z";
        Assert.Null (list.LastException);
        Assert.Equal ("z", list[0]);

        DomainList<int[]> arrays = Create<DomainList<int[]>> ();
        arrays.Add (new[] { 2 });
        arrays.Add (new[] { 1 });
        Assert.False (arrays.Sort ());
        Assert.NotNull (arrays.LastException);
    }

    [Fact]
    public void DomainListCDRules ()
    {
        DomainListCD<string> list = Create<DomainListCD<string>> ();
        foreach (string text in new[] { "a", "b", "c", "d" })
            list.Add (text);
        Assert.Equal (4, list.Add ("e"));
        Assert.Equal (new[] { "c", "d", "e" }, list.Retrieve (9, 2));
        Assert.True (list.Remove (1, 2));
        Assert.Equal (new[] { "a", "d", "e" }, list.Retrieve (0, 2));

        Assert.Null (list[-1]);
        Assert.NotNull (list.LastException);
        Assert.False (list.Remove (-1, 1));
        Assert.NotNull (list.LastException);
        list[7] = "x";
        Assert.NotNull (list.LastException);
        list[0] = "z";
        Assert.Null (list.LastException);
        Assert.Equal ("z", list[0]);

        DomainListCD<int[]> arrays = Create<DomainListCD<int[]>> ();
        arrays.Add (new[] { 2 });
        arrays.Add (new[] { 1 });
        Assert.False (arrays.Sort ());
        Assert.NotNull (arrays.LastException);
    }
}
