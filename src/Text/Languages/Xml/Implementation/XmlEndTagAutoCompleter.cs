using System.Linq;

namespace QuaneniaSoftware.Text.Languages.Xml.Implementation;

/// <summary>
/// Provides the default implementation of <see cref="IXmlEndTagAutoCompleter" />.
/// </summary>
public class XmlEndTagAutoCompleter : IXmlEndTagAutoCompleter
{
	/// <summary>
	/// Auto-completes the end tag within the specified <see cref="IEditorView" />,
	/// </summary>
	/// <param name="view">An <see cref="IEditorView" />.</param>
	/// <exception cref="System.ArgumentNullException">
	/// 	<paramref name="view"/> is a null reference (Nothing in Visual Basic).
	/// </exception>
	public void AutoComplete(QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IEditorView view)
	{
		// The null check runs before any reader is taken, so a null view never reaches the
		// snapshot code.
		if (view == null)
		{
			throw new System.ArgumentNullException("view");
		}
		QuaneniaSoftware.Text.ITextSnapshotReader reader = view.GetReader();
		if (reader != null)
		{
			QuaneniaSoftware.Text.Lexing.IToken token;
			// At the very start of the snapshot there is no preceding character, so nothing can
			// have just been typed and no completion runs.
			if (reader.IsAtSnapshotStart)
			{
				token = null;
			}
			else
			{
				token = reader.Token;
			}
			if (token != null)
			{
				switch (token.LexicalStateId)
				{
					// Only lexical states 1 and 2 are handled; any other state leaves the document
					// unchanged.
					case 1:
						this.GenerateEndTag(view, reader);
						break;
					case 2:
						if (token.Id == 12006)
						{
							this.CompleteEndTag(view, reader);
						}
						break;
				}
			}
		}
	}

	/// <summary>
	/// Attempts to generate an end tag at the current location.
	/// </summary>
	/// <param name="view">An <see cref="IEditorView" />.</param>
	/// <param name="snapshotReader">The <see cref="ITextSnapshotReader" /> at the current location.</param>
	private void GenerateEndTag(
		QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IEditorView view,
		QuaneniaSoftware.Text.ITextSnapshotReader snapshotReader)
	{
		int offset = snapshotReader.Offset;
		QuaneniaSoftware.Text.Lexing.IToken token = snapshotReader.ReadTokenReverse();
		// Proceeds only when the token just before the caret is a single-character token with id
		// 12008; longer tokens with that id are ignored.
		if ((token == null) || (token.Id != 12008) || (token.Length != 1))
		{
			return;
		}

		// Figure out what the end tag should be
		string targetElementName = null;
		// Walks back to find the tag name; reaching a 12007 token first means this is not a start
		// tag, so nothing is generated.
		while (snapshotReader.GoToPreviousToken())
		{
			int tokenId = snapshotReader.Token.Id;
			if (tokenId == 12007)
			{
				return;
			}
			if (tokenId == 12009)
			{
				targetElementName = snapshotReader.TokenText.Trim();
				break;
			}
		}
		if (targetElementName == null)
		{
			return;
		}

		// Create and initialize an IXmlContext
		IXmlContext xmlContext = new XmlContextFactory().CreateContext(new QuaneniaSoftware.Text.TextSnapshotOffset(snapshotReader.Snapshot, snapshotReader.Offset));
		// The context is built at the reader's position after the backward walk, not at the caret,
		// which is why the caret offset is restored before the forward search.
		if (XmlEndTagAutoCompleter.IsWithinElement(xmlContext))
		{
			snapshotReader.Offset = offset;
			if (XmlEndTagAutoCompleter.ShouldInsertEndTag(snapshotReader, targetElementName))
			{
				// The end tag goes at the caret itself, and RetainSelection keeps the caret before
				// it, so typing continues inside the element.
				snapshotReader.Snapshot.Document.InsertText(QuaneniaSoftware.Text.TextChangeTypes.AutoComplete, offset, "</" + targetElementName + ">", new QuaneniaSoftware.Text.Implementation.TextChangeOptions() { CheckReadOnly = true, RetainSelection = true });
			}
		}
	}

	/// <summary>
	/// Attempts to complete an end tag at the current location.
	/// </summary>
	/// <param name="view">An <see cref="IEditorView" />.</param>
	/// <param name="snapshotReader">The <see cref="ITextSnapshotReader" /> at the current location.</param>
	private void CompleteEndTag(
		QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IEditorView view,
		QuaneniaSoftware.Text.ITextSnapshotReader snapshotReader)
	{
		int offset = snapshotReader.Offset;
		QuaneniaSoftware.Text.Lexing.IToken token = snapshotReader.ReadTokenReverse();
		if (
			(token == null) ||
			(token.Id != 12006) ||
			(!snapshotReader.TokenText.EndsWith("/>")))
		{
			return;
		}

		// After a tag ending in "/>" only a space is inserted at the caret; the tag text itself is
		// never rewritten.
		snapshotReader.Snapshot.Document.InsertText(QuaneniaSoftware.Text.TextChangeTypes.AutoComplete, offset, " ");
	}

