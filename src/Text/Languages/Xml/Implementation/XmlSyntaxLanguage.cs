/*
 * Gives the editor an XML language: the constructor registers a lexer, parser, outliner and other
 * XML services, and registers the language itself as the document text-change sink. The explicit
 * interface methods forward each notification to protected virtual handlers. After each change
 * made in the active view, OnDocumentTextChanged looks at the typed text and the tokens around the
 * reader's position. It then either opens a completion session through ShowCompletionPopup or
 * hands the view to the registered end-tag auto-completer. CreateXmlContext builds an XML context
 * for any offset in a view's current snapshot.
 */
using QuaneniaSoftware.Text;
using QuaneniaSoftware.Text.Implementation;
using QuaneniaSoftware.Text.Languages.Xml;
using QuaneniaSoftware.Text.Analysis;
using QuaneniaSoftware.Text.Lexing;
using QuaneniaSoftware.Text.Parsing;
using QuaneniaSoftware.Text.Parsing.LLParser;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt;
using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Outlining;
using System;
using System.CodeDom;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
namespace QuaneniaSoftware.Text.Languages.Xml.Implementation
{
    /// <summary>Represents a syntax language that supports XML documents.</summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public class XmlSyntaxLanguage : SyntaxLanguage, QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IEditorDocumentTextChangeEventSink
    {
        /// <summary>Initializes a new instance of the <see cref="XmlSyntaxLanguage" /> class.</summary>
        public XmlSyntaxLanguage()
            : base("Xml")
        {
            // The classification types are registered before the provider is handed to the lexer,
            // so the lexer is built with them already in place.
            XmlClassificationTypeProvider classificationTypeProvider = new XmlClassificationTypeProvider();
            classificationTypeProvider.RegisterAll();

            this.RegisterService<ILexer>(new XmlLexer(classificationTypeProvider));
            this.RegisterService<IParser>(new XmlParser(new Grammar("Xml")));
            this.RegisterService<IOutliner>(new XmlOutliner());
            this.RegisterService<ICodeBlockFinder>(new XmlCodeBlockFinder());
            this.RegisterService<IQuickInfoProvider>(new XmlQuickInfoProvider());
            this.RegisterService<INavigableSymbolProvider>(new XmlNavigableSymbolProvider());
            this.RegisterService<IIndentProvider>(new XmlIndentProvider());
            // When '>' or a newline is typed, OnDocumentTextChanged fetches the completer with
            // GetXmlEndTagAutoCompleter; without one, those keys do nothing.
            this.RegisterXmlEndTagAutoCompleter(new XmlEndTagAutoCompleter());
            // Registering this instance as the sink is what routes text-change notifications into
            // OnDocumentTextChanged and OnDocumentTextChanging.
            this.RegisterService<IEditorDocumentTextChangeEventSink>(this);
        }

        /// <summary>Handles notification of the textual content of a datasource changing.</summary>
        /// <param name="editor">The source <see cref="QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.SyntaxEditor" />.</param>
        /// <param name="e">An <see cref="QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.EditorSnapshotChangedEventArgs" /> that contains the event data.</param>
        void QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IEditorDocumentTextChangeEventSink.NotifyDocumentTextChanged(QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.SyntaxEditor editor, QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.EditorSnapshotChangedEventArgs e)
        {
            // Forwards to the protected virtual handler so subclasses can change the typing
            // behaviour by overriding it.
            this.OnDocumentTextChanged(editor, e);
        }

        /// <summary>Handles notification of the textual content of a datasource about to change.</summary>
        /// <param name="editor">The source <see cref="QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.SyntaxEditor" />.</param>
        /// <param name="e">An <see cref="QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.EditorSnapshotChangingEventArgs" /> that contains the event data.</param>
        void QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IEditorDocumentTextChangeEventSink.NotifyDocumentTextChanging(QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.SyntaxEditor editor, QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.EditorSnapshotChangingEventArgs e)
        {
            // Forwards to a virtual handler that is empty here, so only overrides do any work.
            this.OnDocumentTextChanging(editor, e);
        }

        // Methods
        internal static IXmlContext CreateXmlContext(IEditorView view, int offset)
        {
            // The offset is paired with the view's current snapshot, so the context reflects the
            // text as it is at the moment of the call.
            return new XmlContextFactory().CreateContext(new TextSnapshotOffset(view.CurrentSnapshot, offset));
        }

        internal static void ShowCompletionPopup(IEditorView view)
        {
            // Checks for an existing completion session first, so repeated triggers do not request
            // a second one.
            if (!view.SyntaxEditor.IntelliPrompt.Sessions.Contains(IntelliPromptSessionTypes.Completion))
                view.IntelliPrompt.RequestCompletionSession();
        }

        /// <summary>Handles notification of the textual content of a datasource changing.</summary>
        /// <param name="editor">The source <see cref="QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.SyntaxEditor" />.</param>
        /// <param name="e">An <see cref="QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.EditorSnapshotChangedEventArgs" /> that contains the event data.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        protected virtual void OnDocumentTextChanged(QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.SyntaxEditor editor, QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.EditorSnapshotChangedEventArgs e)
        {
            // Without an editor there is no active view to inspect, so the method returns.
            if (editor == null)
                return;
            // Only changes whose source is the active view are handled; changes from other
            // sources, or with no event data, are ignored.
            if (((e == null) || (e.TextChange == null)) || (e.TextChange.Source != editor.ActiveView))
                return;
            string typedText = e.TypedText;
            // A change with no typed text leaves nothing to react to, so the method does nothing.
            if (typedText != null)
            {
                // The '<' case is handled in the final else branch below.
                if (!(typedText == "<"))
                {
                    if (typedText == "/")
                    {
                        IToken tokenSlash = editor.ActiveView.GetReader().Token;
                        // For '/', the popup opens only when the token at the reader is in lexical
                        // state 1 or 2.
                        if ((tokenSlash != null) && ((tokenSlash.LexicalStateId == 1) || (tokenSlash.LexicalStateId == 2)))
                        {
                            XmlSyntaxLanguage.ShowCompletionPopup(editor.ActiveView);
                            return;
                        }
                    }
                    else if ((typedText == ">") || (typedText == "\n"))
                    {
                        IXmlEndTagAutoCompleter xmlEndTagAutoCompleter = this.GetXmlEndTagAutoCompleter();
                        if (xmlEndTagAutoCompleter != null)
                        {
                            // Once the completer has run, no further checks are made for this
                            // change.
                            xmlEndTagAutoCompleter.AutoComplete(editor.ActiveView);
                            return; // Auto-completed via delegated call
                        }
                    }
                    else
                    {
                        // For any other typed text, the reader's next character decides which
                        // check applies.
                        ITextSnapshotReader readerPeek = editor.ActiveView.GetReader();
                        char chPeek = readerPeek.PeekCharacter();
                        // A quote as the next character selects the quote check; otherwise the
                        // letter check below may apply.
                        if ((chPeek == '"') || (chPeek == '\''))
                        {
                            IToken currentToken = readerPeek.Token;
                            // The quote check only proceeds when the current token has id 12014.
                            if ((currentToken != null) && (currentToken.Id == 12014))
                            {
                                // The reader steps back one character, and the popup opens only if
                                // the character before that is the same quote. For example, in "a"
                                // with the reader just after a, the quote pattern matches.
                                readerPeek.ReadCharacterReverse();
                                if (readerPeek.PeekCharacterReverse() == chPeek)
                                {
                                    XmlSyntaxLanguage.ShowCompletionPopup(editor.ActiveView);
                                    return;
                                }
                            }
                        }
                        else if ((e.TypedText.Length == 1) && char.IsLetter(e.TypedText[0]))
                        {
                            if ((chPeek == '>') || char.IsWhiteSpace(chPeek))
                            {
                                IToken tokenPeek = readerPeek.Token;
                                // The current token must have id 12006 or 12008 before the reader
                                // starts walking back through the tokens.
                                if (tokenPeek?.Id == 12006 || tokenPeek?.Id == 12008)
                                {
                                    tokenPeek = readerPeek.ReadTokenReverse();
                                    // The token one step back must have id 12010 and be exactly
                                    // one character long.
                                    if ((tokenPeek?.Id == 12010) && (tokenPeek.Length == 1))
                                    {
                                        tokenPeek = readerPeek.PeekTokenReverse();
                                        // The token before that must have id 12006 for the match
                                        // to continue.
                                        if (tokenPeek?.Id == 12006)
                                        {
                                            // The reader then moves forward one token, or two when
                                            // the next character is whitespace. The popup opens
                                            // only if the token after that has id 12008 or 12010.
                                            readerPeek.ReadToken();
                                            if (char.IsWhiteSpace(chPeek))
                                                readerPeek.ReadToken();
                                            tokenPeek = readerPeek.PeekToken();
                                            if (tokenPeek?.Id == 12008 ||
                                                tokenPeek?.Id == 12010)
                                                XmlSyntaxLanguage.ShowCompletionPopup(editor.ActiveView);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    IToken tokenStart = editor.ActiveView.GetReader().Token;
                    // For '<', the popup opens only when the token at the reader is in lexical
                    // state 2.
                    if ((tokenStart != null) && (tokenStart.LexicalStateId == 2))
                    {
                        XmlSyntaxLanguage.ShowCompletionPopup(editor.ActiveView);
                        return;
                    }
                }
            }
        }

        /// <summary>Handles notification of the textual content of a datasource about to change.</summary>
        /// <param name="editor">The source <see cref="QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.SyntaxEditor" />.</param>
        /// <param name="e">An <see cref="QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.EditorSnapshotChangingEventArgs" /> that contains the event data.</param>
        protected virtual void OnDocumentTextChanging(QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.SyntaxEditor editor, EditorSnapshotChangingEventArgs e)
        {
        }
    }
}
