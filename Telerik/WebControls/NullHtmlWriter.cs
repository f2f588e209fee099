/*
 * An HTML writer whose character-array Write overload discards its input instead of writing it.
 */
namespace Telerik.WebControls
{
    using System.Web.UI;

    internal sealed class NullHtmlWriter : HtmlTextWriter
    {
        public NullHtmlWriter() : base(new System.IO.StringWriter())
        {
        }

        public override void Write(char[] buffer, int offset, int length)
        {
        }
    }
}
