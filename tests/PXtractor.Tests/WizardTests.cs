/*
 * Drives the extractor's wizard form through its pages and checks what each page shows and does.
 * The static constructor points Mono's registry at a folder of its own and fills it with install
 * keys before any test runs, so every test sees the same game list. Each test builds a fresh
 * Wizard, clicks its way to a page, and asserts on named controls or fields. Extraction runs end
 * by waiting for the results page, because the run finishes while the test keeps polling.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using PXtractorLibrary;
using Xunit;
using static PXtractor.Tests.Samples;

namespace PXtractor.Tests;

/// <summary>
/// Runs under an X display (xvfb-run), with a registry folder of its own.
/// </summary>
public class WizardTests
{
    /// <summary>
    /// Entries go under the 32-bit uninstall key, each subkey named by a GUID and read through its
    /// InstallLocation value.
    /// </summary>
    private const string Uninstall = @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\";
    /// <summary>
    /// Every install folder, and the registry store itself, lives under this one folder.
    /// </summary>
    private static readonly string Installs = Runs.NewFolder();

    static WizardTests()
    {
        // This must be set before the first Registry call, since Mono picks its registry store
        // from this variable; here that call is the first SetKey below.
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Installs, "registry"));
        // The first four data.csa keys Form1 probes: named, with an icon; no DisplayName; no
        // data.csa; folder missing. The first .sli key: an .sli install, listed by its default name.
        var one = Install("one", "data.csa");
        SetKey("{D69A5D3F-3837-4409-8AAD-CB5C7D33F13F}", one, ("DisplayName", "My Stable"));
        using (var bitmap = new Bitmap(16, 16))
        using (var icon = Icon.FromHandle(bitmap.GetHicon()))
        using (var file = File.Create(Path.Combine(one, "game.ico")))
            icon.Save(file);
        SetKey("{6DD86DE9-1AE7-41B0-9326-1A90E32BAE88}", Install("two", "data.csa"), ("ShortcutName", "Second"));
        SetKey("{5D2DC067-CE89-49B9-B250-96F9BA3937D4}", Install("three", "other.bin"));
        SetKey("{A8522694-A08C-4844-872B-F69A175EF59C}", Path.Combine(Installs, "gone"));
        SetKey("{73B3C57B-3ED7-40DB-A554-32EB5D35F84E}", Install("sli", "Data/Library.sli"));
    }

    /// <summary>
    /// Creates the install folder and any subfolders the file's relative path needs, for example
    /// "Data" for "Data/Library.sli", then writes a four-byte file there.
    /// </summary>
    private static string Install(string name, string file)
    {
        var folder = Path.Combine(Installs, name);
        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, file))!);
        File.WriteAllBytes(Path.Combine(folder, file), new byte[] { 0, 0, 0, 0 });
        return folder;
    }

    /// <summary>
    /// InstallLocation is always written; any extra name and value pairs go under the same key.
    /// </summary>
    private static void SetKey(string key, string location, params (string Name, string Value)[] values)
    {
        Registry.SetValue(Uninstall + key, "InstallLocation", location);
        foreach (var (name, value) in values)
            Registry.SetValue(Uninstall + key, name, value);
    }

    [Fact]
    public void Game_list_comes_from_the_registry_and_next_derives_the_source()
    {
        using var wizard = new Wizard();
        Assert.Equal("panelWelcome", wizard.Page);

        wizard.Click("buttonWelcomeNext");
        var list = wizard.Get<ListView>("listViewGames");

        Assert.Equal("panelGameSelect", wizard.Page);
        // Only three of the five keys are listed: "three" lacks data.csa and "gone" has no folder.
        // "Second" comes from ShortcutName, because that key has no DisplayName.
        Assert.Equal(new[] { "My Stable", "Second", "Starshine Episode 1" }, list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
        Assert.Equal(Path.Combine(Installs, "one"), list.Items[0].SubItems[1].Text);
        // Only the first install has game.ico, so it gets image 0 while the second has none (-1).
        Assert.Equal((0, -1), (list.Items[0].ImageIndex, list.Items[1].ImageIndex));
        // Next stays disabled until a game is selected.
        Assert.False(wizard.Get<Button>("buttonGameSelectNext").Enabled);

        list.Items[2].Selected = true;
        wizard.Click("buttonGameSelectNext");

        Assert.Equal("panelIntro", wizard.Page);
        // For the .sli install the source becomes the folder that holds Library.sli, not the
        // install root.
        Assert.Equal(Path.Combine(Installs, "sli") + "/Data", wizard.Field<string>("selectedSourcePath"));
    }

    [Fact]
    public void Pages_go_forward_and_back_as_the_mode_says()
    {
        var source = Runs.NewFolder();
        WriteCsaV1(Path.Combine(source, "data.csa"));
        using var wizard = new Wizard();

        wizard.ToDestination(source, 1, raw: true);
        Assert.Equal("panelChooseDestinationFolder", wizard.Page);
        // In raw mode the destination page steps back through the raw options page.
        wizard.Click("buttonDestinationBack");
        Assert.Equal("panelRawOptions", wizard.Page);
        wizard.Click("buttonRawOptionsBack");
        Assert.Equal("panelIntro", wizard.Page);
        // Model conversion skips the raw options page, so Next and Back go straight between intro
        // and destination.
        wizard.Check("radioConvertModels");
        wizard.Click("buttonNextIntro");
        Assert.Equal("panelChooseDestinationFolder", wizard.Page);
        wizard.Click("buttonDestinationBack");
        wizard.Click("buttonBackIntro");
        Assert.Equal("panelChooseCustomSourceFolder", wizard.Page);
        // Browse from a folder that is gone, and cancel the dialog.
        wizard.Get<TextBox>("textBoxSourcePath").Text = Path.Combine(Installs, "gone");
        // A Forms timer ticks on the UI thread while the modal folder dialog runs its own message
        // loop. After 300 ms it cancels every open form other than the wizard, so the click
        // returns.
        using (var cancel = new System.Windows.Forms.Timer { Interval = 300 })
        {
            cancel.Tick += (_, _) => Application.OpenForms.Cast<Form>().Where(f => f != wizard.Form).ToList().ForEach(f => f.DialogResult = DialogResult.Cancel);
            cancel.Start();
            wizard.Click("chooseSourcePath");
        }
        // A cancelled browse leaves the source type unselected.
        Assert.Equal(-1, wizard.Get<ComboBox>("comboSourceType").SelectedIndex);
        wizard.Click("buttonFoldersBack");
        Assert.Equal("panelGameSelect", wizard.Page);
        wizard.Click("buttonGameSelectBack");
        Assert.Equal("panelWelcome", wizard.Page);
    }

    [Fact]
    public void Default_destination_is_offered_and_created()
    {
        var source = Runs.NewFolder();
        WriteCsaV1(Path.Combine(source, "data.csa"), ("a.bin", new byte[] { 1 }));
        using var wizard = new Wizard();

        wizard.ToDestination(source, 1, raw: true);
        var destination = wizard.Get<TextBox>("textBoxDestinationPath").Text;
        try
        {
            // The offered default lies under My Documents, so the finally block below deletes it.
            Assert.StartsWith(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "SSO Extract", "Files extracted "), destination);
            wizard.Click("buttonDestinationNext");
            wizard.WaitFor(() => wizard.Page == "panelResults");
            Assert.True(File.Exists(Path.Combine(destination, "a.bin")));
        }
        finally
        {
            Directory.Delete(destination, true);
        }
    }

    [Fact]
    public void Finished_run_shows_the_summary_and_hands_the_log_to_explorer()
    {
        var source = Runs.NewFolder();
        WriteCsaV3(Path.Combine(source, "p_0.csaheader"), ("wood.pte", new TextureResourceWriter().ToMemory(Texture("wood", Dds))), ("bad.pmt", new byte[] { 1 }));
        var shown = Path.Combine(Runs.NewFolder(), "shown.txt");
        var bin = Runs.NewFolder();
        // A fake "explorer" script copies the file it is handed to a known path, so the test can
        // read what the link opened.
        File.WriteAllText(Path.Combine(bin, "explorer"), $"#!/bin/sh\ncp \"$*\" '{shown}'\n");
        System.Diagnostics.Process.Start("chmod", $"+x {bin}/explorer")!.WaitForExit();
        // Putting the script folder first on PATH makes it win over any real explorer.
        Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));
        using var wizard = new Wizard();

        wizard.ToDestination(source, 0, raw: false);
        wizard.Get<TextBox>("textBoxDestinationPath").Text = Runs.NewFolder();
        wizard.Click("buttonDestinationNext");
        wizard.WaitFor(() => wizard.Page == "panelResults");

        Assert.Equal("Extraction completed!", wizard.Get<Control>("labelCompletionStatus").Text);
        // The one-byte bad.pmt is counted as a failed material, while the texture converts.
        Assert.Equal("1 textures converted, 0 failed.\n\n1 materials failed.", wizard.Get<Control>("labelResultSummary").Text);
        wizard.ClickLink("linkShowLog");
        wizard.WaitFor(() => File.Exists(shown) && File.ReadAllText(shown).Contains("1 textures extracted."));
        wizard.Click("buttonRestart");
        Assert.Equal("panelWelcome", wizard.Page);
        wizard.Click("buttonWelcomeExit");
        // Exit disposes the wizard's form.
        Assert.True(wizard.Form.IsDisposed);
    }

    [Fact]
    public void Cancel_ends_on_the_cancelled_page()
    {
        var source = Runs.NewFolder();
        // With 20000 entries the run is still going when Cancel is clicked.
        WriteCsaV3(Path.Combine(source, "p_0.csaheader"), Enumerable.Range(0, 20000).Select(i => ($"{i}.bin", new byte[] { 1 })).ToArray());
        using var wizard = new Wizard();

        wizard.ToDestination(source, 0, raw: true);
        wizard.Get<TextBox>("textBoxDestinationPath").Text = Runs.NewFolder();
        wizard.Click("buttonDestinationNext");
        // Clicking Cancel only after progress shows "/20000)" means the run is cancelled mid-way,
        // not before it starts.
        wizard.WaitFor(() => wizard.Get<Control>("StatusText1").Text.Contains("/20000)"));
        wizard.Click("buttonCancel");
        wizard.WaitFor(() => wizard.Page == "panelResults");

        Assert.Equal("Extraction cancelled!", wizard.Get<Control>("labelCompletionStatus").Text);
    }
}
