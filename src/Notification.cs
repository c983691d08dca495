/*
 * Holds a notification's fields as settable properties, with a one-line text form and an emptiness
 * check.
 */
using System;

public class Notification
{
    public Notification() { }
    public int id { get; set; }
    public string title { get; set; }
    public string message { get; set; }
    public string tag { get; set; }
    public System.DateTime date { get; set; }
    public string sysName { get; set; }
    public string name { get; set; }

    public override string ToString()
    {
        return string.Format("[Notification id:{0} title:{1} message:{2} tag:{3} date:{4}, sysName:{5}, name:{6}]", new object[] { id, title, message, tag, date, sysName, name });
    }

    /// <summary>
    /// Counts as empty when title or message is null or empty. The other fields are not checked.
    /// </summary>
    public bool isEmpty() { return string.IsNullOrEmpty(title) || string.IsNullOrEmpty(message); }
}
