/*
 * Parses JSON from the edit page's form fields into objects. FAQJSONView and ADView give the shape
 * of its FAQ and ad-photo entries.
 */
using System.Web.Script.Serialization;

public static class JSON
{
    public static T parse<T>(string json)
    {
        return new JavaScriptSerializer().Deserialize<T>(json);
    }
}

public class FAQJSONView
{
    public string title { get; set; }
    public string answer { get; set; }
}

public class ADView
{
    public string toolPhotoAddr { get; set; }
}
