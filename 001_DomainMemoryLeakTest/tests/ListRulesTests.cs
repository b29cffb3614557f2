/*
 * Applies the shared list rules to DomainList and DomainListCD, with string and int-array
 * elements.
 */
using LanviLor;
using Xunit;

public partial class ListRulesTests
{
    [Fact]
    public void DomainListRules ()
    {
        CheckRules<DomainList<string>, DomainList<int[]>> ();
    }

    [Fact]
    public void DomainListCDRules ()
    {
        CheckRules<DomainListCD<string>, DomainListCD<int[]>> ();
    }
}
