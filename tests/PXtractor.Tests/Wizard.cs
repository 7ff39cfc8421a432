using System.Reflection;
using System.Windows.Forms;
using SSO_Extract;

namespace PXtractor.Tests;

/// <summary>
/// Drives Form1 through its controls as a user would, pumping its messages while it works.
/// </summary>
internal sealed class Wizard : IDisposable
{
    public readonly Form1 Form = new();

    public Wizard() => Form.Show();

    public T Get<T>(string name) where T : Control => (T)Form.Controls.Find(name, true).Single();

    /// <summary>The page in front: the first panel of the flow layout.</summary>
    public string Page => Get<FlowLayoutPanel>("flowLayoutPanel1").Controls[0].Name;

    public void Click(string button)
    {
        Get<Button>(button).PerformClick();
        Application.DoEvents();
    }

    // A LinkLabel has no PerformClick: raise its click as the control does.
    public void ClickLink(string link)
    {
        var label = Get<LinkLabel>(link);
        typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(label, new object[] { new LinkLabelLinkClickedEventArgs(label.Links[0]) });
    }

    public void Check(string radio) => Get<RadioButton>(radio).Checked = true;

    public T Field<T>(string name) => (T)typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)!.GetValue(Form)!;

    public void WaitFor(Func<bool> condition)
    {
        var until = DateTime.Now.AddSeconds(30);
        while (!condition())
        {
            if (DateTime.Now > until)
                throw new TimeoutException($"Still on {Page}.");
            Application.DoEvents();
            Thread.Sleep(20);
        }
    }

    /// <summary>Custom folder → intro → (layout) → destination, in raw or converting mode.</summary>
    public void ToDestination(string source, int type, bool raw)
    {
        Click("buttonWelcomeNext");
        ClickLink("linkGameMissing");
        Get<TextBox>("textBoxSourcePath").Text = source;
        Get<ComboBox>("comboSourceType").SelectedIndex = type;
        Click("buttonFoldersNext");
        Check(raw ? "radioExtractAllResources" : "radioConvertModels");
        Click("buttonNextIntro");
        if (raw)
            Click("buttonRawOptionsNext");
    }

    public void Dispose() => Form.Dispose();
}
