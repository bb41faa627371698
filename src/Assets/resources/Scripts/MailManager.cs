/*
 * Keeps a public list of mail_info items that callers add to and remove from.
 */
using System.Collections.Generic;


public class MailManager
{
    public List<mail_info> MailList = new List<mail_info>();
    public MailManager()
    { 
    }
    public void AddMail(mail_info mail)
    {
        MailList.Add(mail);
    }
    public void RemoveMailAt(int index)
    {
        MailList.RemoveAt(index);
    }
    public void RemoveMail(mail_info removeItem)
    {
        // Removes only the first matching entry and does nothing when none matches.
        MailList.Remove(removeItem);
    }
}
