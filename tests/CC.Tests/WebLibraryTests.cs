using Web.NetContent;
using Xunit;

namespace CC.Tests
{
    public class WebLibraryTests
    {
        [Fact]
        public void StripHtmlLeavesTheTextOnly()
        {
            ContentOP co = new ContentOP();
            Assert.Equal("Hi & bye b", co.StripHTML("<script>x()</script><p class=\"a\">Hi &amp; bye</p> &lt;b&gt;"));
        }
    }
}
