/*
 * Result, icon and button-set codes for message boxes, each pinned to an explicit integer starting
 * at zero.
 */
namespace ElbeNor
{
    public enum DialogResult
    {
        OK = 0,
        Cancel = 1,
        Yes = 2,
        No = 3
    }
    public enum MessageBoxIcon
    { Error = 0, Information = 1, Question = 2, Warning = 3 }

    public enum MessageBoxButtons
    { OK = 0, OKCancel = 1, YesNo = 2, YesNoCancel = 3,Close=4 }
}
