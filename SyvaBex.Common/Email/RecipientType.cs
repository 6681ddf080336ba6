/*
 * Roles an email address can take: sender, direct, copied or blind-copied.
 */
namespace SyvaBex.Common.Email
{
    public enum RecipientType
    {
        From = 0,
        To = 1,
        Cc = 2,
        Bcc = 3
    }
}
