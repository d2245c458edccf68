// Stand-in for the namespaces that IStep.cs imports. On Windows a source generator package, which
// no registry here serves, fills them; they are declared empty here, since nothing in them is called.
namespace Windows.Win32 { }
namespace Windows.Win32.Media.Audio { }
namespace Windows.Win32.System.Com { }
