// Stand-in for OWASP ESAPI for .NET's HtmlCodec (no package registry serves that library): the one
// member the pages call, handing on to System.Web's HTML encoder.
namespace Owasp.Esapi.Codecs
{
    public class HtmlCodec
    {
        public string Encode(string input)
        {
            return System.Web.HttpUtility.HtmlEncode(input);
        }
    }
}
