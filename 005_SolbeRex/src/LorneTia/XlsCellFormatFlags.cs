/*
 * Cell formatting options, each a distinct power of two, so several can be OR-combined into one
 * ulong.
 */
namespace LorneTia
{
  public enum XlsCellFormatFlags : ulong
  {
    fLeftAlignHorizontally = 1,
    fCenterAlignHorizontally = 2,
    fRightAlignHorizontally = 4,
    fTopAlignVertically = 8,
    fCenterAlignVertically = 16,
    fBottomAlignVertically = 32,
    fBold = 64,
    fSingleUnderline = 128,
    fWrap = 256,
    fItalic = 512,
    fDate = 1024,
    fNumber = 2048,
    fStrikedOut = 4096,
  }
}
