using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Windows.Services.Store;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Opens MainForm as src/Program.cs creates it and drives it: private members through reflection,
/// and each dialog it opens answered in turn by a timer that ticks in the dialogs' modal loops.
/// </summary>
public abstract class Ui : IDisposable {
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
    private readonly StoreAppLicense unpaid = StoreContext.AppLicense;
    private readonly Queue<string> answers = new Queue<string>();
    private readonly HashSet<Form> answered = new HashSet<Form>();
    private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
    protected readonly List<string> Messages = new List<string>();
    protected readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
    protected MainForm Form;

    protected Ui() {
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        timer.Tick += (sender, e) => AnswerDialogs();
        timer.Start();
    }

    /// <summary>
    /// Shows the window and waits for its startup checks. laidOut points the paths that
    /// InitializeApp set at the stand-in Demucs, Debian's ffmpeg and a model folder; licensed sets
    /// the Store stand-in to a trial that has not run out.
    /// </summary>
    protected MainForm Open(bool laidOut = true, bool licensed = true) {
        if (licensed) StoreContext.AppLicense = new StoreAppLicense { IsTrial = true, ExpirationDate = DateTimeOffset.Now.AddDays(30) };
        Form = new MainForm();
        if (laidOut) {
            Set("demucsPath", Path.Combine(Repository(), "stubs", "demucs"));
            Set("ffmpegPath", "/usr/bin/ffmpeg");
            Set("modelsPath", Directory.CreateDirectory(Path.Combine(Folder, "models")).FullName);
        }
        Form.Show();
        Pump(() => Get("_storeContext") != null || Messages.Count > 0 || !Form.Visible);
        Pump(300);
        return Form;
    }

    /// <summary>The next dialogs' answers: a button's text, a file name, or a folder's path.</summary>
    protected void Answer(params string[] texts) {
        foreach (string text in texts) answers.Enqueue(text);
    }

    private void AnswerDialogs() {
        foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList()) {
            if (dialog is MainForm || answered.Contains(dialog) || !dialog.Visible) continue;
            answered.Add(dialog);
            List<Control> controls = dialog.Controls.Cast<Control>().ToList();
            string answer = answers.Count > 0 ? answers.Dequeue() : "OK";
            Button button = controls.OfType<Button>().FirstOrDefault(b => b.Text == answer);
            if (dialog.GetType().Name == "MessageBoxForm") {
                Messages.Add(dialog.GetType().GetField("msgbox_text", Members).GetValue(dialog) as string);
            } else if (button == null && controls.Any(c => c.Text == "File name:")) {
                controls[controls.FindIndex(c => c.Text == "File name:") + 2].Text = answer;
                button = controls.OfType<Button>().First(b => b.Text == "Open");
            } else if (button == null) {
                ((FolderBrowserDialog)dialog.GetType().GetField("owner", Members).GetValue(dialog)).SelectedPath = answer;
                button = controls.OfType<Button>().First(b => b.Text == "OK");
            }
            (button ?? controls.OfType<Button>().First()).PerformClick();
        }
    }

    protected static void Pump(Func<bool> done) {
        var watch = Stopwatch.StartNew();
        while (!done()) {
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(60), "timed out waiting for the window");
            Application.DoEvents();
            Thread.Sleep(20);
        }
    }

    protected static void Pump(int milliseconds) {
        var watch = Stopwatch.StartNew();
        Pump(() => watch.ElapsedMilliseconds >= milliseconds);
    }

    protected object Get(string field) {
        return typeof(MainForm).GetField(field, Members).GetValue(Form);
    }

    protected T Get<T>(string field) {
        return (T)Get(field);
    }

    protected void Set(string field, object value) {
        typeof(MainForm).GetField(field, Members).SetValue(Form, value);
    }

    protected object Call(string method, params object[] arguments) {
        return typeof(MainForm).GetMethod(method, Members).Invoke(Form, arguments);
    }

    /// <summary>Runs an async method of the window to its end, pumping the window meanwhile.</summary>
    protected Task Run(string method, params object[] arguments) {
        var task = (Task)Call(method, arguments);
        Pump(() => task.IsCompleted);
        return task;
    }

    /// <summary>Runs an event handler of the window, as its control would.</summary>
    protected void Click(string handler) {
        Call(handler, null, EventArgs.Empty);
    }

    protected string[] Row(int index) {
        return Get<ListView>("filesListView").Items[index].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();
    }

    /// <summary>Files with some bytes in them, in Folder.</summary>
    protected string[] Files(params string[] names) {
        return names.Select(name => { string path = Path.Combine(Folder, name); File.WriteAllText(path, "not really audio"); return path; }).ToArray();
    }

    /// <summary>Chooses files through 选择文件 and waits for the rows.</summary>
    protected void Choose(params string[] files) {
        Answer(string.Join(" ", files.Select(f => "\"" + f + "\"")));
        Click("btnSelectFile_Click");
        Pump(() => Get<ListView>("filesListView").Items.Count == files.Length && Get<string>("lastOutputDirectory") != "");
    }

    private static string Repository() {
        string directory = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(directory, "Program.csproj"))) directory = Path.GetDirectoryName(directory.TrimEnd('/'));
        return directory;
    }

    public void Dispose() {
        timer.Dispose();
        if (Form != null && !Form.IsDisposed) Form.Dispose();
        StoreContext.AppLicense = unpaid;
        Directory.Delete(Folder, true);
    }
}
