namespace EVRINO.Belsatix.App.Main.Models;

/// <summary>
/// One temporary-mail message with mailbox address and ids, sender, subject, preview, plain, text
/// and HTML bodies, a numeric timestamp and an attachment count. Its string properties default to
/// null.
/// </summary>
public class Model_TempMail_Message
{
    public int ID { get; set; }

    public string Email { get; set; } = null;
    public string TempMailID { get; set; } = null;

    public int EmailID { get; set; }

    public string CreatedAt { get; set; } = null;
    public string MailFrom { get; set; } = null;
    public string MailSubject { get; set; } = null;
    public string MailPreview { get; set; } = null;
    public string MailTextOnly { get; set; } = null;
    public string MailText { get; set; } = null;
    public string MailHtml { get; set; } = null;
    public double MailTimestamp { get; set; }
    public int MailAttachmentsCount { get; set; }

}
