/// <summary>
/// Command codes with fixed integer values that are not contiguous, ranging from 9 to 302.
/// </summary>
public enum SCRcmd
{
    journal_save = 9,
    Add_Object = 11,
    Try_Extract_Obect = 19,
    journal_add = 301,
    shadow_journal_add = 302
}
