namespace ClientText
{
    /// <summary>
    /// The mailboxes that have a tab, by their mailbox type (MailConst.MAIL_BOX_TYPE_*): the tabs
    /// look their title up in ClientTextConst.MailBoxType2Key by that type.
    /// </summary>
    public enum MailBoxIndex
    {
        PERSONAL = 2,
        SENT = 3,
        SYSTEM = 4,
        REPORT = 5,
        ALLIANCE = 6,
        BATTLE = 7,
        FLAGSHIP = 9,
    }
}
