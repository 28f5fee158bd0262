namespace Play
{
    /// <summary>
    /// Sender category of a mail; zero means invalid.
    /// </summary>
    public enum MailAddrType
    {
        Err = 0,        //错误
        Player = 1,     //玩家
        Union = 2,      //联盟
        Sys = 3,        //系统
    }
}
