/*
 * STAND-IN for the code's hidden-string table, which can't be had here. It decodes nothing: it
 * returns the number it is given as text, so a log line shows that code.
 */
public static class Light
{
    public static string en(int code)
    {
        return code.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
