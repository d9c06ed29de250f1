/*
 * Runs one check against both SetControlEnabled versions: disabling a TextBox adds WS_DISABLED to
 * its window style and keeps the other bits, and clears TabStop and Tag, and disabling again
 * leaves the style as it is. Enabling removes only that bit and sets TabStop again.
 */
using System;
using System.Windows.Forms;
using DRALAVEL;
using FENTETIA;
using Xunit;

public class ControlTests
{
    [Fact]
    public void SetControlEnabledSetsAndClearsOnlyTheDisabledBit()
    {
        Check(FIFA_HA.SetControlEnabled);
        Check(FIFA12_HA.SetControlEnabled);
    }

    static void Check(Action<Control, bool> setControlEnabled)
    {
        using (var c = new TextBox { Tag = "cleared on disabling" })
        {
            // Arbitrary bits set first so their survival can be seen.
            const int other = 0x10C40000;
            FIFA_HA.SetWindowLong(c.Handle, FIFA_HA.GWL_STYLE, other);

            setControlEnabled(c, false);
            Assert.Equal(other | FIFA_HA.WS_DISABLED, FIFA_HA.GetWindowLong(c.Handle, FIFA_HA.GWL_STYLE));
            Assert.False(c.TabStop);
            Assert.Null(c.Tag);

            setControlEnabled(c, false);
            Assert.Equal(other | FIFA_HA.WS_DISABLED, FIFA_HA.GetWindowLong(c.Handle, FIFA_HA.GWL_STYLE));

            setControlEnabled(c, true);
            Assert.Equal(other, FIFA_HA.GetWindowLong(c.Handle, FIFA_HA.GWL_STYLE));
            Assert.True(c.TabStop);
        }
    }
}
