namespace EVRINO.Belsatix.Busines.Api.v1_TempMail.Models;

/// <summary>
/// Сообщение Temp-Mail
/// </summary>
public class Model_TempMail_Message_v1
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID { get; set; }
    /// <summary>
    /// Email
    /// </summary>
    public string Email { get; set; }
    /// <summary>
    /// TempEmailID
    /// </summary>
    public int EmailID { get; set; }
    /// <summary>
    /// TempMailID
    /// </summary>
    public string TempMailID { get; set; }
    /// <summary>
    /// CreatedAt
    /// </summary>
    public string CreatedAt { get; set; }
    /// <summary>
    /// Mail_From
    /// </summary>
    public string? MailFrom { get; set; }
    /// <summary>
    /// Mail_Subject
    /// </summary>
    public string? MailSubject { get; set; }
    /// <summary>
    /// Mail_Preview
    /// </summary>
    public string? MailPreview { get; set; }
    /// <summary>
    /// Mail_Text_Only
    /// </summary>
    public string? MailTextOnly { get; set; }
    /// <summary>
    /// Mail_Text
    /// </summary>
    public string? MailText { get; set; }
    /// <summary>
    /// Mail_Html
    /// </summary>
    public string? MailHtml { get; set; }
    /// <summary>
    /// Mail_Timestamp
    /// </summary>
    public double MailTimestamp { get; set; }
    /// <summary>
    /// Mail_Attachments_Count
    /// </summary>
    public int MailAttachmentsCount { get; set; }
}
