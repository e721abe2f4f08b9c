namespace QuaneniaSoftware.Text.Languages.Xml.Implementation;

/// <summary>
/// Provides the default implementation of <see cref="QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IIndentProvider" /> that is also an <see cref="QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IEditorDocumentTextChangeEventSink" />.
/// </summary>
public class XmlIndentProvider : QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IIndentProvider, QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IEditorDocumentTextChangeEventSink
{
	#region IEditorDocumentTextChangeEventSink Interface Implementation

	void QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IEditorDocumentTextChangeEventSink.NotifyDocumentTextChanged(QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.SyntaxEditor editor, QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.EditorSnapshotChangedEventArgs e)
	{
		OnDocumentTextChanged(editor, e);
	}

	void QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IEditorDocumentTextChangeEventSink.NotifyDocumentTextChanging(QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.SyntaxEditor editor, QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.EditorSnapshotChangingEventArgs e)
	{
		this.OnDocumentTextChanging(editor, e);
	}

	#endregion

	#region Properties

	/// <summary>
	/// Gets the type of indenting supported.
	/// </summary>
	/// <value>A <see cref="QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IndentMode" />.</value>
	public QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IndentMode Mode
	{
		get
		{
			return QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IndentMode.Smart;
		}
	}

	#endregion

	#region Methods
	
	/// <summary>
	/// Returns a value indicating whether the current <see cref="QuaneniaSoftware.Text.TextSnapshotOffset" /> should be indented.
	/// </summary>
	/// <param name="snapshotReader">The <see cref="ITextSnapshotReader" /> at the current location.</param>
	/// <returns>A value indicating whether the current <see cref="QuaneniaSoftware.Text.TextSnapshotOffset" /> should be indented.</returns>
	private static bool ShouldIndent(QuaneniaSoftware.Text.ITextSnapshotReader snapshotReader)
	{
		// Throws for a null reader; the caller passes the old snapshot's reader straight in.
		if (snapshotReader == null)
		{
			throw new System.ArgumentNullException("snapshotReader");
		}

		// Both scans stop with false as soon as a token lies on a different line, so indenting
		// applies only when both tags share the caret's line.
		int lineIndex = snapshotReader.SnapshotLine.Index;

		// Look forward on the same line for the following tag
		while (!snapshotReader.IsAtSnapshotEnd)
		{
			QuaneniaSoftware.Text.Lexing.IToken nextToken = snapshotReader.Token;
			if ((nextToken == null) || (nextToken.StartPosition.Line != lineIndex))
			{
				return false;
			}
			if (nextToken.Id == 12016)
			{
				break;
			}
			if (nextToken.Id != 12003)
			{
				return false;
			}
			snapshotReader.GoToNextToken();
		}

		// Look backward on the same line for the preceding tag
		snapshotReader.GoToPreviousToken();
		while (!snapshotReader.IsAtSnapshotStart)
		{
			QuaneniaSoftware.Text.Lexing.IToken previousToken = snapshotReader.Token;
			if ((previousToken == null) || (previousToken.StartPosition.Line != lineIndex))
			{
				return false;
			}
			// A 12008 token before the caret, with only 12003 tokens between, confirms the caret
			// sits between two tags.
			if (previousToken.Id == 12008)
			{
				return true;
			}
			if (previousToken.Id != 12003)
			{
				return false;
			}
			snapshotReader.GoToPreviousToken();
		}

		return false;
	}

