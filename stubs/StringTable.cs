// Stand-in for the program's hidden string table. It decodes nothing: Get returns a marker of the
// number it is given, never a text.
internal static class StringTable {
    public static string Get(int id) {
        return "[" + id + "]";
    }
}
