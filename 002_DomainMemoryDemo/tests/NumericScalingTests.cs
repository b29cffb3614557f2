using System.Globalization;
using System.Threading;
using LanviLor;
using Xunit;

public class NumericScalingTests
{
    [Fact]
    public void ScalesAtUnitBoundariesAndJustifiesOrOverflows ()
    {
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

        Assert.Equal ("1,023.00 bytes  (1,023)", NumericScaling.DisplayScaledNamesBytes (1023));
        Assert.Equal ("1.00 KB  (1,024)", NumericScaling.DisplayScaledNamesBytes (1024));
        Assert.Equal ("-1.50 KB  (1,536)", NumericScaling.DisplayScaledNamesBytes (-1536));
        Assert.Equal ("1.00 MB", NumericScaling.DisplayScaledNames (1024 * 1024));

        Assert.Equal ("   42", NumericScaling.RightJustify ("42", 5));
        Assert.Equal ("   ", NumericScaling.RightJustify ("", 3));
        Assert.Equal ("###", NumericScaling.RightJustify ("12345", 3));
        Assert.Equal ("####", NumericScaling.RightJustify (null, 4));
        Assert.Equal ("", NumericScaling.RightJustify ("42", 0));
    }
}
