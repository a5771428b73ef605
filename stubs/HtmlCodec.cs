// Stand-in for OWASP ESAPI for .NET's HtmlCodec (no package registry serves that library): the one
// member the pages call. Encode escapes &, <, >, " and ' and leaves every other character as it is,
// so letters such as ê stay letters (the pages call ToUpper() on what it gives back).
namespace Owasp.Esapi.Codecs
{
    public class HtmlCodec
    {
        public string Encode(string input)
        {
            return input.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&#39;");
        }
    }
}
