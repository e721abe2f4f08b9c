// Stand-in for the editor host: IntelliPrompt sessions, quick info, content providers and navigable symbols.
namespace QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt {
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using QuaneniaSoftware.Text;

	/// <summary>The kinds of IntelliPrompt session.</summary>
	public enum IntelliPromptSessionTypes { Completion, QuickInfo }

	/// <summary>An open popup of the editor.</summary>
	public interface IIntelliPromptSession {
		IntelliPromptSessionTypes SessionType { get; }
		TextSnapshotRange? SnapshotRange { get; }
		void Close();
	}

	/// <summary>A quick info popup.</summary>
	public interface IQuickInfoSession : IIntelliPromptSession {
		object Context { get; }
		object Content { get; }
	}

	/// <summary>The editor's open sessions.</summary>
	public class IntelliPromptSessionCollection : Collection<IIntelliPromptSession> {
		public bool Contains(IntelliPromptSessionTypes sessionType) {
			return this.Any(session => session.SessionType == sessionType);
		}

		internal void CloseAll() {
			foreach (IIntelliPromptSession session in this.ToArray())
				session.Close();
		}

		internal void CloseAll(IntelliPromptSessionTypes sessionType) {
			foreach (IIntelliPromptSession session in this.Where(session => session.SessionType == sessionType).ToArray())
				session.Close();
		}
	}

	/// <summary>Gives the content of a popup.</summary>
	public interface IContentProvider {
		object GetContent();
	}

	/// <summary>A language service that the host calls when the pointer hovers over an offset.</summary>
	public interface IQuickInfoProvider {
		bool NotifyHover(IEditorView view, int offset);
	}

	/// <summary>What a request for navigable symbols is for.</summary>
	public interface INavigableRequestContext { }

	/// <summary>The request contexts.</summary>
	public static class NavigableRequestContexts {
		public static readonly INavigableRequestContext NavigableSymbolSelector = new NavigableRequestContext();
		public static readonly INavigableRequestContext Other = new NavigableRequestContext();

		private sealed class NavigableRequestContext : INavigableRequestContext { }
	}

	/// <summary>A symbol that the user can go to.</summary>
	public interface INavigableSymbol {
		int HierarchyLevel { get; }
		TextSnapshotOffset? NavigationSnapshotOffset { get; }
		TextSnapshotRange SnapshotRange { get; }
		IContentProvider ContentProvider { get; }
	}

	/// <summary>A set of navigable symbols.</summary>
	public interface INavigableSymbolSet : IEnumerable<INavigableSymbol> {
		bool IsPartial { get; }
		int Count { get; }
	}

	/// <summary>A language service that gives navigable symbols.</summary>
	public interface INavigableSymbolProvider {
		INavigableSymbolSet GetSymbols(INavigableRequestContext context, TextSnapshotOffset snapshotOffset, INavigableSymbol parentSymbol);
	}
}

namespace QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.IntelliPrompt.Implementation {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using QuaneniaSoftware.Text;
	using QuaneniaSoftware.UI.WinForms.Controls.SyntaxEditor.Highlighting;
	using QuaneniaSoftware.UI.WinForms.Drawing;

	/// <summary>A session kept in the editor's sessions until it closes.</summary>
	public abstract class IntelliPromptSessionBase : IIntelliPromptSession {
		private IntelliPromptSessionCollection sessions;

		public abstract IntelliPromptSessionTypes SessionType { get; }
		public TextSnapshotRange? SnapshotRange { get; private set; }

		/// <summary>Adds the session to the editor's sessions, closing any other session of its type.</summary>
		public void Open(IEditorView view, TextSnapshotRange snapshotRange) {
			sessions = view.SyntaxEditor.IntelliPrompt.Sessions;
			sessions.CloseAll(SessionType);
			SnapshotRange = snapshotRange;
			sessions.Add(this);
		}

		public void Close() {
			if (sessions != null)
				sessions.Remove(this);
			sessions = null;
		}
	}

	/// <summary>A completion session; the stand-in shows no list.</summary>
	internal sealed class CompletionSession : IntelliPromptSessionBase {
		public override IntelliPromptSessionTypes SessionType { get { return IntelliPromptSessionTypes.Completion; } }
	}

