/*
 * Reads and writes the system clipboard through a throwaway TextEditor: the getter pastes into it
 * and returns its text, and the setter copies a preloaded value.
 */
using UnityEngine;

public static class CClipboard
{
    public static string Text
    {
        get
        {
            TextEditor editor = new TextEditor();
            editor.SelectAll();
            editor.Paste();
            return editor.content.text;
        }
        set
        {
            TextEditor editor = new TextEditor
            {
                content = new GUIContent(value)
            };
            editor.SelectAll();
            editor.Copy();
        }
    }
}