	/// <summary>
	/// Returns a value indicating whether an end tag should be inserted for the specified tag element name.
	/// </summary>
	/// <param name="snapshotReader">The current <see cref="QuaneniaSoftware.Text.ITextSnapshotReader" />.</param>
	/// <param name="targetElementName">The target tag element name.</param>
	/// <returns><c>true</c> if an end tag should be inserted for the specified tag element name; otherwise, <c>false</c>.</returns>
	private static bool ShouldInsertEndTag(
		QuaneniaSoftware.Text.ITextSnapshotReader snapshotReader,
		string targetElementName)
	{
		// The offset is saved first because ShouldTerminateTag moves the reader, and the context
		// below must use the caret position.
		int offset = snapshotReader.Offset;
		if (XmlEndTagAutoCompleter.ShouldTerminateTag(snapshotReader, targetElementName))
		{
			return true;
		}

		QuaneniaSoftware.Text.ICodeDocument codeDocument = snapshotReader.Snapshot.Document as QuaneniaSoftware.Text.ICodeDocument;
		if (codeDocument == null)
		{
			return false;
		}
		IXmlParseData xmlParseData = codeDocument.ParseData as IXmlParseData;
		// Stale or missing parse data is waited on once through the ambient dispatcher; if still
		// missing, no end tag is inserted.
		if (
			(xmlParseData == null) ||
			(xmlParseData.Snapshot != codeDocument.CurrentSnapshot))
		{
			if (QuaneniaSoftware.Text.Parsing.AmbientParseRequestDispatcherProvider.Dispatcher != null)
			{
				QuaneniaSoftware.Text.Parsing.AmbientParseRequestDispatcherProvider.Dispatcher.WaitForParse(QuaneniaSoftware.Text.Parsing.Implementation.ParseRequest.GetParseHashKey(codeDocument));
			}
			xmlParseData = codeDocument.ParseData as IXmlParseData;
			if (xmlParseData == null)
			{
				return false;
			}
		}
		IXmlContext xmlContext = new XmlContextFactory().CreateContext(new QuaneniaSoftware.Text.TextSnapshotOffset(snapshotReader.Snapshot, offset));
		if (xmlContext.ElementHierarchy == null)
		{
			return false;
		}

		IXmlElementContext xmlElement = xmlContext.ElementHierarchy.LastOrDefault<IXmlElementContext>();
		if (xmlElement == null)
		{
			return false;
		}
		// The innermost element needs an end tag if it has none, or if its end tag names a
		// different element.
		if (
			!xmlElement.EndTagSnapshotRange.HasValue ||
			!XmlEndTagAutoCompleter.IsMatchingEndTag(xmlElement.EndTagSnapshotRange.Value, targetElementName))
		{
			return true;
		}

		// Walks outward through ancestors with the same name; an unclosed one means the existing
		// end tag belongs to it, so another is still needed.
		for (int index = xmlContext.ElementHierarchy.Count - 2; index >= 0; index--)
		{
			xmlElement = xmlContext.ElementHierarchy[index];
			if (xmlElement.StartTagNameSnapshotRange.Text != targetElementName)
			{
				break;
			}

			if (!xmlElement.EndTagSnapshotRange.HasValue)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns a value indicating whether the <see cref="IEditorView" /> is currently within an XML element.
	/// </summary>
	/// <param name="xmlContext">An <see cref="IXmlContext" />.</param>
	/// <returns>
	/// A value indicating whether the <see cref="IEditorView" /> is currently within an XML element.
	/// </returns>
	private static bool IsWithinElement(IXmlContext xmlContext)
	{
		return (xmlContext.TargetElement != null);
	}

	private static bool IsMatchingEndTag(QuaneniaSoftware.Text.TextSnapshotRange endTagSnapshotRange, string targetTagName)
	{
		// The range is "</name>", so text from index 2 with length minus 3 is the name without
		// "</" and ">". For "</ab>" (length 5) that is "ab". Ranges of length 3 or less never
		// match.
		return (endTagSnapshotRange.AbsoluteLength > 3) && (endTagSnapshotRange.Text.Substring(2, endTagSnapshotRange.AbsoluteLength - 3).Trim() == targetTagName);
	}

	/// <summary>
	/// Returns a value indicating whether to terminate an element tag that matches the specified target
	/// tag name.
	/// </summary>
	/// <param name="snapshotReader">The current <see cref="QuaneniaSoftware.Text.ITextSnapshotReader" />.</param>
	/// <param name="targetTagName">The target tag name.</param>
	/// <returns>
	/// A value indicating whether to terminate an element tag that matches the specified target
	/// tag name.
	/// </returns>
	private static bool ShouldTerminateTag(QuaneniaSoftware.Text.ITextSnapshotReader snapshotReader, string targetTagName)
	{
		bool searchForward = true;
		if (snapshotReader.Token != null)
		{
			switch (snapshotReader.Token.Id)
			{
				case 12007:
				case 12011:
				case 12015:
					searchForward = false;
					break;
			}
		}
		// If no later 12007, 12015 or 12011 token exists, the tag is treated as unterminated and
		// an end tag is wanted.
		if (searchForward && !snapshotReader.GoToNextTokenWithId(new int[] { 12007, 12015, 12011 }))
		{
			return true;
		}
		// True only when the reader rests on a 12015 token whose text differs from the target
		// name.
		return
			(snapshotReader.Token != null) &&
			(snapshotReader.Token.Id == 12015) &&
			(snapshotReader.TokenText != targetTagName);
	}
}
