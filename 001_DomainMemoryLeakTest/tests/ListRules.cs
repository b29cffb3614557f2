using System;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// The list rules, on lists made in a second AppDomain as the programs make them. Each program's
/// list classes share their members but no type, so they are called through dynamic.
/// </summary>
public partial class ListRulesTests : IDisposable
{
    readonly AppDomain domain = AppDomain.CreateDomain ("SecondaryDomain");

    public void Dispose ()
    {
        AppDomain.Unload (domain);
    }

    dynamic Create<T> ()
    {
        return domain.CreateInstanceAndUnwrap (typeof (T).Assembly.FullName, typeof (T).FullName);
    }

    /// <summary>
    /// Checks a list of strings, and Sort on a list of arrays, which have no comparer.
    /// </summary>
    void CheckRules<TStrings, TArrays> ()
    {
        dynamic list = Create<TStrings> ();
        foreach (string text in new[] { "a", "b", "c", "d" })
            list.Add (text);
        Assert.Equal (4, (int)list.Add ("e"));
        Assert.Equal (new[] { "c", "d", "e" }, (List<string>)list.Retrieve (9, 2));
        Assert.True ((bool)list.Remove (1, 2));
        Assert.Equal (new[] { "a", "d", "e" }, (List<string>)list.Retrieve (0, 2));

        Assert.Null ((string)list[-1]);
        Assert.NotNull ((Exception)list.LastException);
        Assert.False ((bool)list.Remove (-1, 1));
        Assert.NotNull ((Exception)list.LastException);
        list[7] = "x";
        Assert.NotNull ((Exception)list.LastException);
        list[0] = "z";
        Assert.Null ((Exception)list.LastException);
        Assert.Equal ("z", (string)list[0]);

        dynamic arrays = Create<TArrays> ();
        arrays.Add (new[] { 2 });
        arrays.Add (new[] { 1 });
        Assert.False ((bool)arrays.Sort ());
        Assert.NotNull ((Exception)arrays.LastException);
    }
}
