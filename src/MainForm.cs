/*
 * Removes vocals from audio files in batches by driving two command-line tools, Demucs and ffmpeg,
 * found beside the executable. Picking files or a folder fills selectedFiles and the list view row
 * for row. The start button then walks that list, sending each file through ProcessAudioFile for
 * retries and ProcessSingleFileAsync for the work: validate, convert to a temporary WAV, run
 * Demucs into the output folder, then copy or re-encode to the chosen format. Every child process
 * goes through RunProcessAsync. One CancellationTokenSource exists only while a batch runs, and it
 * is cancelled if the user confirms closing mid-batch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Windows.Services.Store;

public sealed partial class MainForm : Form {
    /// <summary>
    /// Set by InitializeApp to fixed paths under the application's base directory, and checked with
    /// File.Exists or Directory.Exists again before use, since the files can disappear after
    /// startup.
    /// </summary>
    private string demucsPath;
    private string ffmpegPath;
    private string modelsPath;
    /// <summary>
    /// The current selection in list order. SetSelectedFilesAsync replaces it wholesale, and index
    /// i here matches row i of filesListView, which btnClean_Click and btnPlay_Click rely on.
    /// </summary>
    private List<string> selectedFiles = new List<string>();
    /// <summary>
    /// True only while btnClean_Click runs a batch. It blocks a second batch from starting and
    /// makes closing the form ask for confirmation.
    /// </summary>
    private bool isProcessing = false;
    /// <summary>
    /// Exists only during a batch: it is created when processing starts and is disposed and set to
    /// null in that handler's finally block, hence the null-conditional calls.
    /// </summary>
    private System.Threading.CancellationTokenSource cancellationTokenSource;
    /// <summary>
    /// Empty means no output folder is set, and btnClean_Click refuses to start in that case. It is
    /// filled by the folder chooser or by the first selected file's folder, in both cases only
    /// after a write probe succeeds.
    /// </summary>
    private string lastOutputDirectory = string.Empty;
    /// <summary>
    /// Stays null until InitializeTrial runs on a pool thread. The update menu item falls back to
    /// StoreContext.GetDefault while it is null.
    /// </summary>
    private StoreContext _storeContext = null;
    /// <summary>
    /// Non-null means a clip is playing; btnPlay_Click uses this as its toggle state.
    /// </summary>
    private System.Media.SoundPlayer soundPlayer;
    /// <summary>
    /// Lowercase extensions shared by the file dialog filter and the folder scan, which lowercases
    /// each found extension before comparing.
    /// </summary>
    private static readonly string[] AudioExtensions = { ".mp3", ".wav", ".flac", ".m4a", ".aac", ".ogg" };

    public MainForm() {
        InitializeComponent();
        // Only computes tool paths and hooks Shown; the file checks wait until the window appears.
        InitializeApp();
    }

    /// <summary>
    /// While a batch runs, No keeps the form open. Yes cancels the token, which makes
    /// RunProcessAsync kill any running child process before the form closes.
    /// </summary>
    protected override void OnFormClosing(FormClosingEventArgs e) {
        if (isProcessing) {
            if (MessageBox.Show(StringTable.Get(-1369436815), StringTable.Get(-1369436751), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No) {
                e.Cancel = true;
            } else {
                cancellationTokenSource?.Cancel();
            }
        }
        base.OnFormClosing(e);
    }

    /// <summary>
    /// Checks run in the order Demucs, models, ffmpeg. The first two are fatal: they return early
    /// with the start button disabled, which also skips the trial check. A missing ffmpeg only
    /// warns, because ProcessSingleFileAsync reports it again per file.
    /// </summary>
    private async void RunStartupChecks() {
        try {
            if (!File.Exists(demucsPath)) {
                MessageBox.Show(StringTable.Get(-1369438846) + demucsPath + StringTable.Get(-1369438786), StringTable.Get(-1369437682), MessageBoxButtons.OK, MessageBoxIcon.Error);
                btnClean.Enabled = false;
                return;
            }
            if (!Directory.Exists(modelsPath)) {
                MessageBox.Show(StringTable.Get(-1369437671) + modelsPath + StringTable.Get(-1369437644), StringTable.Get(-1369437566), MessageBoxButtons.OK, MessageBoxIcon.Error);
                btnClean.Enabled = false;
                return;
            }
            if (!File.Exists(ffmpegPath)) {
                MessageBox.Show(StringTable.Get(-1369437524) + ffmpegPath + StringTable.Get(-1369437520), StringTable.Get(-1369437444), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Fire-and-forget on the thread pool. InitializeTrial swallows its own exceptions, and
            // nothing awaits this task.
            _ = Task.Run(InitializeTrial);
            UpdateButtonStates();
        } catch (Exception ex) {
            MessageBox.Show(StringTable.Get(-1369437426) + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Runs the batch one file at a time on the UI thread, with one await per file. All input
    /// controls except the output-folder button are disabled until the finally block.
    /// </summary>
    private async void btnClean_Click(object sender, EventArgs e) {
        // Guards against an empty selection and against re-entry from a second click.
        if (selectedFiles.Count == 0 || isProcessing) return;
        if (string.IsNullOrEmpty(lastOutputDirectory)) {
             MessageBox.Show("输出目录未设置。请重新选择文件进行处理。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        if (!File.Exists(demucsPath)) { MessageBox.Show(StringTable.Get(-1369439242), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error); return; }
        if (!Directory.Exists(modelsPath)) { MessageBox.Show(StringTable.Get(-1369440216), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error); return; }

        isProcessing = true; btnClean.Enabled = false; btnSelectFile.Enabled = false; btnSelectFolder.Enabled = false; btnPlay.Enabled = false;
        cancellationTokenSource = new System.Threading.CancellationTokenSource();
        try {
            // Progress counts whole files: Maximum is the file count, and the bar is set to i
            // before file i and to i + 1 after it. With 3 files all done it ends at 3, which the
            // finally block reports as 3/3. A cancelled batch stops at the number of files
            // finished.
            progressBar.Maximum = selectedFiles.Count; progressBar.Value = 0; progressBar.Style = ProgressBarStyle.Continuous;
            int successCount = 0, failCount = 0; 
            // Snapshot of the output folder, because the change-output button stays enabled during
            // a batch. Every file in this run, and the summary, use this value even if
            // lastOutputDirectory changes.
            string savedOutputDirectory = lastOutputDirectory; 
            List<string> failedFilesDetails = new List<string>(); 

            for (int i = 0; i < selectedFiles.Count; i++) {
                // Cancellation is checked only between files. A file in progress stops through the
                // token passed down to the child processes.
                if (cancellationTokenSource.IsCancellationRequested) break;
                string filePath = selectedFiles[i];
                string fileName = Path.GetFileName(filePath);
                // Row i is updated because the list rows match selectedFiles by index.
                // Application.DoEvents processes pending messages so the new status paints before
                // the await.
                filesListView.Items[i].SubItems[2].Text = "处理中..."; lblProgress.Text = $"正在处理 {i + 1}/{selectedFiles.Count}: {fileName}"; progressBar.Value = i; Application.DoEvents();
                try {
                    // Passing 2 as maxRetries gives each file up to three attempts.
                    string resultFile = await ProcessAudioFile(filePath, savedOutputDirectory, cancellationTokenSource.Token, 2);
                    // A file counts as done only if a path came back and that file exists on disk.
                    if (resultFile != null && File.Exists(resultFile)) { filesListView.Items[i].SubItems[2].Text = "已完成"; successCount++; System.Media.SystemSounds.Beep.Play(); }
                    else { filesListView.Items[i].SubItems[2].Text = "处理失败"; failCount++; failedFilesDetails.Add($"{fileName} (处理未生成有效输出)"); }
                } catch (Exception ex) { string detailedError = GetDetailedErrorMessage(ex, filePath); filesListView.Items[i].SubItems[2].Text = "等待处理 - 错误: " + ex.Message; failCount++; failedFilesDetails.Add($"{fileName}: {detailedError}"); }
                progressBar.Value = i + 1; Application.DoEvents();
            }

            string summaryMessage = $"{StringTable.Get(-1369440011)}{StringTable.Get(-1369439977)}{successCount}{StringTable.Get(-1369439961)}{StringTable.Get(-1369439943)}{failCount}{StringTable.Get(-1369439926)}{StringTable.Get(-1369439909)}{savedOutputDirectory}";
            // At most five failure details are added. With 8 failures the text shows 5 of 8,
            // followed by the first five entries in list order.
            if (failCount > 0 && failedFilesDetails.Count > 0) { summaryMessage += $"{StringTable.Get(-1369439875)}{Math.Min(5, failedFilesDetails.Count)}{StringTable.Get(-1369439869)}{failedFilesDetails.Count}{StringTable.Get(-1369439848)}"; foreach (var detail in failedFilesDetails.Take(5)) { summaryMessage += StringTable.Get(-1369439826) + detail + StringTable.Get(-1369439837); } }
            MessageBox.Show(summaryMessage, "处理结果", MessageBoxButtons.OK, failCount > 0 ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
            // Offers to open the folder only when at least one file succeeded, and starts Explorer
            // only if the folder still exists.
            if (successCount > 0 && !string.IsNullOrEmpty(savedOutputDirectory)) { if (MessageBox.Show("处理完成，是否打开输出文件夹？", "打开输出", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) { if (Directory.Exists(savedOutputDirectory)) Process.Start("explorer.exe", savedOutputDirectory); } }
        } catch (Exception ex) { MessageBox.Show("处理过程中发生未捕获错误: " + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        finally { isProcessing = false; btnClean.Enabled = selectedFiles.Count > 0 && File.Exists(demucsPath) && Directory.Exists(modelsPath); btnSelectFile.Enabled = true; btnSelectFolder.Enabled = true; btnPlay.Enabled = true; lblProgress.Text = $"已完成 {progressBar.Value}/{selectedFiles.Count} 个文件"; cancellationTokenSource?.Dispose(); cancellationTokenSource = null; }
    }

    /// <summary>
    /// Runs ProcessSingleFileAsync up to maxRetries + 1 times, waiting 1000 ms times the attempt
    /// number before each retry; with maxRetries 2 the waits are 0, 1000 and 2000 ms. The filter
    /// drops exceptions from earlier attempts, while an exception on the last attempt reaches the
    /// caller. Returns null if no attempt produced a path.
    /// </summary>
    private async Task<string> ProcessAudioFile(string inputFilePath, string finalOutputDir, System.Threading.CancellationToken token, int maxRetries) {
        for (int attempt = 0; attempt <= maxRetries; attempt++) {
            try {
                if (attempt > 0) await Task.Delay(1000 * attempt, token);
                string resultFile = await ProcessSingleFileAsync(inputFilePath, finalOutputDir, token);
                if (resultFile != null) return resultFile;
            } catch (Exception) when (attempt < maxRetries) {
            }
        }
        return null;
    }

    /// <summary>
    /// Turns one input into one output file in finalOutputDir. It validates, converts the input to
    /// a temporary WAV, runs Demucs on it into finalOutputDir, locates the separated file, then
    /// produces the target format from it. The separated file is deleted once the result exists,
    /// and the temporary WAV is deleted in finally whether or not a step threw.
    /// </summary>
    private async Task<string> ProcessSingleFileAsync(string inputFilePath, string finalOutputDir, System.Threading.CancellationToken token) {
        string originalFileName = Path.GetFileNameWithoutExtension(inputFilePath);
        // Lowercased so that comparisons with the selected target extension also match inputs such
        // as .MP3.
        string inputExtension = Path.GetExtension(inputFilePath).ToLower();
        string tempInputWav = string.Empty;
        bool tempInputCreated = false;

        try {
            // Throws a single exception listing every problem found, before any temporary file is
            // made.
            await ValidateEnvironmentAsync(inputFilePath, finalOutputDir);
            // A fresh GUID prefix keeps temporary names apart when the same file name appears
            // twice or a run repeats.
            tempInputWav = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}{StringTable.Get(-1369437423)}{originalFileName}{StringTable.Get(-1369437399)}");
            // Set before the file exists. The finally block still checks File.Exists, so a failed
            // conversion leaves nothing to delete.
            tempInputCreated = true;
            if (!File.Exists(ffmpegPath)) throw new Exception(StringTable.Get(-1369437387) + inputExtension + StringTable.Get(-1369437331));
            // Clears any file already at the temporary path, so the existence check after
            // conversion reflects this run only.
            CleanupTempFiles(tempInputWav);
            await ConvertToWavAsync(inputFilePath, tempInputWav, token);
            if (!File.Exists(tempInputWav)) throw new Exception(StringTable.Get(-1369437314) + tempInputWav + StringTable.Get(-1369437312));

            string demucsArguments = $"{StringTable.Get(-1369437267)}{tempInputWav}{StringTable.Get(-1369437275)}{modelsPath}{StringTable.Get(-1369437261)}{finalOutputDir}{StringTable.Get(-1369437267)}";
            // Separating a full song takes minutes without a fast GPU, so Demucs has no time limit.
            CommandResult demucsResult = await RunProcessAsync(demucsPath, demucsArguments, GetWorkingDirectory(), token, System.Threading.Timeout.Infinite);
            if (demucsResult.ExitCode != 0) {
                string errorMessage = ExtractErrorMessage(demucsResult.Output, demucsResult.Error);
                throw new Exception(StringTable.Get(-1369437220) + errorMessage);
            }

            // Looks for the expected name in the output folder first. If it is absent,
            // FindSeparatedFile searches the whole folder tree for a name containing the temporary
            // WAV's base name, which includes the GUID.
            string separatedFile = Path.Combine(finalOutputDir, originalFileName + StringTable.Get(-1369437195));
            if (!File.Exists(separatedFile)) separatedFile = FindSeparatedFile(tempInputWav, finalOutputDir);
            if (string.IsNullOrEmpty(separatedFile) || !File.Exists(separatedFile)) throw new Exception(StringTable.Get(-1369438205) + finalOutputDir);

            // The branches below are tried in order. The copy branches keep an existing output
            // file rather than overwrite it, and every branch deletes the separated file before
            // returning the final path.
            string targetFormat = GetOutputFormat(inputExtension);
            if (targetFormat == StringTable.Get(-1369438148)) {
                string wavOutput = Path.Combine(finalOutputDir, originalFileName + StringTable.Get(-1369438159));
                if (!File.Exists(wavOutput)) File.Copy(separatedFile, wavOutput, true);
                CleanupTempFiles(separatedFile);
                return wavOutput;
            }
            // Re-encodes to the input's own extension when that is the target, with the codec
            // chosen by GetCodecArguments.
            if (targetFormat == inputExtension && inputExtension != StringTable.Get(-1369438148)) {
                string convertedOutput = Path.Combine(finalOutputDir, originalFileName + StringTable.Get(-1369438114) + inputExtension);
                await ConvertToFormatAsync(separatedFile, convertedOutput, inputExtension, token);
                CleanupTempFiles(separatedFile);
                return convertedOutput;
            }
            if (targetFormat == StringTable.Get(-1369438097) && inputExtension != StringTable.Get(-1369438097)) {
                string convertedOutput = Path.Combine(finalOutputDir, originalFileName + StringTable.Get(-1369438108));
                await ConvertToFormatAsync(separatedFile, convertedOutput, StringTable.Get(-1369438097), token);
                CleanupTempFiles(separatedFile);
                return convertedOutput;
            }
            // Any other target falls back to a copy of the separated file, using the same name
            // pattern as the first branch.
            string fallbackOutput = Path.Combine(finalOutputDir, originalFileName + StringTable.Get(-1369438159));
            if (!File.Exists(fallbackOutput)) File.Copy(separatedFile, fallbackOutput, true);
            CleanupTempFiles(separatedFile);
            return fallbackOutput;
        } finally {
            if (tempInputCreated && !string.IsNullOrEmpty(tempInputWav) && File.Exists(tempInputWav)) CleanupTempFiles(tempInputWav);
        }
    }

    /// <summary>
    /// A folder is accepted only if a probe file can be written there. On failure the setting is
    /// cleared, so btnClean_Click refuses to start until a writable folder is chosen or one is
    /// taken from a new selection.
    /// </summary>
    private async void changeOutputButton_Click(object sender, EventArgs e) {
        try {
            using (var dialog = new FolderBrowserDialog()) {
                dialog.Description = "选择新的音频输出目录";
                dialog.ShowNewFolderButton = true;
                // The dialog always opens at the desktop, not at the current output folder.
                dialog.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                if (dialog.ShowDialog() == DialogResult.OK) {
                    string selectedPath = dialog.SelectedPath;
                    if (!await CanWriteToDirectoryAsync(selectedPath)) {
                        MessageBox.Show($"警告：选择的输出目录 '{selectedPath}' 不是应用程序可访问的目录。请确保应用程序拥有对此目录的写入权限。", "目录访问警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        lastOutputDirectory = string.Empty;
                        outputPathTextBox.Text = string.Empty;
                        return;
                    }
                    lastOutputDirectory = selectedPath;
                    outputPathTextBox.Text = lastOutputDirectory;
                }
            }
        } catch (Exception ex) {
            MessageBox.Show(StringTable.Get(-1369439350) + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Both streams are read through events rather than ReadToEnd, so a child that fills one pipe
    /// cannot block on it. The process is killed and an exception thrown if it runs past
    /// timeoutMilliseconds (120000 ms, 2 minutes, unless the caller gives another). It is also
    /// killed when the token is cancelled.
    /// </summary>
    private static async Task<CommandResult> RunProcessAsync(string exePath, string arguments, string workingDirectory, System.Threading.CancellationToken token, int timeoutMilliseconds = 120000) {
        // UseShellExecute must be false for stream redirection. Both streams are decoded as UTF-8.
        var processStartInfo = new ProcessStartInfo { FileName = exePath, Arguments = arguments, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, CreateNoWindow = true, WindowStyle = ProcessWindowStyle.Hidden, StandardOutputEncoding = Encoding.UTF8, StandardErrorEncoding = Encoding.UTF8, WorkingDirectory = workingDirectory };
        var outputBuilder = new StringBuilder(); var errorBuilder = new StringBuilder();
        using Process process = new Process { StartInfo = processStartInfo, EnableRaisingEvents = true };
        // A null Data marks the end of that stream and is skipped.
        void OnOutputDataReceived(object sender, DataReceivedEventArgs e) { if (e.Data != null) outputBuilder.AppendLine(e.Data); }
        void OnErrorDataReceived(object sender, DataReceivedEventArgs e) { if (e.Data != null) errorBuilder.AppendLine(e.Data); }
        process.OutputDataReceived += OnOutputDataReceived; process.ErrorDataReceived += OnErrorDataReceived;
        if (!process.Start()) throw new Exception($"Failed to start process: {exePath}");
        process.BeginOutputReadLine(); process.BeginErrorReadLine();
        // Kills the child on cancellation; the empty catch covers a process that has already
        // exited. The registration is disposed when the method ends, so later cancellations no
        // longer touch this process.
        using var killOnCancel = token.Register(() => { try { process.Kill(); } catch { } });
        // A cancelled token kills the child, which ends the wait. Otherwise the wait lasts until
        // the child exits or the time limit passes.
        bool exited = await Task.Run(() => process.WaitForExit(timeoutMilliseconds), token);
        // On timeout the child is killed before the exception is thrown, so no process is left
        // running.
        if (!exited) { process.Kill(); throw new Exception(StringTable.Get(-1369438063) + exePath); }
        await Task.Delay(1000, token); // Allow output flush
        return new CommandResult { ExitCode = process.ExitCode, Output = outputBuilder.ToString(), Error = errorBuilder.ToString() };
    }

    /// <summary>
    /// Converts any input to WAV with ffmpeg, trying a second argument set when the first exits
    /// non-zero. Only a second failure throws, and it carries ffmpeg's error text. Success also
    /// requires the output file to exist.
    /// </summary>
    private async Task ConvertToWavAsync(string inputFilePath, string outputFile, System.Threading.CancellationToken token) {
        if (!File.Exists(ffmpegPath)) throw new Exception(StringTable.Get(-1369438294) + ffmpegPath);
        string arguments = $"{StringTable.Get(-1369438269)}{inputFilePath}{StringTable.Get(-1369439131)}{outputFile}{StringTable.Get(-1369438224)}";
        CommandResult result = await RunProcessAsync(ffmpegPath, arguments, GetWorkingDirectory(), token);
        if (result.ExitCode != 0) {
            string fallbackArguments = $"{StringTable.Get(-1369438269)}{inputFilePath}{StringTable.Get(-1369438985)}{outputFile}{StringTable.Get(-1369438224)}";
            result = await RunProcessAsync(ffmpegPath, fallbackArguments, GetWorkingDirectory(), token);
            if (result.ExitCode != 0) throw new Exception(StringTable.Get(-1369439227) + result.Error);
        }
        if (!File.Exists(outputFile)) throw new Exception(StringTable.Get(-1369438959) + outputFile);
    }

    /// <summary>
    /// Follows the same two-attempt pattern as ConvertToWavAsync, with different middle arguments
    /// for each attempt.
    /// </summary>
    private async Task ConvertAudioWithFallbackAsync(string inputFilePath, string outputFile, System.Threading.CancellationToken token) {
        if (!File.Exists(ffmpegPath)) throw new Exception(StringTable.Get(-1369438294) + ffmpegPath);
        string arguments = $"{StringTable.Get(-1369438269)}{inputFilePath}{StringTable.Get(-1369438902)}{outputFile}{StringTable.Get(-1369438224)}";
        CommandResult result = await RunProcessAsync(ffmpegPath, arguments, GetWorkingDirectory(), token);
        if (result.ExitCode != 0) {
            string fallbackArguments = $"{StringTable.Get(-1369438269)}{inputFilePath}{StringTable.Get(-1369438850)}{outputFile}{StringTable.Get(-1369438224)}";
            result = await RunProcessAsync(ffmpegPath, fallbackArguments, GetWorkingDirectory(), token);
            if (result.ExitCode != 0) throw new Exception(StringTable.Get(-1369439227) + result.Error);
        }
        if (!File.Exists(outputFile)) throw new Exception(StringTable.Get(-1369438959) + outputFile);
    }

    /// <summary>
    /// A single ffmpeg run with no fallback; a non-zero exit or a missing output file throws.
    /// </summary>
    private async Task ConvertAudioAsync(string inputFilePath, string outputFile, System.Threading.CancellationToken token) {
        if (!File.Exists(ffmpegPath)) throw new Exception(StringTable.Get(-1369438294) + ffmpegPath);
        string arguments = $"{StringTable.Get(-1369438269)}{inputFilePath}{StringTable.Get(-1369439131)}{outputFile}{StringTable.Get(-1369438224)}";
        CommandResult result = await RunProcessAsync(ffmpegPath, arguments, GetWorkingDirectory(), token);
        if (result.ExitCode != 0) throw new Exception(StringTable.Get(-1369439063) + result.Error);
        if (!File.Exists(outputFile)) throw new Exception(StringTable.Get(-1369439014) + outputFile);
    }

    /// <summary>
    /// Builds one ffmpeg command from the codec for format and the quality combo box text. Any
    /// failure inside, including timeout or cancellation, is rethrown wrapped: the message gets the
    /// format, and the original becomes InnerException, which GetDetailedErrorMessage then appends.
    /// </summary>
    private async Task<string> ConvertToFormatAsync(string inputFilePath, string outputFile, string format, System.Threading.CancellationToken token) {
        if (!File.Exists(ffmpegPath)) throw new Exception(StringTable.Get(-1369438294) + ffmpegPath);
        try {
            // The designer sets no initial selection, so SelectedItem stays null until the user
            // picks a quality, and the string-table default is used until then.
            string quality = cmbQuality.SelectedItem?.ToString() ?? StringTable.Get(-1369438258);
            string codecArguments = GetCodecArguments(format);
            string arguments = $"{StringTable.Get(-1369438269)}{inputFilePath}{StringTable.Get(-1369438248)}{codecArguments}{StringTable.Get(-1369438234)}{quality}{StringTable.Get(-1369438215)}{outputFile}{StringTable.Get(-1369438224)}";
            CommandResult result = await RunProcessAsync(ffmpegPath, arguments, GetWorkingDirectory(), token);
            if (result.ExitCode != 0) throw new Exception(StringTable.Get(-1369439227) + result.Error);
            if (!File.Exists(outputFile)) throw new Exception(StringTable.Get(-1369439196) + outputFile);
            return outputFile;
        } catch (Exception ex) {
            throw new Exception(StringTable.Get(-1369439167) + format + StringTable.Get(-1369440002) + ex.Message, ex);
        }
    }

    /// <summary>
    /// Collects every problem instead of stopping at the first, then throws once. A missing output
    /// folder is created here, and a zero-length input counts as a problem.
    /// </summary>
    private async Task ValidateEnvironmentAsync(string inputFilePath, string finalOutputDir) {
        var problems = new StringBuilder();
        if (!File.Exists(inputFilePath)) {
            problems.AppendLine($"{StringTable.Get(-1369438620)}{inputFilePath}");
        } else {
            try {
                var fileInfo = new FileInfo(inputFilePath);
                if (fileInfo.Length == 0L) problems.AppendLine($"{StringTable.Get(-1369438581)}{inputFilePath}");
            } catch (Exception ex) {
                problems.AppendLine($"{StringTable.Get(-1369438548)}{ex.Message}");
            }
        }
        if (!Directory.Exists(finalOutputDir)) {
            try {
                Directory.CreateDirectory(finalOutputDir);
            } catch (Exception ex) {
                problems.AppendLine($"{StringTable.Get(-1369438543)}{ex.Message}");
            }
        }
        // Checked again after the create attempt. Writing and deleting a probe file shows that the
        // folder accepts writes.
        if (Directory.Exists(finalOutputDir)) {
            try {
                string testFile = Path.Combine(finalOutputDir, $"{StringTable.Get(-1369438506)}{Guid.NewGuid()}{StringTable.Get(-1369438465)}");
                await File.WriteAllTextAsync(testFile, StringTable.Get(-1369438476));
                File.Delete(testFile);
            } catch (Exception ex) {
                problems.AppendLine($"{StringTable.Get(-1369438455)}{ex.Message}");
            }
        }
        if (!File.Exists(demucsPath)) problems.AppendLine($"{StringTable.Get(-1369438420)}{demucsPath}");
        if (!File.Exists(ffmpegPath)) problems.AppendLine($"{StringTable.Get(-1369438369)}{ffmpegPath}");
        if (!Directory.Exists(modelsPath)) problems.AppendLine($"{StringTable.Get(-1369438342)}{modelsPath}");
        if (problems.Length > 0) throw new Exception($"{StringTable.Get(-1369438335)}{problems}");
    }

    /// <summary>
    /// Returns true only when the probe write succeeds; any exception gives false. The finally
    /// block removes the probe if it was created and ignores delete errors, so deletion never
    /// changes the result.
    /// </summary>
    private static async Task<bool> CanWriteToDirectoryAsync(string directoryPath) {
        string testFile = Path.Combine(directoryPath, $"{StringTable.Get(-1369438009)}{Guid.NewGuid()}{StringTable.Get(-1369438465)}");
        try {
            await File.WriteAllTextAsync(testFile, StringTable.Get(-1369438476));
            return true;
        } catch (UnauthorizedAccessException) {
            return false;
        } catch (Exception) {
            return false;
        } finally {
            if (File.Exists(testFile)) {
                try { File.Delete(testFile); } catch { }
            }
        }
    }

    /// <summary>
    /// Holds a child process's exit code and captured text. Output and Error start empty rather
    /// than null.
    /// </summary>
    private sealed class CommandResult {
        public int ExitCode { get; set; }
        public string Output { get; set; } = string.Empty;
        public string Error { get; set; } = string.Empty;
    }

    /// <summary>
    /// Runs on a pool thread through Task.Run, and every exception is swallowed, so a failing
    /// licence lookup stays silent.
    /// </summary>
    private async Task InitializeTrial() {
        try {
            _storeContext = StoreContext.GetDefault();
            await CheckTrialCountdown();
        } catch { }
    }
    /// <summary>
    /// used is the expiry time minus now, so it stays positive while the trial lasts: 2 days left
    /// gives 2, and 0 or less exits the app. Exit goes through Invoke because this runs off the UI
    /// thread. Licences that are not trials skip the check.
    /// </summary>
    private async Task CheckTrialCountdown() {
        try {
            if (_storeContext == null) return;
            StoreAppLicense license = await _storeContext.GetAppLicenseAsync();
            if (license?.IsTrial == true) {
                TimeSpan used = license.ExpirationDate.UtcDateTime - DateTime.UtcNow;
                if (used.TotalDays <= 0) Invoke(new Action(() => Application.Exit()));
            }
        } catch { }
    }

    private void InitializeApp() {
        // Tools are found relative to the application's base directory, not the current directory.
        string appDirectory = GetWorkingDirectory();
        demucsPath = Path.Combine(appDirectory, "demucs", "demucs.exe");
        ffmpegPath = Path.Combine(appDirectory, "ffmpeg", "ffmpeg.exe");
        modelsPath = Path.Combine(appDirectory, "models");
        // The trial check calls Invoke, so the checks wait until the window exists.
        Shown += (sender, e) => RunStartupChecks();
    }

    /// <summary>
    /// Start needs a selection, the Demucs executable, the models folder and no running batch. Play
    /// stays enabled while a clip plays, so the same button can stop it.
    /// </summary>
    private void UpdateButtonStates() {
        btnClean.Enabled = selectedFiles.Count > 0 && File.Exists(demucsPath) && Directory.Exists(modelsPath) && !isProcessing;
        btnPlay.Enabled = filesListView.SelectedItems.Count > 0 || soundPlayer != null;
    }

    /// <summary>
    /// Multi-select with a filter built from AudioExtensions, such as *.mp3;*.wav and so on. An OK
    /// result always holds at least one file, which SetSelectedFilesAsync needs.
    /// </summary>
    private async void btnSelectFile_Click(object sender, EventArgs e) {
        using (var dialog = new OpenFileDialog()) {
            dialog.Title = "选择音频文件";
            dialog.Filter = "音频文件|" + string.Join(";", AudioExtensions.Select(extension => "*" + extension));
            dialog.Multiselect = true;
            if (dialog.ShowDialog() == DialogResult.OK) await SetSelectedFilesAsync(dialog.FileNames);
        }
    }

    /// <summary>
    /// Scans only the top level of the folder and sorts the matches by full path. An empty result
    /// is reported and leaves the current selection untouched.
    /// </summary>
    private async void btnSelectFolder_Click(object sender, EventArgs e) {
        using (var dialog = new FolderBrowserDialog()) {
            dialog.Description = "选择包含音频文件的文件夹";
            if (dialog.ShowDialog() != DialogResult.OK) return;
            string[] files = Directory.GetFiles(dialog.SelectedPath).Where(f => AudioExtensions.Contains(Path.GetExtension(f).ToLower())).OrderBy(f => f).ToArray();
            if (files.Length == 0) {
                MessageBox.Show("所选文件夹中没有音频文件。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            await SetSelectedFilesAsync(files);
        }
    }

    /// <summary>
    /// Row i of filesListView stands for selectedFiles[i]. The files' folder becomes the output
    /// folder when none is set yet and it can be written.
    /// </summary>
    private async Task SetSelectedFilesAsync(string[] files) {
        // Replaces the previous selection and its rows. Callers guarantee that files is non-empty,
        // which selectedFiles[0] below relies on.
        selectedFiles = files.ToList();
        filesListView.Items.Clear();
        foreach (string file in selectedFiles) filesListView.Items.Add(new ListViewItem(new[] { Path.GetFileName(file), file, "等待处理" }));
        // A selection fills the output setting only when it is empty; a folder already set is
        // kept.
        if (string.IsNullOrEmpty(lastOutputDirectory)) {
            string directory = Path.GetDirectoryName(selectedFiles[0]);
            if (await CanWriteToDirectoryAsync(directory)) {
                lastOutputDirectory = directory;
                outputPathTextBox.Text = directory;
            }
        }
        UpdateButtonStates();
    }

    private void FilesListView_SelectedIndexChanged(object sender, EventArgs e) {
        UpdateButtonStates();
    }

    /// <summary>
    /// Toggles playback: a playing clip is stopped and released; otherwise the file of the first
    /// selected row is played. System.Media.SoundPlayer handles WAV data, so other formats land in
    /// the catch, which also clears the player.
    /// </summary>
    private void btnPlay_Click(object sender, EventArgs e) {
        try {
            if (soundPlayer != null) {
                soundPlayer.Stop();
                soundPlayer.Dispose();
                soundPlayer = null;
            } else if (filesListView.SelectedIndices.Count > 0) {
                // The row index maps to selectedFiles because the rows and the list are built in
                // the same order.
                soundPlayer = new System.Media.SoundPlayer(selectedFiles[filesListView.SelectedIndices[0]]);
                soundPlayer.Play();
            }
        } catch (Exception ex) {
            soundPlayer?.Dispose();
            soundPlayer = null;
            MessageBox.Show("播放失败: " + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        UpdateButtonStates();
    }

    /// <summary>
    /// Reports how many Store package updates are available. Any Store error is shown in a message
    /// rather than thrown.
    /// </summary>
    private async void 检查更新ToolStripMenuItem_Click(object sender, EventArgs e) {
        try {
            StoreContext context = _storeContext ?? StoreContext.GetDefault();
            var updates = await context.GetAppAndOptionalPackageUpdatesAsync();
            if (updates.Count > 0) MessageBox.Show($"有 {updates.Count} 个可用更新，请在 Microsoft Store 中更新。", "检查更新", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else MessageBox.Show("当前已是最新版本。", "检查更新", MessageBoxButtons.OK, MessageBoxIcon.Information);
        } catch (Exception ex) {
            MessageBox.Show("检查更新失败: " + ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Uses the AppDomain base directory, so tool paths do not shift with the process's current
    /// directory.
    /// </summary>
    private static string GetWorkingDirectory() {
        return AppDomain.CurrentDomain.BaseDirectory;
    }

    /// <summary>
    /// Best-effort delete: errors are ignored, so cleanup never replaces the real exception or
    /// result.
    /// </summary>
    private static void CleanupTempFiles(string path) {
        try {
            if (File.Exists(path)) File.Delete(path);
        } catch { }
    }

    /// <summary>
    /// Returns the message plus the inner message in parentheses: an outer "A" with an inner "B"
    /// gives "A (B)". Only one level of inner exception is used.
    /// </summary>
    private static string GetDetailedErrorMessage(Exception ex, string filePath) {
        return ex.InnerException == null ? ex.Message : ex.Message + " (" + ex.InnerException.Message + ")";
    }

    /// <summary>
    /// The last non-empty line of the error text, or of the output when the error text is empty.
    /// </summary>
    private static string ExtractErrorMessage(string output, string error) {
        string text = string.IsNullOrWhiteSpace(error) ? output : error;
        // Splitting on both CR and LF leaves empty pieces at CRLF breaks, and these are skipped
        // along with blank lines. For error text "warn\r\nfailed here\r\n" the result is "failed
        // here", and all-blank text gives an empty string.
        return text.Split('\r', '\n').LastOrDefault(line => line.Trim().Length > 0) ?? string.Empty;
    }

    /// <summary>
    /// Returns the first file anywhere under folder whose name contains the Demucs input's base
    /// name, or null if none matches.
    /// </summary>
    private static string FindSeparatedFile(string demucsInput, string folder) {
        string name = Path.GetFileNameWithoutExtension(demucsInput);
        return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).FirstOrDefault(f => Path.GetFileName(f).Contains(name));
    }

    /// <summary>
    /// WAV is checked by default in the designer and the three radio buttons share a group box, so
    /// the input extension comes back only when none is checked.
    /// </summary>
    private string GetOutputFormat(string inputExtension) {
        if (rbMP3.Checked) return ".mp3";
        if (rbAAC.Checked) return ".aac";
        if (rbWAV.Checked) return ".wav";
        return inputExtension;
    }

    /// <summary>
    /// Maps an output extension to an ffmpeg audio codec flag. .aac and .m4a share the aac encoder,
    /// and any other extension gives an empty string, so no codec flag is added.
    /// </summary>
    private static string GetCodecArguments(string format) {
        switch (format) {
            case ".mp3": return "-c:a libmp3lame";
            case ".aac":
            case ".m4a": return "-c:a aac";
            case ".flac": return "-c:a flac";
            case ".ogg": return "-c:a libvorbis";
            case ".wav": return "-c:a pcm_s16le";
            default: return string.Empty;
        }
    }
}
