/*
 * Drives MainForm through the Ui base class, with one test for each job a user can reach: startup
 * checks, the licence, choosing files or a folder, the output folder, the format, a batch run,
 * playback, the update menu and closing during a batch. A test queues its dialog answers with
 * Answer before the call that opens the dialog, because the timer answers dialogs in turn as they
 * appear. It then pumps messages until the state it expects shows. Messages collects the text of
 * each message box, so its count tells how many were shown.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

/// <summary>One test for each job the window offers.</summary>
public class JobTests : Ui {
    [Fact]
    public void StartWithoutDemucsShowsTheErrorAndDisablesProcessing() {
        // Without laidOut the paths stay as the form sets them under the base directory, so the
        // Demucs check fails; Single also demands exactly one message.
        Open(laidOut: false);
        Assert.Contains(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "demucs", "demucs.exe"), Messages.Single());
        Assert.False(Get<Button>("btnClean").Enabled);
    }

    [Fact]
    public void UnpaidTrialClosesTheWindowOnceTheChecksPass() {
        // The unlicensed trial has no expiration date set, so the window must hide itself without
        // showing any message box.
        Open(licensed: false);
        Pump(() => !Form.Visible);
        Assert.Empty(Messages);
    }

    [Fact]
    public void TrialThatHasNotRunOutKeepsTheWindowOpen() {
        Open();
        // A full second passes first, so a delayed close would already have hidden the window.
        Pump(1000);
        Assert.True(Form.Visible);
        // Each listed control must sit directly on the form, not inside another container.
        foreach (string control in new[] { "btnSelectFile", "btnSelectFolder", "btnClean", "filesListView", "progressBar", "lblStatus", "pathGroupBox", "pictureBoxLogo", "lblDemucs", "formatGroupBox", "menuStrip" }) Assert.Same(Form, Get<Control>(control).Parent);
    }

    [Fact]
    public void ChosenFilesBecomeTheRowsAndSetTheOutputFolder() {
        Open();
        string[] files = Files("a.wav", "b.mp3");
        Choose(files);
        // Row 1 is the second file: its name, its full path, then the pending status text.
        Assert.Equal(new[] { "b.mp3", files[1], "等待处理" }, Row(1));
        // Both files were made in Folder, so the output directory follows the folder of the chosen
        // files.
        Assert.Equal(Folder, Get<string>("lastOutputDirectory"));
        Assert.Equal(Folder, Get<TextBox>("outputPathTextBox").Text);
        Assert.True(Get<Button>("btnClean").Enabled);
    }

    [Fact]
    public void ChosenFolderGivesItsAudioFilesAndOneWithoutNoneChangesNothing() {
        Open();
        string[] files = Files("a.flac", "b.ogg", "notes.txt");
        // The answer is queued before the click, because the folder dialog opens during the
        // handler.
        Answer(Folder);
        Click("btnSelectFolder_Click");
        Pump(() => Get<ListView>("filesListView").Items.Count == 2);
        // Only the two audio files are kept, in the order Files made them; notes.txt is skipped.
        Assert.Equal(files.Take(2), Get<System.Collections.Generic.List<string>>("selectedFiles"));

        // A folder with no audio gives one message and leaves the two earlier rows as they were.
        Answer(Directory.CreateDirectory(Path.Combine(Folder, "empty")).FullName);
        Click("btnSelectFolder_Click");
        Pump(() => Messages.Count == 1);
        Assert.Equal(2, Get<ListView>("filesListView").Items.Count);
    }

    [Fact]
    public void ChangeOutputTakesAWritableFolderAndRefusesOneThatCannotBeWritten() {
        Open();
        Answer(Folder);
        Click("changeOutputButton_Click");
        Pump(() => Get<string>("lastOutputDirectory") == Folder);
        Assert.Equal(Folder, Get<TextBox>("outputPathTextBox").Text);

        // A path beneath a regular file cannot be written, so the refusal clears both the stored
        // directory and the text box instead of keeping Folder.
        Answer(Path.Combine(Files("file")[0], "sub"));
        Click("changeOutputButton_Click");
        Pump(() => Messages.Count == 1);
        Assert.Equal("", Get<string>("lastOutputDirectory"));
        Assert.Equal("", Get<TextBox>("outputPathTextBox").Text);
    }

    [Fact]
    public void EachFormatButtonGivesItsFormat() {
        Open();
        foreach (var (button, format) in new[] { ("rbMP3", ".mp3"), ("rbWAV", ".wav"), ("rbAAC", ".aac") }) {
            Get<RadioButton>(button).Checked = true;
            // The input is .flac, so the result must come from the checked button and not from the
            // input's extension.
            Assert.Equal(format, Call("GetOutputFormat", ".flac"));
        }
        // Each bound may intersect only itself, so no two controls in the format group overlap.
        var places = Get<GroupBox>("formatGroupBox").Controls.Cast<Control>().Select(c => c.Bounds).ToList();
        Assert.All(places, place => Assert.Single(places, other => other.IntersectsWith(place)));
    }

    [Fact]
    public void BatchGivesEachRowAStatusAndSummarisesBothFailures() {
        Open();
        Choose(Files("a.wav", "b.mp3"));
        Click("btnClean_Click");
        // The files hold plain text, so both rows fail and the batch ends with a single summary
        // message.
        Pump(() => Messages.Count == 1 && !Get<bool>("isProcessing"));
        Assert.All(new[] { Row(0), Row(1) }, row => Assert.StartsWith("等待处理 - 错误: ", row[2]));
        Assert.Contains("ffmpeg", Row(0)[2]);
        Assert.Contains("a.wav: ", Messages[0]);
        Assert.Contains("b.mp3: ", Messages[0]);
        // Failed files still count toward the total, giving 2/2.
        Assert.Equal("已完成 2/2 个文件", Get<Label>("lblProgress").Text);
    }

    [Fact]
    public void PlayStartsTheSelectedRowAndASecondClickStopsIt() {
        Open();
        Choose(Files("a.wav"));
        // Play acts on the selected row, so one is selected before the click.
        Get<ListView>("filesListView").Items[0].Selected = true;
        Click("btnPlay_Click");
        Assert.NotNull(Get("soundPlayer"));
        Click("btnPlay_Click");
        // The second click clears soundPlayer back to null, and no error dialog is shown.
        Assert.Null(Get("soundPlayer"));
        Assert.Empty(Messages);
    }

    [Fact]
    public void CheckForUpdatesShowsTheAnswerAndOnlyItsOwnItemStartsIt() {
        Open();
        var strip = Get<MenuStrip>("menuStrip");
        foreach (string item in new[] { "帮助ToolStripMenuItem", "检查更新ToolStripMenuItem" }) {
            // Real mouse move, press and release go through ToolStrip's protected handlers, first
            // on the top item and then on the update item it opens.
            var point = Get<ToolStripMenuItem>(item).Bounds.Location + new System.Drawing.Size(5, 5);
            foreach (string mouse in new[] { "OnMouseMove", "OnMouseDown", "OnMouseUp" }) typeof(ToolStrip).GetMethod(mouse, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(strip, new object[] { new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0) });
            Pump(500);
        }
        Pump(() => Messages.Count > 0);
        // No package updates are reported, so the only message is the up-to-date text.
        Assert.Equal(new[] { "当前已是最新版本。" }, Messages);
    }

    [Fact]
    public void ClosingDuringABatchAsksAndOnlyYesCancelsIt() {
        Open();
        Choose(Files("a.wav", "b.mp3"));
        Click("btnClean_Click");
        // Answering No cancels the close, so the form survives and the batch keeps running.
        Answer("No");
        Form.Close();
        Assert.False(Form.IsDisposed);
        Assert.True(Get<bool>("isProcessing"));

        // Yes lets the close dispose the form, and the batch then stops; the second row keeps its
        // plain pending text, with no error appended.
        Answer("Yes");
        Form.Close();
        Assert.True(Form.IsDisposed);
        Pump(() => !Get<bool>("isProcessing"));
        Assert.Equal("等待处理", Row(1)[2]);
    }
}
