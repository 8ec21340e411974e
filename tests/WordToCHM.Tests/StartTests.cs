using System.Windows.Forms;
using Xunit;

namespace WordToCHM.Tests
{
    [Collection("Program")]
    public class StartTests
    {
        [Fact]
        public void MainWindowOpensInEnglishAndUnregistered()
        {
            Default form = Gui.OpenMain();
            try
            {
                Assert.Equal("Contoso Word to CHM(" + About.Version + ") [Unregistered]", form.Text);
                Assert.Equal("Generate", Gui.Find<Button>(form, "btnGenerate").Text);
            }
            finally { Gui.Close(form); }
        }
    }
}
