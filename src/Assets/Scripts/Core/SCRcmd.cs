public enum SCRcmd
{
    Add_Object = 11,
    Try_Extract_Obect = 19,
    journal_add = 301,
    shadow_journal_add = 302,
    journal_save = 304
}