	/// <summary>A quick info session.</summary>
	public class QuickInfoSession : IntelliPromptSessionBase, IQuickInfoSession {
		public override IntelliPromptSessionTypes SessionType { get { return IntelliPromptSessionTypes.QuickInfo; } }
		public object Context { get; set; }
		public object Content { get; set; }
	}

	/// <summary>A base for quick info providers: a hover takes the context and may request a session.</summary>
	public abstract class QuickInfoProviderBase : IQuickInfoProvider {
		protected bool CanTrackPointerInput { get { return false; } }
		protected abstract IEnumerable<Type> ContextTypes { get; }

		/// <summary>The context at an offset; the base gives null.</summary>
		public virtual object GetContext(IEditorView view, int offset) {
			return null;
		}

		protected abstract bool RequestSession(IEditorView view, object context);

		public bool NotifyHover(IEditorView view, int offset) {
			view.SyntaxEditor.IntelliPrompt.Sessions.CloseAll(IntelliPromptSessionTypes.QuickInfo);
			object context = GetContext(view, offset);
			if (context != null) {
				foreach (Type type in ContextTypes) {
					if (type.IsInstanceOfType(context))
						return RequestSession(view, context);
				}
			}
			return false;
		}
	}

	/// <summary>Content given as HTML markup; the stand-in draws nothing and returns the markup.</summary>
	public class HtmlContentProvider : IContentProvider {
		private readonly string htmlSnippet;

		public HtmlContentProvider(string htmlSnippet) {
			this.htmlSnippet = htmlSnippet;
		}

		public Color? BackgroundColorHint { get; set; }

		public object GetContent() {
			return htmlSnippet;
		}

		/// <summary>Escapes <c>&amp; &lt; &gt; "</c>; null gives an empty string.</summary>
		public static string Escape(string text) {
			if (text == null)
				return string.Empty;
			return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
		}

		public static UIColor GetCommentForegroundColor(IHighlightingStyleRegistry registry) {
			return ResolveForegroundColor(registry, "Comment", Color.Green);
		}

		public static UIColor GetKeywordForegroundColor(IHighlightingStyleRegistry registry) {
			return ResolveForegroundColor(registry, "Keyword", Color.Blue);
		}

		public static UIColor GetNeutralForegroundColor(IHighlightingStyleRegistry registry) {
			return ResolveForegroundColor(registry, "PlainText", Color.Gray);
		}

		/// <summary>The foreground of the type's style in the registry, or the default colour.</summary>
		public static UIColor ResolveForegroundColor(IHighlightingStyleRegistry registry, IClassificationType classificationType, Color defaultColor) {
			IHighlightingStyle style = ((registry != null) && (classificationType != null)) ? registry[classificationType] : null;
			return ((style != null) && style.Foreground.HasValue) ? style.Foreground.Value : defaultColor;
		}

		private static UIColor ResolveForegroundColor(IHighlightingStyleRegistry registry, string key, Color defaultColor) {
			return ResolveForegroundColor(registry, (registry != null) ? registry.GetClassificationType(key) : null, defaultColor);
		}
	}

	/// <summary>A navigable symbol.</summary>
	public class NavigableSymbol : INavigableSymbol {
		public int HierarchyLevel { get; set; }
		public TextSnapshotOffset? NavigationSnapshotOffset { get; set; }
		public TextSnapshotRange SnapshotRange { get; set; }
		public IContentProvider ContentProvider { get; set; }
	}

	/// <summary>A set of navigable symbols.</summary>
	public class NavigableSymbolSet : INavigableSymbolSet {
		private readonly List<INavigableSymbol> symbols;

		/// <summary>A set of the symbols; null gives an empty set.</summary>
		public NavigableSymbolSet(IEnumerable<INavigableSymbol> symbols) {
			this.symbols = (symbols != null) ? new List<INavigableSymbol>(symbols) : new List<INavigableSymbol>();
		}

		public bool IsPartial { get; set; }
		public int Count { get { return symbols.Count; } }

		public IEnumerator<INavigableSymbol> GetEnumerator() {
			return symbols.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}
}
