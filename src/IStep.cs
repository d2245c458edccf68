/*
 * Defines a contract for one action, run through a parameterless Execute with no result.
 */
using Windows.Win32;
using Windows.Win32.Media.Audio;
using Windows.Win32.System.Com;
using System.Windows.Forms;
using System.Runtime.Versioning;
using Microsoft.Win32;

internal interface IStep {
    void Execute();
}
