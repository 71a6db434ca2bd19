/*
 * Checks that the Tool padding helpers count printed columns: PadLeftString and PadRightString
 * fill short text but return wider text uncut, while PadRightFaxed also cuts it.
 */
using CalmeVik.GBMMS.Common;
using Xunit;

namespace CalmeVik.GBMMS.Windows.POS.Print.Tests
{
    /// <summary>
    /// The columns of the style 4 tickets: a Chinese character takes two printed columns.
    /// </summary>
    public class ToolTests
    {
        [Theory]
        [InlineData("12盒", 6, "  12盒", "12盒  ")]
        [InlineData("黄连", 4, "黄连", "黄连")]
        [InlineData("阿莫西林胶囊", 4, "阿莫西林胶囊", "阿莫西林胶囊")]
        public void PadsToPrintedColumns(string text, int width, string left, string right)
        {
            // "12盒" fills 4 columns, so width 6 adds two spaces.
            Assert.Equal(left, Tool.PadLeftString(text, width, ' '));
            Assert.Equal(right, Tool.PadRightString(text, width, ' '));
        }

        [Theory]
        [InlineData("200ml", 8, "200ml   ")]
        [InlineData("诺氟沙星胶囊", 8, "诺氟沙星")]
        [InlineData("诺氟沙星胶囊", 9, "诺氟沙星 ")]
        public void PadRightFaxedCutsToExactlyTheWidthWithoutSplittingACharacter(string text, int width, string expected)
        {
            // At width 9, four characters fill 8 columns and a fifth would reach 10, so one space
            // pads the ninth.
            Assert.Equal(expected, Tool.PadRightFaxed(text, width, ' '));
        }
    }
}
