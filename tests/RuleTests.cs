/*
 * Calls private helpers of MainForm directly through the reflection helpers in Ui, checking rules
 * that the job tests cannot single out: environment validation, the retry count, process output
 * capture and the write probe. Run pumps the window until the returned Task completes, so a fault
 * can then be read from task.Exception.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

/// <summary>The rules that the jobs rest on, where a fault would slip past the job tests.</summary>
public class RuleTests : Ui {
    [Fact]
    public void ValidateEnvironmentReportsEveryProblemInOneExceptionAndCreatesTheOutputFolder() {
        Open(laidOut: false);
        string input = Path.Combine(Folder, "missing.wav"), output = Path.Combine(Folder, "out");
        // One inner exception must name all four missing paths, and the output folder is still
        // created.
        string message = Run("ValidateEnvironmentAsync", input, output).Exception.InnerException.Message;
        foreach (string path in new[] { input, Get<string>("demucsPath"), Get<string>("ffmpegPath"), Get<string>("modelsPath") }) Assert.Contains(path, message);
        Assert.True(Directory.Exists(output));
    }

    [Fact]
    public void ProcessAudioFileTriesOnePlusMaxRetriesTimesAndRethrowsTheLastAttemptsException() {
        Open();
        string ffmpeg = Path.Combine(Folder, "ffmpeg");
        // The script adds a line to a count file on each run, prints the running total to stderr
        // and always exits 1.
        File.WriteAllText(ffmpeg, "#!/bin/sh\necho run >> \"$0.count\"\necho \"run $(wc -l < \"$0.count\")\" >&2\nexit 1\n");
        Process.Start("chmod", "+x " + ffmpeg).WaitForExit();
        Set("ffmpegPath", ffmpeg);
        // maxRetries 1 means 2 attempts, each with 2 runs, so the count file should end with 4
        // lines.
        Task task = Run("ProcessAudioFile", Files("a.wav")[0], Folder, CancellationToken.None, 1);
        // Each attempt runs ffmpeg twice: once more with the fallback arguments.
        Assert.Equal(4, File.ReadAllLines(ffmpeg + ".count").Length);
        // The message ends with the fourth run's stderr, so the exception comes from the last
        // attempt.
        Assert.EndsWith("run 4\n", task.Exception.InnerException.Message);
    }

    [Fact]
    public void RunProcessReturnsTheExitCodeWithOutputAndErrorText() {
        Open();
        // Type.Missing lets the trailing optional parameter take its default.
        Task task = Run("RunProcessAsync", "/bin/sh", "-c \"echo out; echo err >&2; exit 3\"", Folder, CancellationToken.None, Type.Missing);
        object result = task.GetType().GetProperty("Result").GetValue(task);
        Assert.Equal(3, result.GetType().GetProperty("ExitCode").GetValue(result));
        Assert.Equal("out\n", result.GetType().GetProperty("Output").GetValue(result));
        Assert.Equal("err\n", result.GetType().GetProperty("Error").GetValue(result));
    }

    [Fact]
    public void CanWriteToDirectoryLeavesNoProbeAndAnswersFalseWhereAFileCannotBeWritten() {
        Open();
        string folder = Directory.CreateDirectory(Path.Combine(Folder, "out")).FullName;
        Assert.True(((Task<bool>)Run("CanWriteToDirectoryAsync", folder)).Result);
        Assert.Empty(Directory.GetFiles(folder));
        // A directory cannot exist beneath a regular file, so the probe answers false.
        Assert.False(((Task<bool>)Run("CanWriteToDirectoryAsync", Path.Combine(Files("file")[0], "sub"))).Result);
    }
}
