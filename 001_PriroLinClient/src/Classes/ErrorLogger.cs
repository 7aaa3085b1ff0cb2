/*
 * Appends an exception's full text, with its chain of inner exceptions, to errors.txt in a data
 * folder. The folder is the current directory until SetDataRoot changes it.
 */
using System.IO;

namespace PriroLin.Client.Classes;

internal static class ErrorLogger
{
    private static string _dataRoot = ".";

    internal static void SetDataRoot(string path)
    {
        _dataRoot = path;
    }

    internal static void LogError(Exception exception)
    {
        var fullError = exception.ToString();
        var nextEx = exception;
        // Each inner exception down the chain is appended after a blank line.
        while ((nextEx = nextEx.InnerException) != null)
        {
            fullError += Environment.NewLine + Environment.NewLine + nextEx;
        }
        // A closing blank line keeps the next appended entry apart from this one; AppendAllText
        // creates the file if it is missing.
        if (!fullError.EndsWith(Environment.NewLine))
        {
            fullError += Environment.NewLine + Environment.NewLine;
        }

        File.AppendAllText(Path.Combine(_dataRoot, "errors.txt"), fullError);
    }
}