	/// <summary>
	/// Returns the indent amount in spaces for the specified <see cref="QuaneniaSoftware.Text.TextSnapshotOffset" />.
	/// </summary>
	/// <param name="snapshotOffset">The <see cref="QuaneniaSoftware.Text.TextSnapshotOffset" /> for which to get an indent amount.</param>
	/// <param name="defaultAmount">The default amount if there is no matching text.</param>
	/// <returns>The indent amount in spaces for the specified <see cref="QuaneniaSoftware.Text.TextSnapshotOffset" />.</returns>
	public int GetIndentAmount(QuaneniaSoftware.Text.TextSnapshotOffset snapshotOffset, int defaultAmount)
	{
		// A deleted offset or a document that is not an ICodeDocument falls back to the caller's
		// default.
		if (snapshotOffset.IsDeleted)
		{
			return defaultAmount;
		}

		QuaneniaSoftware.Text.ICodeDocument codeDocument = snapshotOffset.Snapshot.Document as QuaneniaSoftware.Text.ICodeDocument;
		if (codeDocument == null)
		{
			return defaultAmount;
		}
		QuaneniaSoftware.Text.ITextSnapshotReader snapshotReader = snapshotOffset.Snapshot.GetReader(snapshotOffset.Offset);
		if (snapshotReader == null)
		{
			return defaultAmount;
		}

		// Moving to the token start keeps the token under the caret out of the backward search.
		if (!snapshotReader.IsAtTokenStart)
		{
			snapshotReader.GoToCurrentTokenStart();
		}

		// Look backwards for the previous token
		int? tagLine = null;
		int additionalIndentAmount = 0;
		while (snapshotReader.GoToPreviousToken())
		{
			// Grab the previous token
			QuaneniaSoftware.Text.Lexing.IToken xmlToken = snapshotReader.Token;
			if (xmlToken == null)
			{
				continue;
			}

			// The nearest 12007 or 12016 token sets the reference line; a 12008 token seen before
			// it adds one tab only when it is a single character.
			switch (xmlToken.Id)
			{
				case 12007:
				case 12016:
					tagLine = snapshotReader.SnapshotLine.Index;
					break;
				case 12008:
					// For example, a reference line indented 4 with TabSize 4 after a
					// one-character 12008 token gives 8.
					additionalIndentAmount = (xmlToken.Length == 1 ? codeDocument.TabSize : 0);
					break;
			}

			// Exit while loop
			if (tagLine != null)
			{
				break;
			}
		}
		if (tagLine == null)
		{
			return defaultAmount;
		}

		return snapshotReader.Snapshot.Lines[(int)tagLine].IndentAmount + additionalIndentAmount;
	}

	/// <summary>
	/// Called when the document text on the specified <see cref="QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IEditorView" /> has been changed.
	/// </summary>
	/// <param name="editor">The <see cref="QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.SyntaxEditor" /> on which to identify indent.</param>
	/// <param name="e">The <see cref="QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.EditorSnapshotChangedEventArgs" /> instance containing the event data.</param>
	protected virtual void OnDocumentTextChanged(QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.SyntaxEditor editor, QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.EditorSnapshotChangedEventArgs e)
	{
		// Ensure that the document is not read-only
		if (
			(editor == null) ||
			editor.Document.IsReadOnly ||
			(e == null))
		{
			return;
		}

		// Only changes made through the active view are handled, so edits from other views or code
		// are ignored.
		if ((e.TextChange == null) || (e.TextChange.Source != editor.ActiveView))
		{
			return;
		}
		// Acts only on a fresh Enter; undo, redo and every other change type return early.
		if (e.TextChange.Type == QuaneniaSoftware.Text.TextChangeTypes.Enter)
		{
			if (e.TextChange.IsUndo)
			{
				return;
			}
		}
		else
		{
			return;
		}
		if (e.TextChange.IsRedo)
		{
			return;
		}

		// If the offset before the change is within somewhere where we can indent, do it!
		QuaneniaSoftware.Text.ITextChangeOperation textChangeOperation = e.TextChange.Operations[0];
		// The check reads the old snapshot at the change start, that is, the position where Enter
		// was pressed.
		if (!XmlIndentProvider.ShouldIndent(e.OldSnapshot.GetReader(textChangeOperation.StartOffset)))
		{
			return;
		}

		// The indent is taken from the line where Enter was pressed, before the change.
		int capturedIndentAmount = e.OldSnapshot.Lines[textChangeOperation.StartPosition.Line].IndentAmount;
		string newText = QuaneniaSoftware.Text.Utility.StringHelper.GetIndentText(editor.Document.AutoConvertTabsToSpaces, editor.Document.TabSize, capturedIndentAmount);
		// The suffix goes after the caret: a line break plus the captured indent, so the closing tag
		// moves to a new line indented like the original while the caret stays on the line
		// between.
		editor.ActiveView.InsertSurroundingText(string.Empty, "\n" + newText);
	}

	/// <summary>
	/// Called when the document text on the specified <see cref="QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IEditorView" /> is changing.
	/// </summary>
	/// <param name="editor">The <see cref="QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.SyntaxEditor" /> containing the document being changed.</param>
	/// <param name="e">The <see cref="QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.EditorSnapshotChangingEventArgs" /> instance containing the event data.</param>
	protected virtual void OnDocumentTextChanging(QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.SyntaxEditor editor, QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.EditorSnapshotChangingEventArgs e)
	{
		// Do nothing
	}

	#endregion
}
