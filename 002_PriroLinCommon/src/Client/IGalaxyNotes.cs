/*
 * Shows galaxy notes and appends a note, timestamped unless told otherwise.
 */
namespace PriroLin.Common.Client;

public interface IGalaxyNotes
{
    void Dispose();
    void AddNote(string text, bool timestamp = true);
    void ShowGalaxyNotes();
}
